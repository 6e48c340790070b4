/*
 * Character contract built on IArenaCharacter that adds an equipped weapon and the weapon's data.
 * InitializeHero sets the hero up from that weapon data, character data and a skin id. Moving and
 * attacking each come as a start and stop pair, and facing can be held toward a direction or an
 * entity for a given time.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IArenaHero : IArenaCharacter
    {
        IEquipment EquippedWeapon { get; }
        IEquipmentData EquippedWeaponData { get; }
        void InitializeHero(IEquipmentData equippedWeapon, IArenaCharacterData characterData, int skinId);
        void SetMoving(Vector3 direction);
        void SetStopMoving();
        void SetAttacking(Vector3 direction);
        void SetStopAttacking();
        void StopFacingDirection();
        void FaceToDirectionForAWhile(Vector3 direction, float time);
        void FaceToEntityForAWhile(IArenaEntity entity, float time);
    }
}
