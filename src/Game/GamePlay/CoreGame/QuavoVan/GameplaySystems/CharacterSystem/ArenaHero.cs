/*
 * A networked hero character that adds an equipped weapon to the base character. On request, the
 * server packs hero state into HeroSyncData and sends it to a single connection. That client
 * applies it to rebuild data, team, graphics, collider and spells. Each frame, Refresh turns
 * stored move and attack directions into movement and attacks. A timed facing override, either a
 * fixed direction or a tracked entity, controls rotation and the strafe animation axes while it
 * lasts. InitializeGraphic reads both character data and weapon data, so both must be set before
 * it runs.
 */
namespace QuavoVan.CoreGameplay
{
    using FishNet.Object;
    using FishNet.Connection;
    using UnityEngine;
    using Cysharp.Threading.Tasks;
    using Helper.Math;

    public class ArenaHero : ArenaCharacter, IArenaHero
    {
        /// <summary>
        /// Assigned in CreateWeaponGraphic, which InitializeGraphic calls only when running as a
        /// client.
        /// </summary>
        public IEquipment EquippedWeapon { get; protected set; }
        public IEquipmentData EquippedWeaponData { get; protected set; }
        
        public override void OnStopClient()
        {
            base.OnStopClient();
            // The UnityEngine.Object test uses Unity's overloaded truth check. A weapon whose
            // object was already destroyed is skipped even though the C# reference is not null.
            if (EquippedWeapon != null && EquippedWeapon is UnityEngine.Object objectEquippedWeapon && objectEquippedWeapon)
            {
                // Destroys whatever GetContainer returns, after checking it with the same Unity
                // truth check.
                var gameObjectEquippedWeapon = EquippedWeapon.GetContainer();
                if (gameObjectEquippedWeapon)
                {
                    GameObject.Destroy(gameObjectEquippedWeapon);
                }
            }
        }

        protected override void CheckAndRequestSyncData()
        {
            // The base request runs only when weapon data or character data is still missing, or
            // on the host. A client that already has both skips it.
            if (this.EquippedWeaponData == null || this.CharacterData == null || this.IsHost)
            {
                base.CheckAndRequestSyncData();
            }
        }

        protected override void ServerSyncData(NetworkConnection connection)
        {
            // A single TargetRpc goes to the requesting connection only, so a late client gets the
            // full hero state without resending it to everyone.
            this.TargetRpcSyncHeroData(connection, this.CreateHeroSyncData());
        }

        [TargetRpc]
        private void TargetRpcSyncHeroData(NetworkConnection connection, HeroSyncData data)
        {
            // Entity fields are applied first, then the hero fields.
            this.ApplySyncEntityData(data);
            this.ApplySyncHeroData(data);
        }

        protected void ApplySyncHeroData(HeroSyncData syncData)
        {
            var contentProvider = AContentProvider.Instance;
            this.EquippedWeaponData = contentProvider.GetEquipmentData(syncData.equippedWeaponId);
            this.SelectedSkinId = syncData.selectedSkinId;
            // CharacterData must be assigned before InitializeGraphic and ApplyColliderData below,
            // which both read it. InitializeGraphic also reads EquippedWeaponData from the line
            // above.
            this.CharacterData = contentProvider.GetCharacterData(syncData.characterDataId);
            this.SetTeam(syncData.team);

            this.InitializeGraphic();
            this.ApplyColliderData(this.CharacterData.ColliderSize);

            this.SetCastingSpell(syncData.castingSpell);
            this.SetNormalAttackSpell(syncData.normalAttackSpell);
            foreach (var kvp in syncData.spells)
            {
                this.AddSpell(kvp.Key, kvp.Value);
            }
        }

