/*
 * Deals one hit of damage when a buff is added. The creator asset stores a flat amount and a
 * percent of the source's attack, and passes both to a new effect. The effect posts a take-damage
 * event through the core gameplay dispatcher instead of changing health itself. Subclasses reuse
 * OnTriggerAdd and can override CalculateDamage.
 */
namespace QuavoVan.CoreGameplay
{
    using UnityEngine;

    [CreateAssetMenuAttribute(fileName = "DamageEffectCreator", menuName = "Arena/CoreGameplay/Config/BuffEffect/DamageEffectCreator", order = 0)]
    public class DamageEffectCreator : ABuffEffectCreator
    {
        [SerializeField]
        private float flatDamage;

        [SerializeField]
        private float percentDamageScale;

        public override IArenaBuffEffect CreateEffect()
        {
            return new DamageEffect(this.flatDamage, this.percentDamageScale);
        }
    }

    public class DamageEffect : IArenaBuffEffect
    {
        protected float flatDamage;
        protected float percentDamageScale;

        public DamageEffect(float flatDamage, float percentDamageScale)
        {
            this.flatDamage = flatDamage;
            this.percentDamageScale = percentDamageScale;
        }

        public virtual void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            // Only the add moment deals damage here; subclasses override OnTrigger to add more
            // moments.
            if (moment == BuffMoment.OnAdd)
            {
                this.OnTriggerAdd(buff);
            }
        }
        protected void OnTriggerAdd(IArenaBuff buff)
        {
            // If the target or source is missing, no event is posted at all.
            if (buff.Target == null || buff.Source == null)
            {
                return;
            }
            var damage = this.CalculateDamage(buff);
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityTakeDamage, new TakeDamageData(buff.Source, buff.Target, damage, false, false));
        }

        protected virtual float CalculateDamage(IArenaBuff buff)
        {
            var targetAttackableEntity = buff.Target as IArenaAttackableEntity;
            // A target that is not attackable, or that currently refuses damage, still gets an
            // event, but it carries zero damage.
            if (targetAttackableEntity == null || !targetAttackableEntity.CanTakeDamage())
            {
                return 0;
            }

            // percentDamageScale is a percentage. For example, flatDamage 10, source attack 200
            // and scale 50 give 10 + 200 * 50 / 100 = 110 before the target's reduction.
            var rawDamage = this.flatDamage + (buff.Source as IArenaAttackableEntity).GetAttackDamage() * this.percentDamageScale / 100.0f;
            // The clamp keeps a reduction from turning the hit into a negative amount.
            return Mathf.Max(0, targetAttackableEntity.ReduceDamage(rawDamage));
        }
    }
}
