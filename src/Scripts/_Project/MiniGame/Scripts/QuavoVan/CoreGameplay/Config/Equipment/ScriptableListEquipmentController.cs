/*
 * Empty Collection subclass giving a creatable asset type for a shared list of ArenaEquipment
 * objects.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableListEquipmentController",
        menuName = "Arena/CoreGameplay/Controllers/ScriptableListEquipmentController")]
    public class ScriptableListEquipmentController : Collection<ArenaEquipment>
    {
        
    }
}
