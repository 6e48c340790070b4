/*
 * Declares the bullet count, reload time and bullet-changed event that range normal-attack spells
 * expose to other code.
 */
namespace QuavoVan.CoreGameplay
{
    public interface IRangeNormalAttackSpell
    {
        int CurrentBulletCount { get; }
        int CurrentReloadTime  { get; }

        event OnBulletChanged onBulletChanged;
        
        void                  SetCurrentBulletCount(int value);
        int                   GetMaxBulletsCount();
    }
}
