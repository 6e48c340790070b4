/*
 * Base equipment component. LoadData stores the equipment data and passes its extra key-value
 * entries to LoadAdditionalData, where subclasses read them. AttachToActor is empty, so a plain
 * ArenaEquipment attaches no model, and GetContainer returns its own GameObject.
 */
using CombatSystem.Core;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaEquipment : MonoBehaviour, IEquipment
    {
        public IEquipmentData EquipmentData { get; protected set; }
        public Transform GraphicHolder => graphicHolder;

        [SerializeField]
        protected Transform graphicHolder;

        protected GameObject graphicModel;

        public virtual void AttachToActor(IEntityGraphic graphic)
        {

        }

        public virtual void LoadData(IEquipmentData equipmentData)
        {
            EquipmentData = equipmentData;
            // AdditionalDatas is enumerated by subclass overrides, so it has to be a usable
            // sequence whenever a subclass reads it.
            LoadAdditionalData(equipmentData.AdditionalDatas);
        }
        public virtual void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalDatas)
        {

        }

        public virtual GameObject GetContainer()
        {
            return gameObject;
        }
    }
}
