/*
 * Abstract networked base for a character's stat store. Subclasses take base values through
 * Initialize, keep stat modifiers that are added and removed one at a time or in batches, and
 * answer both the base value and the total for each stat type.
 */
using System.Collections.Generic;
using FishNet.Object;

namespace QuavoVan
{
    public abstract class ACharacterStatController : NetworkBehaviour, ICharacterStats
    {
        /// <summary>
        /// Subclasses cannot invoke this event directly because it is declared here, so they go
        /// through RaiseOnStatsChanged.
        /// </summary>
        public event OnStatsChanged onStatsChanged;
        
        public abstract void AddStatModifier(CharacterStatModifier modifier);
        public abstract void AddStatModifiers(IEnumerable<CharacterStatModifier> modifier);
        public abstract float GetStatBaseValue(CharacterStatType type);
        public abstract float GetStatTotal(CharacterStatType type);
        public abstract void Initialize(ICharacterBaseStatData statData);
        public abstract void RemoveStatModifier(CharacterStatModifier modifier);
        public abstract void RemoveStatModifiers(IEnumerable<CharacterStatModifier> modifier);

        /// <summary>
        /// Subclasses call this after any stat change so subscribers can refresh; the
        /// null-conditional makes it a no-op when nothing is subscribed.
        /// </summary>
        protected void RaiseOnStatsChanged()
        {
            onStatsChanged?.Invoke();
        }
    }
}
