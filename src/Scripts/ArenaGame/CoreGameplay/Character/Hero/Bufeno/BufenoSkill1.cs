/*
 * Strikes a rectangle in front of the caster. The direction comes from the input, else from the
 * nearest entity, else from facing, and the owner turns that way when casting starts. When the
 * cast triggers, the area is placed ahead along that direction, and each valid target in it takes
 * damage and a buff. The VFX is rotated to match the strike.
 */
using System.Linq;
using FishNet.Object;
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BufenoSkill1 : HeroActiveSpell
    {
        protected BufenoSkill1Data bufenoSkill1Data;

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            if (inputDirection.sqrMagnitude == 0)
            {
                // With no input, the spell aims at the nearest entity if there is one.
                inputTarget = FindNearestEntity();
                if (inputTarget == null)
                {
                    inputDirection = SpellOwner.Transform.FaceDirection;
                }
                else
                {
                    inputDirection = (inputTarget.Transform.Position - SpellOwner.Transform.Position).normalized;
                }
            }

            selectedDirection = inputDirection;
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            bufenoSkill1Data = spellData as BufenoSkill1Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            bufenoSkill1Data = spellData as BufenoSkill1Data;
        }

        protected override void ChangeToCasting()
        {
            SpellOwner.SetRotation(MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            base.ChangeToCasting();
        }

        protected override void TriggerCast()
        {
            ApplyAoe(SpellOwner.Transform.Position, selectedDirection);
            ShowAoeVfx(SpellOwner.Transform.Position, selectedDirection);
            base.TriggerCast();
        }

        private void ShowAoeVfx(Vector3 position, Vector3 selectedDirection)
        {
            RaiseShowVfx(new ShowVfxData(bufenoSkill1Data.aoeVfxId, position,
                MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection)));
        }

        private void ApplyAoe(Vector3 position, Vector3 direction)
        {
            // Pushes the rectangle's centre forward along the aim, so the hit box sits ahead of
            // the caster.
            var offset = GetProjectileOffsetPosition(direction, bufenoSkill1Data.aoeOffset);
            var entities = OverlapsRect(position + offset, direction, bufenoSkill1Data.aoeSize);
            if (entities == null)
            {
                return;
            }
            var validEnemies = entities.Where(entity => ValidateTarget(entity)).ToList();
            // Computed once, so every target in the rectangle takes the same amount. For example,
            // flat 50, ATK 100 and scale 200 give 250.
            var damage = SpellData.FlatDamage + SpellOwner.Stats.GetStatTotal(CharacterStatType.ATK) * (SpellData.DamageScale / 100f);
            foreach (var validEnemy in validEnemies)
            {
                ApplyDamage(damage, validEnemy);
                // Applies the configured buff to each damaged target.
                RaiseTakeBuffEvent(new TakeBuffData(SpellOwner, validEnemy, bufenoSkill1Data.buffEffectId, null));
            }
        }
        
    }
}
