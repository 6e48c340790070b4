/*
 * Spell states kept as ints: Neutral is zero and the active states are 201 to 204, which fit
 * IArenaSpell's integer CurrentState.
 */
namespace QuavoVan.CoreGameplay
{
    public enum BaseSpellState
    {
        Neutral = 0,
        Idle = 201,
        Casting = 202,
        Channeling = 203,
        Cooldown = 204
    }
}
