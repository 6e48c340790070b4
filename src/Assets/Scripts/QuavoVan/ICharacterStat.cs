/*
 * One numeric stat made from a base value plus flat and percent bonuses, with Minimum and Maximum
 * values and a CalculatingType; GetTotal gives the combined result. RemoveModifier takes the same
 * three numbers as AddModifier.
 */
namespace QuavoVan
{
    public interface ICharacterStat
    {
        StatCalculatingType CalculatingType { get; }
        float BaseValue { get; }
        float FlatBonus { get; }
        float PercentBonus { get; }
        float Minimum { get; }
        float Maximum { get; }
        float GetTotal();
        void AddModifier(float baseValue, float flatBonus, float percentBonus);
        void RemoveModifier(float baseValue, float flatBonus, float percentBonus);
    }
}
