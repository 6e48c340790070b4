/*
 * Turns the death of the attached attackable entity into a CreatePowerUp event, posted at this
 * object's position with one id chosen at random from its list. Awake subscribes to onUnitDie and
 * OnDestroy unsubscribes, so the handler only reacts while the component exists. The id list is
 * set through SetPowerUpIds or through the serialized field.
 */
using System;
using UnityEngine;
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    [RequireComponent(typeof(IArenaAttackableEntity))]
    public class PowerUpDropHandler : MonoBehaviour
    {
        [SerializeField]
        string[] shouldDropPowerUpIds;

        IArenaAttackableEntity attackableEntity;

        void Awake()
        {
            attackableEntity = GetComponent<IArenaAttackableEntity>();
            if (attackableEntity == null) return;
            attackableEntity.onUnitDie += OnUnitDie;
        }

        void OnDestroy()
        {
            if (attackableEntity == null) return;
            attackableEntity.onUnitDie -= OnUnitDie;
        }

        public void SetPowerUpIds(string[] ids)
        {
            shouldDropPowerUpIds = ids;
        }

        string RandomPowerUp()
        {
            // The integer Range excludes its maximum, so any index from 0 to Length-1 can be
            // picked; with three ids each has a one in three chance. The list must be non-empty.
            return shouldDropPowerUpIds[UnityEngine.Random.Range(0, shouldDropPowerUpIds.Length)];
        }

        /// <summary>
        /// The suspect and victim arguments are not used; the drop position comes from this
        /// object's transform at the moment of death.
        /// </summary>
        void OnUnitDie(IArenaEntity suspect, IArenaEntity victim)
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.CreatePowerUp,
                new CreatePowerUpEventData(RandomPowerUp(), transform.position));
        }
    }
}
