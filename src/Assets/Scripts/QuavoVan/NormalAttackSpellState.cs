/*
 * Normal attack states 101 to 104, a range apart from BaseSpellState's 201 to 204.
 */
namespace QuavoVan.CoreGameplay
{
    public enum NormalAttackSpellState
    {
        Neutral = 0,
        Idle = 101,
        Casting = 102,
        Channeling = 103,
        Cooldown = 104
    }
}
