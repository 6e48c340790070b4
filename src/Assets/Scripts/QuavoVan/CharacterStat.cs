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

        // Percent bonuses are whole percents (50 is +50%): TimeReduce stats add them as fractions, the others scale by them.
        public float GetTotal()
        {
            float percent = PercentBonus / 100f;
            float total = CalculatingType == StatCalculatingType.TimeReduce
                ? BaseValue + FlatBonus + percent
                : (BaseValue + FlatBonus) * (1f + percent);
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
