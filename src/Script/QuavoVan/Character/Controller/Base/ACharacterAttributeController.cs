/*
 * Abstract base for a networked character's attributes: current and virtual HP, plus flat and
 * percent bonuses to bullet count, projectile speed and projectile lifetime. Subclasses store the
 * values and implement the setters and refresh hooks. C# events can be raised only inside their
 * declaring class, so subclasses fire the change events through the protected Raise methods.
 */
using FishNet.Object;

namespace QuavoVan
{
    public abstract class ACharacterAttributeController : NetworkBehaviour, ICharacterAttributes
    {
        /// <summary>
        /// Each change event is invoked with the float handed to its Raise method.
        /// </summary>
        public event AttributeAction onCurrentHpChanged;
        public event AttributeAction onCurrentVirtualHpChanged;
        public event AttributeAction onFlatBulletCountBonusChanged;
        public event AttributeAction onPercentBulletCountBonusChanged;

        public abstract float CurrentHP { get; }
        public abstract float CurrentVirtualHP { get; }
        public abstract float FlatProjectileSpeedBonus { get; }
        public abstract float PercentProjectileSpeedBonus { get; }
        public abstract float FlatProjectileLifeTimeBonus { get; }
        public abstract float PercentProjectileLifeTimeBonus { get; }
        public abstract int FlatBulletCountBonus { get; }
        public abstract float PercentBulletCountBonus { get; }

        public abstract void Initialize(ICharacterStats stats);
        public abstract void Refresh(float delta);
        public abstract void LateRefresh(float lateDelta);
        public abstract void FixedRefresh(float fixedDelta);
        public abstract void SetCurrentHp(float newHp);
        public abstract void SetCurrentVirtualHp(float newHp);
        public abstract void SetFlatBulletCountBonus(int value);
        public abstract void SetPercentBulletCountBonus(int value);
        public abstract void SetFlatProjectileSpeedBonus(float value);
        public abstract void SetPercentProjectileSpeedBonus(float value);
        public abstract void SetFlatProjectileLifeTimeBonus(float value);
        public abstract void SetPercentProjectileLifeTimeBonus(float value);

        protected void RaiseCurrentHpChanged(float value)
        {
            // The null-conditional invoke means nothing runs when there are no subscribers.
            onCurrentHpChanged?.Invoke(value);
        }

        protected void RaiseCurrentVirtualHpChanged(float value)
        {
            onCurrentVirtualHpChanged?.Invoke(value);
        }

        protected void RaiseFlatBulletCountBonusChanged(float value)
        {
            onFlatBulletCountBonusChanged?.Invoke(value);
        }
    }
}
