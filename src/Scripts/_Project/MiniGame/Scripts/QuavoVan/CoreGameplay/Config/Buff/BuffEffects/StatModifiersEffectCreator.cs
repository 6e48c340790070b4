/*
 * A config asset passes its serialized stat modifiers to a StatModifiersEffect. The effect adds
 * the whole set to a character target on add and again on every stack event. On end it removes the
 * set once per stack, so stacked bonuses are undone together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "StatModifiedEffectCreator",
        menuName = "Arena/CoreGameplay/Config/BuffEffect/StatModifiedEffectCreator")]
    public class StatModifiersEffectCreator : ABuffEffectCreator
    {
        [SerializeField]
        private CharacterStatModifier[] statModifier;

        public override IArenaBuffEffect CreateEffect()
        {
            return new StatModifiersEffect(statModifier);
        }
    }

    public class StatModifiersEffect : IArenaBuffEffect
    {
        private CharacterStatModifier[] modifiers;

        public StatModifiersEffect(IEnumerable<CharacterStatModifier> modifiers)
        {
            if (modifiers == null)
            {
                return;
            }
            
            // ToArray makes a new array, so resizing or reassigning the asset's array later
            // doesn't reach this effect. A null input leaves modifiers null instead.
            this.modifiers = modifiers.ToArray();
        }
        
        public void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment) {
                case BuffMoment.OnAdd:
                    OnAddTrigger(buff);
                    break;
                case BuffMoment.OnStack:
                    OnStackTrigger(buff);
                    break;
                case BuffMoment.OnEnd:
                    OnEndTrigger(buff);
                    break;
            }
        }

        private void OnEndTrigger(IArenaBuff buff)
        {
            if (buff.Target is IArenaCharacter character)
            {
                // Relies on StackCount matching the number of add and stack triggers: with a count
                // of 3 the set is removed three times.
                for (int i = 0; i < buff.StackCount; i++)
                {
                    character.RemoveStatModifiers(modifiers);
                }
            }
        }

        private void OnStackTrigger(IArenaBuff buff)
        {
            if (buff.Target is IArenaCharacter character)
            {
                // Each stack applies the full set again rather than scaling it.
                character.AddStatModifiers(modifiers);
            }
        }

        private void OnAddTrigger(IArenaBuff buff)
        {
            if (buff.Target is IArenaCharacter character)
            {
                character.AddStatModifiers(modifiers);
            }
        }
    }
}
