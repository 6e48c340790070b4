/*
 * Turns a raw damage amount against a target into OutputDamageData, which also flags a miss or a
 * critical hit; useEvadeLogic is passed in as a flag.
 */
namespace QuavoVan
{
    public struct OutputDamageData
    {
        public float damage;
        public bool isMissed;
        public bool isCriticalHit;
    }
    
    public interface IDamageCalculator
    {
        OutputDamageData CalculateDamage(float damage, IArenaAttackableEntity target, bool useEvadeLogic);
    }
}
