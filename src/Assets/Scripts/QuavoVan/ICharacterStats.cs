/*
 * Stats looked up by CharacterStatType and seeded by Initialize from ICharacterBaseStatData,
 * changed by modifiers added or removed one at a time or in batches. The onStatsChanged event
 * carries no data, so listeners must read GetStatTotal or GetStatBaseValue themselves.
 */
using System.Collections.Generic;

namespace QuavoVan
{
    public delegate void OnStatsChanged();
    
    public interface ICharacterStats
    {
        event OnStatsChanged onStatsChanged;
        
        void Initialize(ICharacterBaseStatData statData);
        void AddStatModifier(CharacterStatModifier modifier);
        void RemoveStatModifier(CharacterStatModifier modifier);
        void AddStatModifiers(IEnumerable<CharacterStatModifier> modifier);
        void RemoveStatModifiers(IEnumerable<CharacterStatModifier> modifier);

        float GetStatTotal(CharacterStatType type);
        float GetStatBaseValue(CharacterStatType type);
    }
}
