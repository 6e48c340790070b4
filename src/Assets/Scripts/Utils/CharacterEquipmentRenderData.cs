/*
 * Value pair of an equipment id string and an integer rarity.
 */
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public struct CharacterEquipmentRenderData
    {
        public string equipmentId;
        public int rarity;
    }
}
