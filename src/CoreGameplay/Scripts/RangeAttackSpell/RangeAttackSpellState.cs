namespace QuavoVan.CoreGameplay
{
    public enum RangeAttackSpellState
    {
        Reload = 201
    }
}
