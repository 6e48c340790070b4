/*
 * Equipment instance loaded from IEquipmentData plus extra key-value data, with its own graphic
 * container, attached to an entity's graphic by AttachToActor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan
{
    public interface IEquipment
    {
        IEquipmentData EquipmentData { get; }
        Transform GraphicHolder { get; }
        GameObject GetContainer();
        void LoadData(IEquipmentData equipmentData);
        void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalDatas);
        void AttachToActor(IEntityGraphic graphic);
    }
}
