/*
 * Payload a client receives to load its spell's data and owner.
 */
namespace QuavoVan.CoreGameplay
{
    public class BaseArenaSpellSyncData
    {
        public string spellId;
        public ArenaCharacter spellOwner;
    }
}
