/*
 * Loads a power-up prefab from Resources by controller name, instantiates it at the given pose,
 * spawns it over the network and returns its PowerUpEntity.
 */
using QuavoVan.CoreGameplay;
using FishNet;
using UnityEngine;
using FishNet.Object;

namespace QuavoVan.SolePvpGameplay
{
    public class PowerUpCreator : NetworkBehaviour
    {
        const string POWER_UP_LOAD_PATH = "ArenaPvpGameplay/Controllers";
        GameObject FindController(string controllerName)
        {
            return Resources.Load<GameObject>($"{POWER_UP_LOAD_PATH}/{controllerName}");
        }

        public PowerUpEntity CreatePowerUpEntity(string controllerName, Vector3 position, Quaternion rotation)
        {
            // A null or empty name falls back to "DefaultPowerUp", which loads
            // "ArenaPvpGameplay/Controllers/DefaultPowerUp".
            var powerUpControllerName = string.IsNullOrEmpty(controllerName) ? "DefaultPowerUp" : controllerName;
            var prefab = FindController(powerUpControllerName);
            
            if (prefab == null) {
                // A name with no matching prefab throws instead of returning null, and nothing is
                // instantiated.
                throw new System.ArgumentException("Cannot find handler object for [" + powerUpControllerName + "]");
            }

            var powerUpGO = Instantiate(prefab, 
                position, rotation);
            // The object is network-spawned through the server manager before the component
            // lookup, so a prefab without PowerUpEntity is still spawned and null is returned.
            InstanceFinder.ServerManager.Spawn(powerUpGO);
            return powerUpGO.GetComponent<PowerUpEntity>();
        }
    }
}
