/*
 * Empty Collection subclass giving a creatable asset type for a list of
 * ScriptableBaseEquipmentData assets.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableListEquipmentData",
        menuName = "Arena/CoreGameplay/Collection/ScriptableListEquipmentData")]
    public class ScriptableListEquipmentData : Collection<ScriptableBaseEquipmentData>
    {
        
    }
}
