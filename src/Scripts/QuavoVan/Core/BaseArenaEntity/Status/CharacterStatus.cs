/*
 * Holds a boolean status made of a base value folded with a list of boolean modifiers under And or
 * Or logic. Every mutator sets isModified, and GetValue recomputes and caches the result only when
 * that flag is set, so repeated reads between changes skip the loop. The sync code replaces base
 * value, logic and modifiers through these setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [Serializable]
    public class CharacterStatus : ICharacterStatus
    {
        /// <summary>
        /// Dirty flag for the cached value. The parameterless constructor leaves it false, so
        /// GetValue returns the stored value field until a mutator runs.
        /// </summary>
        [SerializeField] bool isModified;
        [SerializeField] bool value;

        [field: SerializeField]
        public bool BaseValue { get; private set; }

        public CharacterStatusLogic Logic { get; private set; }

        [SerializeField] List<bool> modifiers = new List<bool>();
        public IEnumerable<bool> Modifiers => modifiers;

        public CharacterStatus()
        {
        }

        public CharacterStatus(bool baseValue, CharacterStatusLogic logic)
        {
            BaseValue = baseValue;
            Logic = logic;
            isModified = true;
        }

        public void AddModifier(bool value)
        {
            modifiers.Add(value);
            isModified = true;
        }

        /// <summary>
        /// Starts from BaseValue and folds in each modifier in list order. With And, base true and
        /// modifiers [true, false] give true, then false. With Or, base false and [false, true]
        /// give true. With no modifiers the result is BaseValue.
        /// </summary>
        public bool GetValue()
        {
            if (isModified)
            {
                value = BaseValue;
                foreach (var modifier in modifiers)
                {
                    switch (Logic)
                    {
                        case CharacterStatusLogic.And:
                            value &= modifier;
                            break;
                        case CharacterStatusLogic.Or:
                            value |= modifier;
                            break;
                        default:
                            Debug.Log($"There is no handler for {Logic}");
                            break;
                    }
                }

                isModified = false;
            }

            return value;
        }

        /// <summary>
        /// List.Remove drops only the first equal entry, so removing true from [true, true] leaves
        /// [true].
        /// </summary>
        public void RemoveModifier(bool value)
        {
            modifiers.Remove(value);
            isModified = true;
        }

        public void SetBaseValue(bool value, CharacterStatusLogic logic)
        {
            BaseValue = value;
            Logic = logic;
            isModified = true;
        }

        public void SetModifiers(IEnumerable<bool> modifiers)
        {
            this.modifiers = modifiers.ToList();
            isModified = true;
        }
    }
}
