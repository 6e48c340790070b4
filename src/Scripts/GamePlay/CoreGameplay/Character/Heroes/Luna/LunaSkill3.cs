/*
 * Teleports the owner to a point along the aim direction during a timed cast. ProcessExecuteData
 * picks the requested point. ChangeToCasting turns the owner, fixes the destination through
 * ValidatePosition and resets four one-shot flags. CastingUpdate then fires the disappear effect,
 * the move, the appear effect and the finish animation as currentCastTime passes each configured
 * threshold. From TriggerCast until FinishCast, the owner carries status modifiers that turn off
 * stun, knockback, targeting and damage.
 */
using Cysharp.Threading.Tasks;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LunaSkill3 : HeroActiveSpell
    {
        protected LunaSkill3Data lunaSkill3Data;

        /// <summary>
        /// Computed once when casting starts, so owner movement afterwards does not change where
        /// the teleport lands.
        /// </summary>
        protected Vector3 teleportDestination;
        /// <summary>
        /// One-shot flags for the timed steps in CastingUpdate; ChangeToCasting clears all four, so
        /// each step fires once per cast.
        /// </summary>
        protected bool isTeleported;
        protected bool isAppeared;
        protected bool wasShowVfxDisappear;
        protected bool wasShowVfxAppear;

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            lunaSkill3Data = spellData as LunaSkill3Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            lunaSkill3Data = spellData as LunaSkill3Data;
        }

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            // The target argument is ignored, and a zero direction means full cast range along the
            // facing direction.
            if (inputDirection.sqrMagnitude == 0)
            {
                selectedPosition = SpellOwner.Transform.Position + SpellOwner.Transform.FaceDirection * SpellData.CastRange;
            }
            else
            {
                this.selectedPosition = SpellOwner.Transform.Position + inputDirection.normalized * SpellData.CastRange * inputDirection.magnitude;
            }

            // Vector3.Normalize returns a zero vector for a near-zero offset, such as when the
            // cast range is zero.
            selectedDirection = Vector3.Normalize(selectedPosition - SpellOwner.Transform.Position);
        }

        protected override void ChangeToCasting()
        {
            SpellOwner.SetRotation(Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            CalculateTeleportDestination();
            isTeleported = false;
            isAppeared = false;
            wasShowVfxAppear = false;
            wasShowVfxDisappear = false;
            base.ChangeToCasting();
        }

        protected override void CastingUpdate(float delta)
        {
            base.CastingUpdate(delta);

            // Each step is a separate check, so a long frame that crosses several thresholds runs
            // them all, in this order, in one update.
            if (currentCastTime >= lunaSkill3Data.showDisAppearVfxFrame && !wasShowVfxDisappear)
            {
                wasShowVfxDisappear = true;
                // The disappear effect uses the owner's position at that moment, before the move.
                ShowDisappearVfx(SpellOwner.Transform.Position);
            }

            if (currentCastTime >= lunaSkill3Data.teleportFrame && !isTeleported)
            {
                isTeleported = true;
                SpellOwner.SetPosition(teleportDestination);
            }

            if (currentCastTime >= lunaSkill3Data.showAppearVfxFrame && !wasShowVfxAppear)
            {
                wasShowVfxAppear = true;
                ShowAppearVfx(teleportDestination);
            }

            if (currentCastTime >= lunaSkill3Data.appearFrame && !isAppeared)
            {
                isAppeared = true;
                OnAppear();
            }
        }

        protected void OnAppear()
        {
            PlayFinishCastAnimation();
        }

        private void ShowAppearVfx(Vector3 position)
        {
            RaiseShowVfx(new ShowVfxData(
                    vfxId: lunaSkill3Data.appearVfxId,
                    position: position,
                    rotation: SpellOwner.Transform.Rotation
                )
            );
        }

        /// <summary>
        /// Does not call the base trigger; triggering here only adds the status modifiers.
        /// </summary>
        protected override void TriggerCast()
        {
            StartTeleporting();
        }

        private void ShowDisappearVfx(Vector3 position)
        {
            RaiseShowVfx(new ShowVfxData(
                    vfxId:      lunaSkill3Data.disappearVfxId,
                    position:   position,
                    rotation:   SpellOwner.Transform.Rotation
                )
            );
        }

        private void StartTeleporting()
        {
            SpellOwner.AddStatusModifier(new CharacterStatusModifier(CharacterStatusType.CanBeStun, false));
            SpellOwner.AddStatusModifier(new CharacterStatusModifier(CharacterStatusType.CanBeKnockBack, false));
            SpellOwner.AddStatusModifier(new CharacterStatusModifier(CharacterStatusType.CanBeTargeted, false));
            SpellOwner.AddStatusModifier(new CharacterStatusModifier(CharacterStatusType.CanTakeDamage, false));
        }

        private void CalculateTeleportDestination()
        {
            // ValidatePosition receives the start, the requested point and the owner's collider
            // boundary radius, and its result is the landing point.
            teleportDestination = ValidatePosition(SpellOwner.Transform.Position, selectedPosition, SpellOwner.EntityCollider.GetBoundaryRadius());
        }

        protected override void FinishCast()
        {
            // The modifiers are removed before the base finish runs; EndTeleport builds new
            // modifiers with the same type and value as those StartTeleporting added.
            EndTeleport();
            base.FinishCast();
        }

        private void EndTeleport()
        {
            SpellOwner.RemoveStatusModifier(new CharacterStatusModifier(CharacterStatusType.CanBeStun, false));
            SpellOwner.RemoveStatusModifier(new CharacterStatusModifier(CharacterStatusType.CanBeKnockBack, false));
            SpellOwner.RemoveStatusModifier(new CharacterStatusModifier(CharacterStatusType.CanBeTargeted, false));
            SpellOwner.RemoveStatusModifier(new CharacterStatusModifier(CharacterStatusType.CanTakeDamage, false));
        }
    }
}
