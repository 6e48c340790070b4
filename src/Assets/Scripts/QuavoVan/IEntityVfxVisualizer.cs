/*
 * Toggles stun, burn and freeze effects, triggers hit effects, and shows airborne knock-ups.
 */
namespace QuavoVan
{
    public interface IEntityVfxVisualizer
    {
        void ActiveStunVfx(bool active);
        void VisualKnockInAirborne(int duration, int height);
        void ActiveBurnVfx(bool active);
        void ActiveFreezeVfx(bool active);
        void TriggerHitVfx();
    }
}
