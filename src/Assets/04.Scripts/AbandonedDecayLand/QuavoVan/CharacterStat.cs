using UnityEngine;

namespace QuavoVan
{
    public class CharacterStat : ICharacterStat
    {
        public StatCalculatingType CalculatingType { get; set; }
        public float BaseValue { get; set; }
        public float FlatBonus { get; set; }
        public float PercentBonus { get; set; }
        public float Minimum { get; set; }
        public float Maximum { get; set; }

        public CharacterStat()
        {
        }

        public CharacterStat(float baseValue, float minimum, float maximum, StatCalculatingType calculatingType)
        {
            BaseValue = baseValue;
            Minimum = minimum;
            Maximum = maximum;
            CalculatingType = calculatingType;
        }

        // TimeReduce stats take their percent bonuses as plain additions; the others scale by them.
        public float GetTotal()
        {
            float total = CalculatingType == StatCalculatingType.TimeReduce
                ? BaseValue + FlatBonus + PercentBonus
                : (BaseValue + FlatBonus) * (1f + PercentBonus);
            return Mathf.Clamp(total, Minimum, Maximum);
        }

        public void AddModifier(float baseValue, float flatBonus, float percentBonus)
        {
            BaseValue += baseValue;
            FlatBonus += flatBonus;
            PercentBonus += percentBonus;
        }

        public void RemoveModifier(float baseValue, float flatBonus, float percentBonus)
        {
            BaseValue -= baseValue;
            FlatBonus -= flatBonus;
            PercentBonus -= percentBonus;
        }
    }
}
