/*
 * Turns a raw heal amount for an attackable entity into a float result.
 */
namespace QuavoVan
{
    public interface IHealCalculator
    {
        float CalculateHeal(float heal, IArenaAttackableEntity attackableEntity);
    }
}
