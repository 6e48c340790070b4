/*
 * A boolean status that joins a base value, a CharacterStatusLogic and a list of boolean modifiers
 * into GetValue. Modifiers can be added, removed or replaced as a whole.
 */
using System.Collections.Generic;

namespace QuavoVan
{
    public interface ICharacterStatus
    {
        bool BaseValue { get; }
        CharacterStatusLogic Logic { get; }
        IEnumerable<bool> Modifiers { get; }
        bool GetValue();
        void AddModifier(bool value);
        void RemoveModifier(bool value);
        void SetBaseValue(bool value, CharacterStatusLogic logic);
        void SetModifiers(IEnumerable<bool> modifiers);
    }
}
