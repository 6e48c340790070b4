/*
 * Player input events for moving and for aiming and releasing attacks and spells, with Undefined
 * as zero.
 */
namespace QuavoVan
{
    public enum UserInputType
    {
        Undefined = 0,
        PressingMovement = 1,
        StopPressingMovement = 2,
        AimingAttack = 3,
        HoldingAttack = 4,
        ReleaseAttack = 5,
        AimingSpell = 6,
        StopAimingSpell = 7,
        ReleaseSpell = 8
    }
}
