/*
 * Core contract for every object in the arena. It joins graphic handling and the three per-frame
 * refresh hooks with an id, tag, name, transform, collider and bush vision handler. It also covers
 * activation, movement and rotation with their CanMove and CanRotate checks, and removal in two
 * steps, SetRemoved and Remove, alongside the ShouldRemoved and IsRemoved flags.
 */
namespace QuavoVan
{
    public interface IArenaEntity : IEntityGraphic, IUpdatable
    {
        int ID { get; }
        bool IsActivated { get; }
        EntityTag Tag { get; }
        IEntityTransform Transform { get; }
        IEntityCollider EntityCollider { get; }
        IEntityBushVision BushVisionHandler { get; }
        string Name { get; }
        bool ShouldRemoved { get; }
        bool IsRemoved { get; }

        void SetID(int ID);
        void Initialize(UnityEngine.Vector3 position, UnityEngine.Quaternion rotation);
        void SetRemoved();
        void Remove();
        void SetActivated(bool value);
        void SetName(string name);
        void SetObjectTag(EntityTag tag);
        bool CanMove();
        bool CanRotate();
        void CancelCurrentActions();
        void StopMovement();
        void StartMovement();
        /// <summary>
        /// With only direction and speed given, the move animation plays at speed 1 and force stays
        /// false.
        /// </summary>
        void MoveDirection(UnityEngine.Vector3 direction, float speed, bool playMoveAnimation = true, float moveAnimationSpeed = 1f, bool force = false);
        /// <summary>
        /// force defaults to false, as in MoveDirection.
        /// </summary>
        void RotateTo(UnityEngine.Quaternion rotation, float speed, bool force = false);
        void SetPosition(UnityEngine.Vector3 position);
        void SetRotation(UnityEngine.Quaternion quaternion);
        /// <summary>
        /// Accepts any IColliderSize, so box, sphere and capsule sizes all fit here.
        /// </summary>
        void ApplyColliderData(IColliderSize colliderSize);
    }
}
