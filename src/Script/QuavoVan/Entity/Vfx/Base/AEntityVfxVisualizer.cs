/*
 * Abstract networked visual-effect hooks: burn, freeze and stun effects toggle on or off, a hit
 * effect is triggered, and the knock-up visual takes a duration and a height.
 */
using FishNet.Object;

namespace QuavoVan
{
  public abstract class AEntityVfxVisualizer : NetworkBehaviour, IEntityVfxVisualizer
  {
    public abstract void ActiveBurnVfx(bool active);
    public abstract void ActiveFreezeVfx(bool active);
    public abstract void ActiveStunVfx(bool active);
    public abstract void TriggerHitVfx();
    public abstract void VisualKnockInAirborne(int duration, int height);
  }
}
