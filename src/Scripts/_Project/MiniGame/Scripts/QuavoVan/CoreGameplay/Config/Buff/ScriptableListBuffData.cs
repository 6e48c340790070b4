/*
 * Empty Collection subclass giving a creatable asset type for a list of ScriptableBaseBuffData
 * assets.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableListBuffData",
        menuName = "Arena/CoreGameplay/Collection/ScriptableListBuffData")]
    public class ScriptableListBuffData : Collection<ScriptableBaseBuffData>
    {
        
    }
}
