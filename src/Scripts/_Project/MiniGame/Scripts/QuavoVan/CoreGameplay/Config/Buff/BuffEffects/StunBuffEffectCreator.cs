/*
 * A config asset creates a StunBuffEffect. On add the effect checks whether the character target
 * can be stunned, cancels its actions, adds the stun status and refreshes the stun animation and
 * VFX. On end it removes the status and refreshes them again. Both refresh steps read the
 * resulting Stun status instead of forcing it on or off. The methods are virtual and the flag is
 * protected, so a subclass can replace one step, as the airborne effect does with the visual hook.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "StunBuffEffectCreator",
        menuName = "Arena/CoreGameplay/Config/BuffEffect/StunBuffEffectCreator")]
    public class StunBuffEffectCreator : ABuffEffectCreator
    {
        public override IArenaBuffEffect CreateEffect()
        {
            return new StunBuffEffect();
        }
    }

    public class StunBuffEffect : IArenaBuffEffect
    {
        /// <summary>
        /// Set on each add from CanBeStun. When it is true, end returns early because add never
        /// placed the status.
        /// </summary>
        protected bool ignoredStun;
        
        public virtual void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment) {
                case BuffMoment.OnAdd:
                    OnAddTrigger(buff);
                    break;
                case BuffMoment.OnEnd:
                    OnEndTrigger(buff);
                    break;
            }
        }

        protected virtual void OnAddTrigger(IArenaBuff buff)
        {
            if (buff.Target == null)
            {
                return;
            }

            if (buff.Target is not IArenaCharacter character)
            {
                return;
            }

            ignoredStun = !character.Statuses.GetStatusValue(CharacterStatusType.CanBeStun);
            if (ignoredStun)
            {
                return;
            }
            
            character.CancelCurrentActions();
            // Added before the visual refresh so that the Stun read inside VisualStunEffect
            // already includes this modifier.
            character.AddStatusModifier(Const.STUN_STATUS);
            VisualStunEffect(buff);
        }

        protected virtual void OnEndTrigger(IArenaBuff buff)
        {
            if (buff.Target == null)
            {
                return;
            }

            if (buff.Target is not IArenaCharacter character)
            {
                return;
            }

            if (ignoredStun)
            {
                return;
            }
            
            character.RemoveStatusModifier(Const.STUN_STATUS);
            // Runs after the removal so that its Stun read reflects it.
            StopVisualStunEffect(buff);
        }

        protected virtual void StopVisualStunEffect(IArenaBuff buff)
        {
            if (buff.Target == null)
            {
                return;
            }
            
            if (buff.Target is not IArenaCharacter character)
            {
                return;
            }
            
            // If the status system still reports Stun after the removal, value stays true and the
            // animation and VFX stay on.
            bool value = character.Statuses.GetStatusValue(CharacterStatusType.Stun);
            character.SetBoolAnimator("stun", value);
            character.VfxVisualizer?.ActiveStunVfx(value);
        }

        protected virtual void VisualStunEffect(IArenaBuff buff)
        {
            if (buff.Target == null)
            {
                return;
            }
            
            if (buff.Target is not IArenaCharacter character)
            {
                return;
            }
            
            bool value = character.Statuses.GetStatusValue(CharacterStatusType.Stun);
            character.SetBoolAnimator("stun", value);
            character.VfxVisualizer?.ActiveStunVfx(value);
        }
    }
}