        private HeroSyncData CreateHeroSyncData()
        {
            // Carries IDs rather than data objects; the receiver resolves them through the content
            // provider. CharacterData and EquippedWeaponData must both be set, because their IDs
            // are read here.
            return new HeroSyncData()
            {
                id = this.ID,
                tag = this.Tag,
                isActivated = this.IsActivated,
                team = this.Team,
                name = this.Name,
                characterDataId = this.CharacterData.ID,
                selectedSkinId = this.SelectedSkinId,
                castingSpell = this.castingSpell,
                normalAttackSpell = this.normalAttackSpell,
                spells = this.spells,
                equippedWeaponId = this.EquippedWeaponData.ID
            };
        }

        public virtual void InitializeHero(IEquipmentData equippedWeaponData, IArenaCharacterData characterData, int skinId)
        {
            this.EquippedWeaponData = equippedWeaponData;
            this.InitializeCharacter(characterData, skinId);
            // A weapon with an override replaces the character's own normal attack spell ID;
            // otherwise the character's ID is used.
            string normalAttackSpellID = equippedWeaponData.HasOverrideNormalAttackSpell ? equippedWeaponData.OverrideNormalAttackID : characterData.NormalAttackSpellID;
            this.InitializeNormalAttackSpell(normalAttackSpellID);
            this.InitializeSpells(this.CharacterData.ActiveSpellIDs, this.CharacterData.PassiveSpellIDs);
        }

        /// <summary>
        /// Load Graphic and Equip Weapon on Client
        /// </summary>
        protected override async void InitializeGraphic()
        {
            string animatorCode = this.CharacterData.AnimatorCode;
            // The weapon suffix is appended to the character's code. For example, code "X" with
            // suffix "Y" loads animator "XY".
            if (!string.IsNullOrEmpty(this.EquippedWeaponData.OverrideAnimationSuffix))
            {
                animatorCode += this.EquippedWeaponData.OverrideAnimationSuffix;
            }
            // Every instance loads the graphic. Only the weapon creation and attachment after the
            // await are client-only, and they happen once loading has finished.
            await this.LoadGraphic(this.CharacterData.ModelCode, animatorCode, this.SelectedSkinId,
                this.CharacterData.GraphicPositionOffset, this.CharacterData.GraphicRotationOffset);
            if (this.IsClient)
            {
                this.CreateWeaponGraphic(this.EquippedWeaponData);
                this.EquippedWeapon.AttachToActor(this);
            }
        }
        protected virtual IEquipment CreateWeaponGraphic(IEquipmentData weaponData)
        {
            this.EquippedWeapon = AGameController.Instance.CreateEquipment(weaponData.EquipmentController, Vector3.zero, Quaternion.identity);
            this.EquippedWeapon.LoadData(weaponData);
            return this.EquippedWeapon;
        }
        #region update

        /// <summary>
        /// Both are null when idle. While either is set, Refresh applies it every frame until the
        /// matching stop method clears it.
        /// </summary>
        private Vector3? moveDirection = null;
        private Vector3? attackDirection = null;

        /// <summary>
        /// Facing override state: each FaceTo method sets either facingTarget or facingDirection.
        /// facingDirectionTime counts down in the same units as delta, and zero means no timed
        /// override.
        /// </summary>
        protected IArenaEntity facingTarget = null;
        protected Vector3? facingDirection = null;
        protected float facingDirectionTime = 0;

        protected virtual bool IsFacingDirection()
        {
            // A tracked entity that has been removed stops counting as a facing override, even
            // before the timer runs out.
            return this.facingDirection.HasValue || (this.facingTarget != null && !this.facingTarget.IsRemoved);
        }
        public override void Refresh(float delta)
        {
            base.Refresh(delta);
        
            // Movement turns the hero toward its move direction only when no facing override is
            // active, which lets the hero strafe while facing something else.
            if (this.moveDirection.HasValue)
            {
                Move(moveDirection.Value);
                if(!this.IsFacingDirection())
                {
                    this.Rotate(moveDirection.Value.ConvertDirectionToQuaternionOXZ());
                }
            }
            if (this.attackDirection.HasValue)
            {
                // The attack is issued again every frame for as long as an attack direction is
                // held.
                Attack(attackDirection.Value, true);
            }
            // Runs last, so an active override sets the final rotation for the frame.
            this.UpdateFacingDirection(delta);
        }

