/*
 * A static map obstacle that answers its entity, graphic, update and attack interfaces with fixed
 * values or empty bodies, so arena systems can handle it like any other entity while it never
 * moves, animates, takes damage or dies. Its real state is small: the Walkable and
 * PreventBulletGoThrough flags set in the inspector, the transform, collider and bush-vision
 * components wired in the scene, the ID given through SetID, and the IsRemoved flag that Remove
 * raises. Refresh, FixedRefresh and LateRefresh are empty, so an update loop that holds it spends
 * only the call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class HardProp : MonoBehaviour, IStaticMapProp, IArenaEntity, IEntityGraphic, IUpdatable, IArenaAttackableEntity
    {
        /// <summary>
        /// The field: target makes Unity serialize the compiler's backing field, so each instance
        /// sets this flag in the inspector while the protected setter keeps it read-only to outside
        /// code.
        /// </summary>
        [field: SerializeField]
        public bool Walkable { get; protected set; }
        [field: SerializeField]
        public bool PreventBulletGoThrough { get; protected set; }
        public EntityTag Tag => EntityTag.HardProp;
        /// <summary>
        /// Fixed at true, and SetActivated is empty, so the prop cannot be switched off through the
        /// entity interface.
        /// </summary>
        public bool IsActivated => true;
        public bool IsInBush => false;
        /// <summary>
        /// Transform, EntityCollider and BushVisionHandler return the serialized components
        /// directly, so any field left unassigned in the scene comes back null.
        /// </summary>
        public IEntityTransform Transform => transformController;
        public IEntityCollider EntityCollider => colliderController;
        public string Name => name;
        public bool ShouldRemoved => false;
        public GameObject Model => model;
        public Transform GraphicHolder => graphicHolder;
        public IEntityAnimator Animator { get; protected set; }
        public IEntityVfxVisualizer VfxVisualizer { get; protected set; }

        public bool IsRemoved { get; protected set; }
        public int ID { get; set; }
        public IEntityBushVision BushVisionHandler => bushVisionHandler;
        public bool IsShowBushGraphic { get; set; }

        public event EntityDieAction onUnitDie;
        public event ArenaEntityTakeDamageAction onUnitTakeDamage;
        public event ArenaEntityTakeDamageAction onUnitTakeHeal;

        #region Serialized
        #region Views
        [SerializeField] private Transform graphicHolder;
        [SerializeField] private GameObject model;
        #endregion
        #region Controllers
        [SerializeField]
        private HardPropColliderController colliderController;
        [SerializeField]
        private HardPropTransformController transformController;
        [SerializeField]
        private BushVisionHandler bushVisionHandler;
        #endregion
        #endregion

        #region Interfaces
        /// <summary>
        /// Incoming collider data is ignored, and the collider stays as configured on the object.
        /// </summary>
        public void ApplyColliderData(IColliderSize colliderSize)
        {
        }

        public void CancelCurrentActions()
        {
        }

        /// <summary>
        /// CanMove and CanRotate both report false, and the movement and rotation methods below are
        /// empty, so movement requests have no effect.
        /// </summary>
        public bool CanMove()
        {
            return false;
        }

        public bool CanRotate()
        {
            return false;
        }

        /// <summary>
        /// Bone, part and renderer lookups return null. The GetAll methods also return null rather
        /// than an empty sequence, so callers must check for null before iterating.
        /// </summary>
        public Transform FindModelBone(string boneName)
        {
            return null;
        }

        public void FixedRefresh(float fixedDelta)
        {
        }

        public IEnumerable<Transform> GetAllModelBone()
        {
            return null;
        }

        public IEnumerable<Renderer> GetAllModelGraphicPart()
        {
            return null;
        }

        public IEnumerable<GameObject> GetAllModelPart()
        {
            return null;
        }

        /// <summary>
        /// Returns the GameObject this component sits on, which is the one lookup here that gives a
        /// real object.
        /// </summary>
        public GameObject GetContainer()
        {
            return gameObject;
        }

        public Renderer GetGraphicPart(string partName)
        {
            return null;
        }

        public GameObject GetModelPart(string partName)
        {
            return null;
        }

        /// <summary>
        /// Position and rotation are ignored, and SetPosition and SetRotation are empty too, so the
        /// prop stays where it was placed in the scene.
        /// </summary>
        public void Initialize(Vector3 position, Quaternion rotation)
        {
        }

        public void LateRefresh(float lateDelta)
        {
        }

        /// <summary>
        /// Loads nothing, and because the body never awaits, the returned task is already complete.
        /// </summary>
        public async Task LoadGraphic(string modelPath, string animatorPath, int skinId, Vector3 graphicPositionOffset,
            Quaternion graphicRotationOffset)
        {
        }

        public void MoveDirection(Vector3 direction, float speed, bool playMoveAnimation = true,
            float moveAnimationSpeed = 1,
            bool force = false)
        {
        }

        public void Refresh(float delta)
        {
        }

        /// <summary>
        /// Only raises IsRemoved. The GameObject is not destroyed or deactivated, and ShouldRemoved
        /// stays false.
        /// </summary>
        public void Remove()
        {
            IsRemoved = true;
        }

        public void ResetModelPosition()
        {
        }

        public void ResetModelRotation()
        {
        }

        public void ResetTriggerAnimator(string triggerName)
        {
        }

        public void RotateTo(Quaternion rotation, float speed, bool force = false)
        {
        }

        public void SetActivated(bool value)
        {
        }

        public void SetBoolAnimator(string boolName, bool value)
        {
        }

        public void SetFloatAnimator(string floatName, float value)
        {
        }

        public void SetIntAnimator(string intName, int value)
        {
        }

        public void SetIsInBush(bool value)
        {
        }

        public void SetModelLocalPosition(Vector3 localPosition)
        {
        }

        public void SetModelLocalRotation(Quaternion rotation)
        {
        }

        public void SetModelScale(float value = 1)
        {
        }

        public void SetModelScale(Vector3 scale)
        {
        }

        public void SetName(string name)
        {
        }

        public void SetObjectLayer(int layer)
        {
        }

        public void SetObjectTag(EntityTag tag)
        {
        }

        public void SetPosition(Vector3 position)
        {
        }

        public void SetRemoved()
        {
        }

        public void SetRotation(Quaternion quaternion)
        {
        }

        public void StartMovement()
        {
        }

        public void StopMovement()
        {
        }

        public void TriggerAnimator(string triggerName)
        {
        }

        /// <summary>
        /// IsDead, CanTakeDamage, CanTakeHeal and CanDie all return false, and TakeDamage, TakeHeal
        /// and Die are empty, so no attack can lower or end this prop.
        /// </summary>
        public bool IsDead()
        {
            return false;
        }

        public async Task<bool> IsDeadAsync()
        {
            return false;
        }

        public bool CanTakeDamage()
        {
            return false;
        }

        public bool CanTakeHeal()
        {
            return false;
        }

        public void TakeDamage(IArenaEntity from, float damage)
        {
        }

        public void TakeHeal(IArenaEntity from, float heal)
        {
        }

        public bool CanDie()
        {
            return false;
        }

        public void Die(IArenaEntity suspect)
        {
        }

        /// <summary>
        /// Pass-through hooks that subclasses may override: 25 damage in gives 25 out.
        /// </summary>
        public virtual float ReduceDamage(float inputDamage)
        {
            return inputDamage;
        }

        public virtual float AmplifyHeal(float inputHeal)
        {
            return inputHeal;
        }

        /// <summary>
        /// Both HP values are 0, but IsDead does not read them, so the prop never counts as dead.
        /// </summary>
        public virtual float GetMaxHp()
        {
            return 0;
        }

        public virtual float GetCurrentHp()
        {
            return 0;
        }

        public virtual bool EvadeHit()
        {
            return false;
        }

        public virtual float GetAttackDamage()
        {
            return 0;
        }

        public void SetID(int ID)
        {
            this.ID = ID;
        }

        public void ShowBushGraphic(bool canSeeThrough)
        {
        }

        public void HideBushGraphic()
        {
        }
        #endregion
    }
}
