/*
 * Declares the callback signatures for arena events: plain entity actions, damage and heal notices
 * carrying an amount, attribute value changes, buff events, bush-vision changes, and deaths that
 * pass both the suspect and the victim.
 */
namespace QuavoVan
{
    public delegate void ArenaEntityAction(IArenaEntity entity);

    public delegate void ArenaEntityTakeDamageAction(IArenaAttackableEntity entity, float damage);

    public delegate void AttributeAction(float value);

    public delegate void BuffAction(IArenaBuff buff);

    public delegate void BushVisionAction();

    public delegate void EntityDieAction(IArenaEntity suspect, IArenaEntity victim);

    public delegate void EntityTakeHealAction(IArenaAttackableEntity entity, float damage);
}
