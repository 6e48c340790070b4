/*
 * Loads a buff prefab from Resources by name, instantiates it at the given position and rotation,
 * and spawns it through the FishNet server manager before returning it. A null or empty name falls
 * back to "DefaultBuff". A name with no matching prefab throws instead of returning null.
 */
using System;
using FishNet;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaBuffCreator : ABuffCreator
    {
        private const string BUFF_CONTROLLER_LOAD_PATH = "CoreGameplay/Controllers/BuffControllers";


        private ArenaBuff FindBuff(string buffController)
        {
            return Resources.Load<ArenaBuff>(BUFF_CONTROLLER_LOAD_PATH + "/" + buffController);
        }

        public override IArenaBuff CreateBuff(string buffController, Vector3 position, Quaternion rotation)
        {
            string buffName = string.IsNullOrEmpty(buffController) ? "DefaultBuff" : buffController;

            var controller = FindBuff(buffName);

            if (controller == null)
            {
                throw new ArgumentNullException($"Cannot buff controller for [{buffName}]");
            }

            var arenaBuff = Instantiate(controller, position, rotation);
            // Spawning after Instantiate registers the copy with FishNet so that observers receive
            // it, and the returned buff is already networked.
            InstanceFinder.ServerManager.Spawn(arenaBuff.gameObject);

            return arenaBuff;
        }
    }
}
