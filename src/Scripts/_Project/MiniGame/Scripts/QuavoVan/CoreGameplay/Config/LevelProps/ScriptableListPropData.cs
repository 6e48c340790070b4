/*
 * Empty Collection subclass giving a creatable asset type for a list of ScriptableBaseMapPropData
 * assets.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableListPropData",
        menuName = "Arena/CoreGameplay/Collection/ScriptableListPropData")]
    public class ScriptableListPropData : Collection<ScriptableBaseMapPropData>
    {
        
    }
}
