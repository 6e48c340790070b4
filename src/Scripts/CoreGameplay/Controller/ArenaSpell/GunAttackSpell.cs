/*
 * Adds visual effects to the ranged attack: a muzzle effect at the owner when the shot triggers
 * and a hit effect where a bullet stops. LoadAdditionalData reads both effect ids from key/value
 * pairs, and ApplyEffect decides per hit whether the bullet is removed or keeps flying.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class GunAttackSpell : RangeAttackSpell
    {
        protected const string HIT_VFX_ID_KEY = "hit_vfx_id";
        protected const string MUZZLE_VFX_ID_KEY = "muzzle_vfx_id";

        protected string hitVfxId;
        protected string muzzleVfxId;

        public override void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalData)
        {
            base.LoadAdditionalData(additionalData);

            if (additionalData == null)
            {
                return;
            }

            foreach (var kp in additionalData)
            {
                // Unknown keys are ignored, and a repeated key keeps its last value.
                switch (kp.key)
                {
                    case HIT_VFX_ID_KEY:
                        hitVfxId = kp.value;
                        break;
                    case MUZZLE_VFX_ID_KEY:
                        muzzleVfxId = kp.value;
                        break;
                }
            }
        }

        protected override void ApplyEffect(IArenaEntity entity, IArenaProjectile projectile)
        {
            var takeDamageData = DoApplyDamageEffect(entity);
            if (takeDamageData != null)
            {
                RaiseTakeDamageEvent(takeDamageData);

                // A missed hit leaves the bullet flying, with no hit effect.
                if (takeDamageData.isMissed)
                {
                    return;
                }
            }

            // A prop stops the bullet only when PreventBulletGoThrough is set; any other entity
            // always stops it, even when no damage data was produced.
            if (entity is IStaticMapProp)
            {
                if ((entity as IStaticMapProp).PreventBulletGoThrough)
                {
                    RaiseShowVfx(new ShowVfxData(hitVfxId, projectile.Transform.Position, projectile.Transform.Rotation));
                    projectile.Remove();
                    return;
                }
            }
            else
            {
                RaiseShowVfx(new ShowVfxData(hitVfxId, projectile.Transform.Position, projectile.Transform.Rotation));
                projectile.Remove();
            }
        }

        protected override void TriggerCast()
        {
            base.TriggerCast();
            // The muzzle effect is placed at the owner's position and rotation and is given the
            // owner as its last argument.
            RaiseShowVfx(new ShowVfxData(muzzleVfxId, this.SpellOwner.Transform.Position, this.SpellOwner.Transform.Rotation, this.spellOwner));
        }
    }
}
