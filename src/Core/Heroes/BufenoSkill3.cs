/*
 * A charging dash. When the cast finishes, the skill goes straight into channeling. During
 * channeling the owner speeds up along its facing on the dashing layer and damages each valid
 * target it touches. Hitting a static map prop knocks the owner back and ends the dash. The
 * trigger handler is attached in ChangeToChanneling and detached in FinishChannel, which also
 * restores the Character layer.
 */
using System;
using Helper.Logger;
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BufenoSkill3 : HeroActiveSpell
    {
        protected BufenoSkill3Data bufenoSkill3Data;
        private int currentSpeedScale;

        /// <summary>
        /// The input direction and target are not stored here. Movement in ChannelingUpdate follows
        /// the owner's current facing instead.
        /// </summary>
        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            bufenoSkill3Data = spellData as BufenoSkill3Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            // The typed field is read after the base call, so it matches spellData as the base
            // leaves it. It is null when that data isn't BufenoSkill3Data.
            bufenoSkill3Data = spellData as BufenoSkill3Data;
        }

        /// <summary>
        /// This skips base.FinishCast: it releases the cast locks and moves straight to Channeling.
        /// </summary>
        protected override void FinishCast()
        {
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            ChangeState((int)BaseSpellState.Channeling);
        }
        protected override void ChangeToChanneling()
        {
            SpellOwner.SetObjectLayer(bufenoSkill3Data.dashingLayer.LayerIndex);
            currentSpeedScale = 0;
            base.ChangeToChanneling();
            SpellOwner.EntityCollider.ColliderDetector.onTriggerEnter += OnTriggerHit;
        }

        protected override void ChannelingUpdate(float delta)
        {
            base.ChannelingUpdate(delta);
            // The scale is in thousandths of base move speed and grows each frame up to
            // maxSpeedScale. The sum is cast to int every frame, so a per-frame gain below 1 adds
            // nothing. Example: a scale of 500 with base move speed 6 gives a dash speed of 3.
            currentSpeedScale = (int)Mathf.Min(currentSpeedScale + bufenoSkill3Data.speedAccelerate * delta * TimeHelper.MILLISECONDS_PER_SECOND, bufenoSkill3Data.maxSpeedScale);
            float currentDashSpeed = SpellOwner.Stats.GetStatBaseValue(CharacterStatType.MoveSpeed) * currentSpeedScale / 1000;
            SpellOwner.Transform.MoveDirection(SpellOwner.Transform.FaceDirection, currentDashSpeed);
        }

        protected override void FinishChannel()
        {
            SpellOwner.SetObjectLayer(LayerMask.NameToLayer("Character"));
            base.FinishChannel();
            SpellOwner.EntityCollider.ColliderDetector.onTriggerEnter -= OnTriggerHit;
        }

        void OnTriggerHit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            if (!collider.TryGetComponent<IEntityColliderDetector>(out var detector)) {
                return;
            }

            if (!detector.GetActor().TryGetComponent<IArenaEntity>(out var entity))
            {
                return;
            }

            // A static prop ends the dash. The owner is knocked back along the direction from the
            // prop to itself.
            if (entity is IStaticMapProp)
            {
                RaiseTakeBuffEvent(new TakeBuffData(this.SpellOwner, SpellOwner, bufenoSkill3Data.selfKnockbackBuffId, 
                    Vector3.Normalize(SpellOwner.Transform.Position - entity.Transform.Position)));
                FinishChannel();
                return;
            }

            if (!ValidateTarget(entity))
            {
                return;
            }
            // No record of hit targets is kept, so a target that leaves and re-enters the collider
            // is hit again.
            ApplyEffect(entity);
        }

        void ApplyEffect(IArenaEntity entity)
        {
            // Example: FlatDamage 50, ATK 200 and DamageScale 150 give 50 + 200 × 1.5 = 350.
            float damage = SpellData.FlatDamage + SpellOwner.Stats.GetStatTotal(CharacterStatType.ATK) * (SpellData.DamageScale / 100f);

            ApplyDamage(damage, entity);
        }
    }
}
