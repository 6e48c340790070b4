/*
 * Names four lightning bolt animation modes; None is zero, so default(LightningBoltAnimationMode)
 * gives None.
 */
namespace DigitalRuby.LightningBolt
{
    public enum LightningBoltAnimationMode
    {
        None = 0,
        Random = 1,
        Loop = 2,
        PingPong = 3
    }
}
