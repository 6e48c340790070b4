/*
 * Melee spell extras: an integer area radius and angle, extra cast animations and a hit effect id.
 */
namespace QuavoVan
{
    public interface IMeleeAttackSpellData
    {
        int AoeRadius { get; }
        
        int AoeAngle { get; }
        
        string[] AdditionalCastAnimations { get; }
        string HitVfxId { get; }
    }
}