        protected virtual Vector3 GetFacingDirection()
        {
            // Priority order: a fixed direction, then the direction from this hero to a live
            // target, then the current facing.
            if (this.facingDirection != null)
            {
                return this.facingDirection.Value;
            }
            if (this.facingTarget != null && !this.facingTarget.IsRemoved)
            {
                // Recomputed on each call, so a moving target is followed. The vector is
                // normalized but keeps any height difference.
                return (this.facingTarget.Transform.Position - this.Transform.Position).normalized;
            }
            return this.Transform.FaceDirection;
        }

        protected virtual void UpdateFacingDirection(float delta)
        {
            // A zero timer means no override, so rotation is left to movement.
            if (this.facingDirectionTime == 0.0f)
            {
                return;
            }

            // For example, a timer of 0.5 with delta 0.2 leaves 0.3. A timer of 0.3 with delta 0.4
            // clamps to 0 and clears the override, so this last rotation uses the current facing.
            this.facingDirectionTime = Mathf.Max(0.0f, this.facingDirectionTime - delta);
            if (this.facingDirectionTime == 0.0f)
            {
                this.StopFacingDirection();
            }
            this.Rotate(GetFacingDirection().ConvertDirectionToQuaternionOXZ());
        }

        public virtual void SetMoving(Vector3 direction)
        {
            // StartMovement runs before the direction is stored. From then on, Refresh calls Move
            // every frame until SetStopMoving.
            this.StartMovement();
            this.moveDirection = direction;
        }

        public virtual void SetStopMoving()
        {
            // The direction is cleared first, so Refresh makes no further Move calls.
            this.moveDirection = null;
            this.StopMovement();
        }

        protected override void PlayMoveAnimation(Vector3 direction, float moveAnimationSpeed)
        {
            base.PlayMoveAnimation(direction, moveAnimationSpeed);

            // The defaults (0, 1) mean straight-forward running when no facing override is active.
            float animatorAxisX = 0.0f, animatorAxisZ = 1.0f;

            if(this.IsFacingDirection())
            {
                // Uses the angle from the facing direction to the movement direction. Moving 90
                // degrees to the right of facing gives move_x 1 and move_y 0, and moving straight
                // back gives move_y -1.
                float facingLerpAngle = Vector3.SignedAngle(this.Transform.FaceDirection, direction, Vector3.up) * Mathf.Deg2Rad;
                animatorAxisX = Mathf.Sin(facingLerpAngle);
                animatorAxisZ = Mathf.Cos(facingLerpAngle);
            }

            SetFloatAnimator("move_x", animatorAxisX);
            SetFloatAnimator("move_y", animatorAxisZ);
        }

        public void SetAttacking(Vector3 direction)
        {
            this.attackDirection = direction;
        }
        public void SetStopAttacking()
        {
            this.attackDirection = null;
        }

        public virtual void FaceToDirectionForAWhile(Vector3 direction, float time)
        {
            // Replaces any earlier override and restarts the timer; clearing facingTarget leaves
            // the direction as the only source.
            this.facingDirection = direction;
            this.facingTarget = null;
            this.facingDirectionTime = time;
        }

        public virtual void FaceToEntityForAWhile(IArenaEntity entity, float time)
        {
            // The entity's position is read each frame until the timer ends or the entity is
            // removed.
            this.facingDirection = null;
            this.facingTarget = entity;
            this.facingDirectionTime = time;
        }

        public virtual void StopFacingDirection()
        {
            // Clearing all three makes IsFacingDirection false, so movement-driven rotation
            // resumes.
            this.facingDirectionTime = 0;
            this.facingDirection = null;
            this.facingTarget = null;
        }
        #endregion
    }
}
