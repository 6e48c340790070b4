/*
 * A lobbed bomb. ProcessExecuteData picks a ground point from the input or from the nearest
 * entity, and the cast frame launches a projectile toward that point. Damage happens when the bomb
 * dies: OnProjectileDie deals AoE damage and shows the blast VFX wherever the bomb ended.
 * bombExecuteDatas tracks each bomb in flight.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Helper.Math;
using UnityEngine;
using QuavoVan.CoreGameplay;
using System.Linq;

namespace QuavoVan.CoreGameplay
{
    public class FireFoxSkill3 : HeroActiveSpell
    {
        protected FoxSkill3Data foxSkill3Data;
        /// <summary>
        /// Maps each bomb in flight to the aim it was launched with. An entry is removed when its
        /// bomb dies.
        /// </summary>
        protected Dictionary<IArenaProjectile, SpellExecuteData> bombExecuteDatas = new Dictionary<IArenaProjectile, SpellExecuteData>();
        
        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            if (inputTarget == null)
            {
                // Without an explicit target, the nearest entity is used. It only affects aiming
                // when the input direction is zero.
                inputTarget = FindNearestEntity();
            }
            if (inputDirection.sqrMagnitude == 0 && inputTarget != null)
            {
                var direction = inputTarget.Transform.Position - SpellOwner.Transform.Position;
                inputDirection = direction.normalized;
                // A target farther than CastRange clamps the point to CastRange along the same
                // direction. A nearer target is aimed at its own position.
                if (direction.sqrMagnitude > Mathf.Pow(foxSkill3Data.CastRange, 2))
                {
                    selectedPosition = SpellOwner.Transform.Position + inputDirection.normalized * SpellData.CastRange;    
                }
                else
                {
                    selectedPosition = inputTarget.Transform.Position;
                }
            }
            else
            {
                if (inputDirection.sqrMagnitude == 0)
                {
                    inputDirection = SpellOwner.Transform.FaceDirection;
                }
                // The input's length scales the range. Example: a direction of magnitude 0.5 with
                // CastRange 8 lands 4 units away.
                selectedPosition = SpellOwner.Transform.Position + inputDirection.normalized * SpellData.CastRange * inputDirection.magnitude;
            }
            selectedDirection = inputDirection;
            // The height is flattened to 0 so the point lies on the ground plane.
            selectedPosition.y = 0;
        }
        
        public override void LoadSpellData(IArenaSpellData spellData)
        {
            foxSkill3Data = spellData as FoxSkill3Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            foxSkill3Data = spellData as FoxSkill3Data;
        }

        protected override void ChangeToCasting()
        {
            // The owner turns to face the aim before base casting starts.
            SpellOwner.SetRotation(Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            base.ChangeToCasting();
        }

        protected override void TriggerCast()
        {
            LaunchBomb(new SpellExecuteData{selectedDirection = selectedDirection, selectedTarget = selectedTarget, selectPosition = selectedPosition});
            base.TriggerCast();
        }
        
        protected virtual void LaunchBomb(SpellExecuteData spellExecuteData)
        {
            Vector3 selectedDirection = spellExecuteData.selectedDirection.normalized;
            Vector3 offsetPos = GetProjectileOffsetPosition(selectedDirection, foxSkill3Data.bombPositionOffset);
            Vector3 pos = SpellOwner.Transform.Position + offsetPos;
            Quaternion rot = selectedDirection.ConvertDirectionToQuaternionOXZ();
            IProjectileData bombProjectileData = AContentProvider.Instance.GetProjectileData(foxSkill3Data.bombProjectileID);
            IArenaProjectile bomb = AGameController.Instance.CreateProjectile(bombProjectileData.EntityLogicController, pos, rot);
            if (bomb == null)
            {
                return;
            }
            bomb.LoadProjectileData(bombProjectileData);
            bomb.onDie += OnProjectileDie;
            bomb.Initialize(pos, rot);
            // Only a ParabolaProjectile receives the target point. Any other projectile type flies
            // with just the position, rotation and speed set here.
            if (bomb is ParabolaProjectile parabolaProjectile)
            {
                parabolaProjectile.SetTargetPosition(spellExecuteData.selectPosition);
            }
            bomb.SetCurrentLifeTime(-1);
            bomb.SetCurrentSpeed(foxSkill3Data.bombSpeed);
            AGameController.Instance.AddEntityToManager(bomb);
            bomb.SetActivated(true);
            bombExecuteDatas.Add(bomb, spellExecuteData);
        }

        protected virtual void OnProjectileDie(IArenaProjectile projectile)
        {
            // Damage is computed at the blast, using the owner's ATK at that moment rather than at
            // launch.
            ApplyAoe(projectile.Transform.Position);
            ShowAoeVfx(projectile.Transform.Position);
            bombExecuteDatas.Remove(projectile);
        }

        private void ShowAoeVfx(Vector3 position)
        {
            RaiseShowVfx(new ShowVfxData(foxSkill3Data.bombBlowVfxId, position, Quaternion.identity));
        }

        protected virtual void ApplyAoe(Vector3 position)
        {
            IEnumerable<IArenaEntity> enemies = OverlapsSphere(position, foxSkill3Data.aoeRadius);
            if (enemies == null)
            {
                return;
            }
            // Overlapping entities are filtered with ValidateTarget before damage. A null overlap
            // result means no damage.
            List<IArenaEntity> validTargets = enemies.Where(entity => ValidateTarget(entity)).ToList();
            
            float damage = SpellData.FlatDamage + SpellOwner.Stats.GetStatTotal(CharacterStatType.ATK) * (SpellData.DamageScale / 100f);

            foreach (var target in validTargets)
            {
                ApplyDamage(damage, target);
            }
        }
    }
}
