/*
 * Loads a VFX handler prefab from Resources by name and instantiates it at the given pose. It
 * spawns the copy on the FishNet server only when a networked handler is asked for, then returns
 * the IArenaVfxHandler component from the instance.
 */
using System;
using FishNet;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaVfxCreator : AVfxCreator
    {
        private const string VFX_HANDLER_LOAD_PATH = "CoreGameplay/Controllers/VfxHandlers";

        private GameObject FindController(string controllerName)
        {
            return Resources.Load<GameObject>(VFX_HANDLER_LOAD_PATH + "/" + controllerName);
        }

        public override IArenaVfxHandler CreateVfxHandle(
            string vfxHandler,
            bool useNetwork,
            Vector3 position,
            Quaternion rotation)
        {
            string vfxController = string.IsNullOrEmpty(vfxHandler) ? "DefaultVfxHandler" : vfxHandler;
            // Local handlers use a separate prefab with a "_Local" suffix. For example, "Hit" with
            // useNetwork false loads "Hit_Local", and a null name loads "DefaultVfxHandler_Local".
            vfxController += useNetwork ? "" : "_Local";
            
            var controller = FindController(vfxController);

            if (controller == null)
            {
                throw new ArgumentException($"Cannot find handler object for [{vfxController}]");
            }

            var spawnHandler = Instantiate(controller, position, rotation);

            if (useNetwork)
            {
                InstanceFinder.ServerManager.Spawn(spawnHandler);
            }

            // GetComponent looks only on the root instance, and returns null if the prefab root
            // has no IArenaVfxHandler component.
            return spawnHandler.GetComponent<IArenaVfxHandler>();
        }
    }
}
