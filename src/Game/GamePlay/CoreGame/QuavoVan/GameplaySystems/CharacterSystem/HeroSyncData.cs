/*
 * Hero sync payload: the character fields plus the equipped weapon's ID, which the receiver
 * resolves through the content provider.
 */
namespace QuavoVan.CoreGameplay
{
    public class HeroSyncData : CharacterSyncData
    {
        public string equippedWeaponId;
    }
}
