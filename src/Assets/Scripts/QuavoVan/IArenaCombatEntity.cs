/*
 * Contract for an entity that fights with a separately held normal attack and with spells placed
 * into numbered slots by AddSpell and cast by index through CastSpell. CastingSpell reads the
 * spell in progress, which SetCastingSpell assigns.
 */
namespace QuavoVan
{
    public interface IArenaCombatEntity
    {
        IArenaSpell CastingSpell { get; }

        IArenaSpell GetNormalAttackSpell();
        IArenaSpell GetSpellByIndex(int index);
        bool CanAttack();
        bool CanCastSpell(IArenaSpell spell);
        void SetNormalAttackSpell(IArenaSpell spell);
        void SetCastingSpell(IArenaSpell spell);
        void Attack(UnityEngine.Vector3 direction, bool useAutoTarget);
        void CastSpell(int spellIndex, UnityEngine.Vector3 selectDirection, bool useAutoTarget);
        void AddSpell(int slot, IArenaSpell spell);
    }
}
