/*
 * Changing combat values of a character, set up from ICharacterStats through Initialize and
 * refreshed through IUpdatable. It carries current HP and virtual HP, flat and percent bonuses for
 * projectile speed and lifetime, and flat and percent bullet count bonuses. Only the two HP values
 * and the two bullet count bonuses raise change events, so listeners cannot subscribe to the
 * projectile speed or lifetime bonuses.
 */
namespace QuavoVan
{
    public interface ICharacterAttributes : IUpdatable
    {
        event AttributeAction onCurrentHpChanged;
        event AttributeAction onCurrentVirtualHpChanged;
        event AttributeAction onFlatBulletCountBonusChanged;
        event AttributeAction onPercentBulletCountBonusChanged;
        
        float CurrentHP { get; }
        float CurrentVirtualHP { get; }
        float FlatProjectileSpeedBonus { get; }
        float PercentProjectileSpeedBonus { get; }
        float FlatProjectileLifeTimeBonus { get; }
        float PercentProjectileLifeTimeBonus { get; }
        int FlatBulletCountBonus { get; }
        float PercentBulletCountBonus { get; }
        
        void Initialize(ICharacterStats stats);
        void SetCurrentHp(float newHp);
        void SetCurrentVirtualHp(float newHp);
        void SetFlatBulletCountBonus(int value);
        void SetPercentBulletCountBonus(int value);
        void SetFlatProjectileSpeedBonus(float value);
        void SetPercentProjectileSpeedBonus(float value);
        void SetFlatProjectileLifeTimeBonus(float value);
        void SetPercentProjectileLifeTimeBonus(float value);
    }
}
