/*
 * Shotgun variant that splits the base attack damage evenly across the bullets fired per launch.
 */
namespace QuavoVan.CoreGameplay
{
    public class ShotgunAttackSpell : GunAttackSpell
    {
        protected override float GetAttackDamage()
        {
            return base.GetAttackDamage() / this.rangeAttackSpellData.BulletPerLaunch;
        }
    }
}
