/*
 * Gameplay event ids for damage, healing, buffs, deaths, floating text, effects, power-ups and
 * bush vision, numbered from zero in declared order.
 */
namespace QuavoVan.CoreGameplay
{
    public enum CoreGameplayEventID
    {
        EntityTakeDamage,
        EntityTakeHeal,
        EntityTakeBuff,
        CharacterDie,
        TextServiceShowDamage,
        TextServiceShowHeal,
        ShowGameVfx,
        CreatePowerUp,
        EntityBushVisionChange
    }
}
