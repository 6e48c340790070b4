/*
 * Serializable value holding one stat kind with its base value, flat bonus and percent bonus.
 */
using System;

namespace QuavoVan
{
    [Serializable]
    public struct CharacterStatModifier
    {
        public CharacterStatType stat;
        public float baseValue;
        public float flatBonus;
        public float percentBonus;
    }
}
