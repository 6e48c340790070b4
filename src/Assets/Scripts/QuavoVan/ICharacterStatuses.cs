/*
 * Boolean statuses looked up by CharacterStatusType, set up by Initialize and changed by status
 * modifiers added or removed one at a time or in batches. Each status can be read synchronously or
 * through a returned Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuavoVan
{
    public interface ICharacterStatuses
    {
        Task<bool> GetStatusValueAsync(CharacterStatusType status);
        bool GetStatusValue(CharacterStatusType status);
        void Initialize();
        void AddStatusModifier(CharacterStatusModifier modifier);
        void RemoveStatusModifier(CharacterStatusModifier modifier);
        void AddStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers);
        void RemoveStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers);
    }
}
