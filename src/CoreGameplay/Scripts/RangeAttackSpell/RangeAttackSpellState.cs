/*
 * Extra ranged-attack spell state held as an int constant, so it fits IArenaSpell's integer state.
 */
namespace QuavoVan.CoreGameplay
{
    public static class RangeAttackSpellState
    {
        public const int Reload = 201;
    }
}
