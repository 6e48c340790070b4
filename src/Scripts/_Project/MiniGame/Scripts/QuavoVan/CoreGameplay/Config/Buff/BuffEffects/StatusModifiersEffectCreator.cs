/*
 * A config asset hands its serialized status modifiers to a StatusModifiersEffect. That effect
 * adds the whole set to a character target when the buff is added and removes it when the buff
 * ends.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "StatusModifiersEffectCreator",
        menuName = "Arena/CoreGameplay/Config/BuffEffect/StatusModifiersEffectCreator")]
    public class StatusModifiersEffectCreator : ABuffEffectCreator
    {
        [SerializeField]
        private CharacterStatusModifier[] modifier;

        public override IArenaBuffEffect CreateEffect()
        {
            return new StatusModifiersEffect(modifier);
        }
    }

    public class StatusModifiersEffect : IArenaBuffEffect
    {
        private CharacterStatusModifier[] modifiers;

        public StatusModifiersEffect(CharacterStatusModifier[] modifiers)
        {
            // The caller's array is kept by reference, not copied, so later edits to the asset's
            // array are seen here.
            this.modifiers = modifiers;
        }

        /// <summary>
        /// Other moments, such as stacking, are ignored, so the set is added once and removed once
        /// per buff.
        /// </summary>
        public void OnTrigger(BuffMoment moment, IArenaBuff buff)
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

        private void OnAddTrigger(IArenaBuff buff)
        {
            if (buff.Target is IArenaCharacter character)
            {
                character.AddStatusModifiers(modifiers);
            }
        }
        
        private void OnEndTrigger(IArenaBuff buff)
        {
            if (buff.Target is IArenaCharacter character)
            {
                character.RemoveStatusModifiers(modifiers);
            }
        }
    }
}
