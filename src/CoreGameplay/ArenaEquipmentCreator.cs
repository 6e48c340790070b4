/*
 * Loads an equipment prefab from Resources by name, using "DefaultEquipment" when the name is null
 * or empty, and throws if none is found. It returns a plain Instantiate copy at the given position
 * and rotation.
 */
using System;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaEquipmentCreator : AEquipmentCreator
    {
        private const string EQUIPMENT_CONTROLLER_LOAD_PATH = "CoreGameplay/Controllers/EquipmentControllers";

        private ArenaEquipment FindEquipment(string equipmentController)
        {
            return Resources.Load<ArenaEquipment>(EQUIPMENT_CONTROLLER_LOAD_PATH + "/" + equipmentController);
        }

        public override IEquipment CreateEquipment(string equipmentController, Vector3 position, Quaternion rotation)
        {
            string equipmentName = string.IsNullOrEmpty(equipmentController) ? "DefaultEquipment" : equipmentController;

            var controller = FindEquipment(equipmentName);

            if (controller == null)
            {
                throw new ArgumentNullException($"Cannot equipment controller for [{equipmentName}]");
            }

            // Unlike the other creators, this one makes no FishNet Spawn call here, so the
            // instance is only local to whoever calls this.
            return UnityEngine.Object.Instantiate(controller, position, rotation);
        }
    }
}
