/*
 * Throws a bomb projectile toward a chosen ground point, then lets it seek a nearby enemy and
 * explode. ProcessExecuteData turns the input direction, or an auto-picked nearest target, into
 * selectedPosition and selectedDirection. ChangeToCasting faces the owner that way, and
 * TriggerCast launches the bomb. When the bomb reports it is waiting, OnBombWaitForCommand
 * switches it to its run speed and lifetime and sends it at the nearest valid entity or at a
 * random nearby point. Its death applies area damage, a buff and an explosion effect, then clears
 * the tiktikBomb field that these callbacks share.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using FishNet.Object;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LunaSkill2 : HeroActiveSpell
    {
        /// <summary>
        /// Typed view of the loaded spell data; it is set in LoadSpellData, read again after a
        /// sync, and used by most methods below.
        /// </summary>
        protected LunaSkill2Data lunaSkill2Data;
        /// <summary>
        /// The bomb currently in flight; OnBombWaitForCommand and TikBombFindTarget read it, and
        /// OnProjectileDie clears it.
        /// </summary>
        private IArenaProjectile tiktikBomb;

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            // With no explicit target, the nearest entity is used so that a zero-direction cast
            // can still aim.
            if (inputTarget == null)
            {
                inputTarget = FindNearestEntity();
            }

            // Auto-aim case: no direction was given but a target exists. The point becomes the
            // target itself, or the point at cast range along the line to it when the target is
            // farther. Squared distances avoid a square root, so a range of 6 gives a limit of 36.
            if (inputDirection.sqrMagnitude == 0 && inputTarget != null)
            {
                var offset = (inputTarget.Transform.Position - SpellOwner.Transform.Position);
                inputDirection = offset.normalized;
                if (offset.sqrMagnitude > Mathf.Pow(lunaSkill2Data.CastRange, 2f))
                {
                    selectedPosition = (SpellOwner.Transform.Position + inputDirection.normalized * SpellData.CastRange);
                }
                else
                {
                    selectedPosition = (inputTarget.Transform.Position);
                }
            }
            else
            {
                if (inputDirection.sqrMagnitude == 0)
                {
                    inputDirection = SpellOwner.Transform.FaceDirection;
                }

                // The input magnitude scales the distance, so an input of magnitude 0.5 with a
                // cast range of 6 places the point 3 units out.
                selectedPosition = SpellOwner.Transform.Position + inputDirection.normalized * SpellData.CastRange * inputDirection.magnitude;
            }

            selectedDirection = inputDirection;

            // Flattens the chosen point onto the y = 0 plane.
            selectedPosition.y = 0;
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            lunaSkill2Data = spellData as LunaSkill2Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            // Reads spellData again after the base sync has run, keeping the typed field in step
            // with it.
            lunaSkill2Data = spellData as LunaSkill2Data;
        }

        protected override void ChangeToCasting()
        {
            // Faces the owner along the chosen direction before casting begins.
            SpellOwner.SetRotation(Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            base.ChangeToCasting();
        }

        protected override void TriggerCast()
        {
            // The launch direction is recomputed from the owner toward selectedPosition rather
            // than reusing selectedDirection.
            LaunchTikBomb(new SpellExecuteData()
            {
                selectedDirection = Vector3.Normalize(selectedPosition - SpellOwner.Transform.Position),
                selectPosition = selectedPosition,
            });
            base.TriggerCast();
        }

        private void LaunchTikBomb(SpellExecuteData spellExecuteData)
        {
            var offsetPosition = GetProjectileOffsetPosition(spellExecuteData.selectedDirection, lunaSkill2Data.tikbombPositionOffset);
            var startPosition = SpellOwner.Transform.Position + offsetPosition;
            var startRotation = Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(spellExecuteData.selectedDirection);

            var data = AContentProvider.Instance.GetProjectileData(lunaSkill2Data.flyTikbombProjectileId);
            var projectile = AGameController.Instance.CreateProjectile(data.EntityLogicController, startPosition, startRotation);
            if (projectile == null)
            {
                return;
            }

            // When the projectile carries a FishNet NetworkObject, ownership is handed to the
            // spell owner's network owner.
            if (projectile.GetContainer().TryGetComponent(out NetworkObject networkObject))
            {
                networkObject.GiveOwnership(spellOwner.Owner);
            }

            projectile.LoadProjectileData(data);
            // Subscribed before activation so the explosion logic runs whenever this bomb dies.
            projectile.onDie += (OnProjectileDie);
            projectile.Initialize(startPosition, startRotation);
            // Only a LunaTikTikBomb gets the landing point and the wait callback; any other
            // projectile type just flies with the settings below.
            if (projectile is LunaTikTikBomb lunaTikTikBomb)
            {
                lunaTikTikBomb.SetTargetPosition(spellExecuteData.selectPosition);
                lunaTikTikBomb.onWaitForCommand = OnBombWaitForCommand;
            }
            // This flight lifetime is replaced by tikbombRunLifeTime once the bomb asks for a
            // command.
            projectile.SetCurrentLifeTime(-1);
            projectile.SetCurrentSpeed(lunaSkill2Data.flyTikbombSpeed);

            AGameController.Instance.AddEntityToManager(projectile);
            projectile.SetActivated(true);
            tiktikBomb = projectile;
        }

        private async void OnBombWaitForCommand()
        {
            // moveDelay goes to UniTask.Delay, which takes milliseconds; a zero value skips the
            // await, so the bomb moves on at once.
            if (lunaSkill2Data.moveDelay != 0)
            {
                await UniTask.Delay(lunaSkill2Data.moveDelay);
            }

            tiktikBomb.SetCurrentLifeTime(lunaSkill2Data.tikbombRunLifeTime);
            tiktikBomb.SetCurrentSpeed(lunaSkill2Data.tikbombRunSpeed);

            // Searches from the bomb's current position, not the owner's, with TikBombFindTarget
            // as the filter.
            var target = AGameController.Instance.FindNearestEntity(tiktikBomb.Transform.Position, TikBombFindTarget);
            if (target == null)
            {
                // Without a target the bomb wanders to a random point in a square centred on
                // itself whose side equals the find range. For example, a range of 4000 gives
                // offsets between -2 and 2 units on each axis.
                var randomOffsetX = UnityEngine.Random.Range(-0.5f, 0.5f) * lunaSkill2Data.tikbombTargetFindRange / 1000f;
                var randomOffsetZ = UnityEngine.Random.Range(-0.5f, 0.5f) * lunaSkill2Data.tikbombTargetFindRange / 1000f;
                var destination = tiktikBomb.Transform.Position + new Vector3(randomOffsetX, 0, randomOffsetZ);
                if (tiktikBomb is LunaTikTikBomb lunaTikTikBomb)
                {
                    lunaTikTikBomb.SetGoToPosition(destination);
                }
            }
            else
            {
                if (tiktikBomb is LunaTikTikBomb lunaTikTikBomb)
                {
                    lunaTikTikBomb.SetGoToTarget(target);
                }
            }
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            // Area damage and the explosion effect are both placed where the bomb died.
            ApplyAoe(projectile.Transform.Position);
            ShowExplodeVfx(projectile.Transform.Position);
            tiktikBomb = null;
        }

        private void ShowExplodeVfx(Vector3 position)
        {
            RaiseShowVfx(new ShowVfxData(
                    vfxId: lunaSkill2Data.bombExplodeVfxId,
                    position: position,
                    rotation: Quaternion.identity
                )
            );
        }

        private void ApplyAoe(Vector3 position)
        {
            // The radius is divided by 1000 before the overlap, so 2500 gives a sphere of radius
            // 2.5; a null result means nothing is hit.
            var targets = OverlapsSphere(position, lunaSkill2Data.tikbombExplodeRadius / 1000f);
            if (targets == null)
            {
                return;
            }

            var validPotentialTargets = targets.Where((entity) => ValidateTarget(entity)).ToList();
            // Damage is computed once and shared by every target: flat damage plus ATK scaled by
            // DamageScale percent. For example, 100 + 200 × 150/100 = 400.
            var damage = SpellData.FlatDamage + SpellOwner.Stats.GetStatTotal(CharacterStatType.ATK) * (SpellData.DamageScale / 100f);
            foreach (var target in validPotentialTargets)
            {
                ApplyDamage(damage, target);
                // Each damaged target also receives the buffAffectId buff, credited to the owner.
                RaiseTakeBuffEvent(new TakeBuffData(SpellOwner, target, lunaSkill2Data.buffAffectId, null));
            }
        }

        protected virtual bool TikBombFindTarget(IArenaEntity entity)
        {
            // The distance check comes first, in squared form with the range divided by 1000; for
            // example, 3000 gives a limit of 9.
            if ((entity.Transform.Position - tiktikBomb.Transform.Position).sqrMagnitude > Mathf.Pow(lunaSkill2Data.tikbombTargetFindRange / 1000f, 2f))
            {
                return false;
            }

            // Characters that cannot be targeted are rejected; non-character entities skip this
            // check and go straight to ValidateTarget.
            if (entity is IArenaCharacter character)
            {
                if (!character.CanBeTargeted())
                {
                    return false;
                }
            }

            return ValidateTarget(entity);
        }
    }
}
