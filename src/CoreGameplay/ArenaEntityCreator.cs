/*
 * Builds characters, dynamic map props and projectiles by one shared recipe. Each Create method
 * swaps a null or empty name for a per-kind default, loads the prefab from that kind's Resources
 * folder and throws if nothing is found. It then instantiates the prefab at the given pose and
 * spawns the copy on the FishNet server before returning it through the kind's interface type. The
 * three kinds share no state, so they can be created in any order.
 */
using System;
using FishNet;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaEntityCreator : AEntityCreator
    {
        /// <summary>
        /// Each kind has its own Resources folder, so the same name can point to different prefabs
        /// per kind. For example, "Tank" loads "CoreGameplay/Controllers/CharacterControllers/Tank"
        /// here.
        /// </summary>
        private const string CHARACTER_CONTROLLER_LOAD_PATH = "CoreGameplay/Controllers/CharacterControllers";
        private const string MAP_PROP_CONTROLLER_LOAD_PATH = "CoreGameplay/Controllers/MapPropControllers";
        private const string PROJECTILE_CONTROLLER_LOAD_PATH = "CoreGameplay/Controllers/ProjectileControllers";

        private ArenaCharacter FindCharacter(string characterController)
        {
            return Resources.Load<ArenaCharacter>(CHARACTER_CONTROLLER_LOAD_PATH + "/" + characterController);
        }

        public override IArenaCharacter CreateCharacter(string characterController, Vector3 position, Quaternion rotation)
        {
            // An empty or null name loads the "DefaultCharacter" prefab rather than failing, so a
            // prefab by that exact name must exist in the folder.
            string characterName = string.IsNullOrEmpty(characterController) ? "DefaultCharacter" : characterController;

            var controller = FindCharacter(characterName);

            if (controller == null)
            {
                throw new ArgumentNullException($"Cannot find character controller for [{characterName}]");
            }

            // The prefab asset itself is never spawned; only the instantiated copy is passed to
            // ServerManager.Spawn.
            var arenaCharacter = Instantiate(controller, position, rotation);
            InstanceFinder.ServerManager.Spawn(arenaCharacter.gameObject);

            return arenaCharacter;
        }

        private BaseDynamicProp FindMapProp(string propController)
        {
            return Resources.Load<BaseDynamicProp>(MAP_PROP_CONTROLLER_LOAD_PATH + "/" + propController);
        }
        
        public override IDynamicMapProp CreateMapProp(string propController, Vector3 position, Quaternion rotation)
        {
            // The default here is "DefaultProp", loaded as a BaseDynamicProp, so a prefab without
            // that component counts as not found and throws below.
            string propName = string.IsNullOrEmpty(propController) ? "DefaultProp" : propController;

            var controller = FindMapProp(propName);

            if (controller == null)
            {
                throw new ArgumentNullException($"Cannot find map prop controller for [{propName}]");
            }
            
            var dynamicProp = Instantiate(controller, position, rotation);
            InstanceFinder.ServerManager.Spawn(dynamicProp.gameObject);

            return dynamicProp;
        }

        private ArenaProjectile FindProjectile(string projectileController)
        {
            return Resources.Load<ArenaProjectile>(PROJECTILE_CONTROLLER_LOAD_PATH + "/" + projectileController);
        }

        public override IArenaProjectile CreateProjectile(string projectileController, Vector3 position, Quaternion rotation)
        {
            // Projectiles fall back to "DefaultProjectile" in the same way.
            var projectileName = string.IsNullOrEmpty(projectileController) ? "DefaultProjectile" : projectileController;

            var controller = FindProjectile(projectileName);

            if (controller == null)
            {
                throw new ArgumentNullException($"Cannot find projectile controller for [{projectileName}]");
            }

            var projectile = Instantiate(controller, position, rotation);
            InstanceFinder.ServerManager.Spawn(projectile.gameObject);

            return projectile;
        }
    }
}
