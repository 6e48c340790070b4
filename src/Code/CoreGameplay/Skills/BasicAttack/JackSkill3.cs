/*
 * Hides the hero's head and, during the channel, lobs a set number of fireballs, each at a random
 * valid entity within cast range or, failing that, at a random point near the hero. Each fireball
 * is stored with its aim point, and when it dies every valid entity within fireballAoeRadius of
 * that point receives the skill's buff. The end of the channel shows the head again and unlocks
 * the other skills.
 */
using System.Collections.Generic;
using System.Linq;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class JackSkill3 : BaseJackSkill
    {
        protected JackSkill3Data jackSkill3Data;

        private int launchFireballInterval;
        private int currentLaunchFireballTime;
        protected Dictionary<IArenaProjectile, SpellExecuteData> fireballs = new Dictionary<IArenaProjectile, SpellExecuteData>();

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            jackSkill3Data = spellData as JackSkill3Data;
            base.LoadSpellData(spellData);
        }
        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            jackSkill3Data = spellData as JackSkill3Data;
        }
        /// <summary>
        /// Nothing is chosen at cast time; each fireball picks its own target when launched.
        /// </summary>
        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
        }
        protected override void TriggerCast()
        {
            // Other skills are locked and the head hidden before the base cast trigger runs.
            jackHero.LockOtherSkills(this);
            jackHero.HideHead();
            base.TriggerCast();
        }
        protected override void FinishCast()
        {
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            ChangeState((int)BaseSpellState.Channeling);
        }
        protected override void ChangeToChanneling()
        {
            // Integer division spreads launches over the channel: ChannelDuration 3000 and
            // fireballCount 4 give 750 ms. fireballCount must be nonzero, and a ChannelDuration
            // below it gives 0, which launches a fireball on every update.
            launchFireballInterval = SpellData.ChannelDuration / jackSkill3Data.fireballCount;
            currentLaunchFireballTime = 0;
            base.ChangeToChanneling();
        }
        protected override void ChannelingUpdate(float delta)
        {
            // Clamping lets the equality below detect the launch; time past the interval is
            // dropped, and the first fireball leaves one full interval into the channel.
            currentLaunchFireballTime = (int)Mathf.Min(currentLaunchFireballTime + delta * TimeHelper.MILLISECONDS_PER_SECOND, launchFireballInterval);
            if (currentLaunchFireballTime == launchFireballInterval)
            {
                currentLaunchFireballTime = 0;
                LaunchFireball();
            }
            base.ChannelingUpdate(delta);
        }
        protected override void FinishChannel()
        {
            jackHero.ShowHead();
            jackHero.UnlockSkills();
            base.FinishChannel();
        }
        private IArenaEntity RandomTarget()
        {
            List<IArenaEntity> filteredEntities = AGameController.Instance.FilterEntity(target =>
            {
                // Squared distances avoid a square root: with CastRange 6, an entity 7 units away
                // (49 > 36) is left out.
                if (Vector3.SqrMagnitude(spellOwner.Transform.Position - target.Transform.Position) > Mathf.Pow(SpellData.CastRange, 2f))
                {
                    return false;
                }

                if (!ValidateTarget(target))
                {
                    return false;
                }
                return true;
            }).ToList();
            if (filteredEntities.Count == 0)
            {
                return null;
            }
            // With int bounds the maximum is excluded, so every index can be drawn.
            int randomIndex = Random.Range(0, filteredEntities.Count);

            return filteredEntities[randomIndex];
        }
        private void LaunchFireball()
        {

            IArenaEntity randomTarget = RandomTarget();
            Vector3 selectPosition = randomTarget == null ? RandomPosition() : randomTarget.Transform.Position;
            Vector3 fireballDirection = Vector3.Normalize(selectPosition - spellOwner.Transform.Position);
            // The offset is added in world space, not turned with the hero's facing.
            Vector3 spawnPosition = spellOwner.Transform.Position + jackSkill3Data.launchFireballPositionOffset;
            ShowMuzzleVfx(spawnPosition);
            Quaternion projectileRotation = Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(fireballDirection);
            IProjectileData fireballProjectileData = AContentProvider.Instance.GetProjectileData(jackSkill3Data.fireballProjectileID);

            IArenaProjectile instance = AGameController.Instance.CreateProjectile(fireballProjectileData.EntityLogicController, spawnPosition, projectileRotation);
            if (instance == null) return;
            instance.LoadProjectileData(fireballProjectileData);
            instance.onDie += OnProjectileDie;
            instance.Initialize(spawnPosition, projectileRotation);
            // Only a ParabolaProjectile is given the aim point.
            if (instance is ParabolaProjectile parabolaProjectile)
            {
                parabolaProjectile.SetTargetPosition(selectPosition);
            }
            instance.SetCurrentLifeTime(-1);
            instance.SetCurrentSpeed(jackSkill3Data.fireballSpeed);
            AGameController.Instance.AddEntityToManager(instance);
            instance.SetActivated(true);

            // The aim point is kept so the explosion lands there.
            fireballs.Add(instance, new SpellExecuteData { selectPosition = selectPosition });
        }
        private void ShowMuzzleVfx(Vector3 position)
        {
            RaiseShowVfx(new ShowVfxData(jackSkill3Data.muzzleVfxId, position, Quaternion.identity, spellOwner));
        }
        private void OnProjectileDie(IArenaProjectile projectile)
        {
            // The area is centred on the recorded aim point, not where the projectile died.
            ApplyAoe(fireballs[projectile].selectPosition);
            ShowAoeVfx(fireballs[projectile].selectPosition);
            fireballs.Remove(projectile);
        }
        private void ShowAoeVfx(Vector3 selectPosition)
        {
            RaiseShowVfx(new ShowVfxData(jackSkill3Data.aoeVfxId, selectPosition, Quaternion.identity));
        }
        private void ApplyAoe(Vector3 position)
        {
            IEnumerable<IArenaEntity> entities = OverlapsSphere(position, jackSkill3Data.fireballAoeRadius);
            if (entities == null)
            {
                return;
            }
            List<IArenaEntity> validEntities = entities.Where(entity => ValidateTarget(entity)).ToList();
            foreach (var entity in validEntities)
            {
                if (entity == null)
                {
                    continue;
                }

                ShowHitVfx(entity);
                // Fireballs only apply a buff and VFX; no damage is dealt here.
                RaiseTakeBuffEvent(new TakeBuffData(spellOwner, entity, jackSkill3Data.applyBuffId));
            }
        }
        private void ShowHitVfx(IArenaEntity entity)
        {
            RaiseShowVfx(new ShowVfxData(jackSkill3Data.hitVfxId, entity.Transform.Position, entity.Transform.Rotation, entity as ArenaEntity));
        }
        private Vector3 RandomPosition()
        {
            // The point falls in a square of side CastRange centred on the hero: CastRange 10
            // gives x and z offsets from -5 to 5, at the hero's height.
            float mapRange = SpellData.CastRange / 2;
            float randomX = Random.Range(-mapRange, mapRange);
            float randomZ = Random.Range(-mapRange, mapRange);
            return spellOwner.Transform.Position + new Vector3(randomX, 0, randomZ);
        }

    }
}
