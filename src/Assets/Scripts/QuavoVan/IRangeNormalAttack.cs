/*
 * Bullet state of a ranged normal attack: current bullet count, reload time and maximum, with
 * onBulletChanged passing the current and maximum counts together.
 */
namespace QuavoVan
{
    public delegate void OnBulletChanged(int currentValue, int maxValue);
    
    public interface IRangeNormalAttackSpell
    {
        event OnBulletChanged onBulletChanged;        
        int CurrentBulletCount { get; }
        int CurrentReloadTime { get; }
        int GetMaxBulletsCount();
        void SetCurrentBulletCount(int value);
    }
}
