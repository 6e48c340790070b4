/*
 * Serializable collider size shapes for SerializeReference fields, each reporting its shape
 * through GetColliderType. Capsule extends sphere with a height, and hero extends capsule without
 * adding anything, so a hero size reports Capsule.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public abstract class AColliderSizeData : IColliderSize
    {
        public abstract ColliderType GetColliderType();
    }

    [System.Serializable]
    public class SphereColliderSize : AColliderSizeData, ISphereColliderSize
    {
        [SerializeField] private Vector3 center;
        [SerializeField] private float radius;

        public Vector3 Center => center;
        public float Radius => radius;

        public override ColliderType GetColliderType() => ColliderType.Sphere;
    }

    [System.Serializable]
    public class CapsuleColliderSize : SphereColliderSize, ICapsuleColliderSize
    {
        [SerializeField] private float height;

        public float Height => height;

        /// <summary>
        /// Overrides the sphere's value, so a capsule reports Capsule even though it is a sphere by
        /// inheritance.
        /// </summary>
        public override ColliderType GetColliderType() => ColliderType.Capsule;
    }

    [System.Serializable]
    public class BoxColliderSize : AColliderSizeData, IBoxColliderSize
    {
        /// <summary>
        /// Box keeps its own center field rather than sharing the sphere's.
        /// </summary>
        [SerializeField] private Vector3 center;
        [SerializeField] private Vector3 size;

        public Vector3 Center => center;
        public Vector3 Size => size;

        public override ColliderType GetColliderType() => ColliderType.Box;
    }

    [System.Serializable]
    public class HeroColliderSize : CapsuleColliderSize, IHeroColliderSize
    {
        
    }
}
