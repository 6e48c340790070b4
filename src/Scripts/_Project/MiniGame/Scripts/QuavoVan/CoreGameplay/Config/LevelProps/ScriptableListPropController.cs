/*
 * Empty Collection subclass giving a creatable asset type for a shared list of BaseDynamicProp
 * objects.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableListPropController",
        menuName = "Arena/CoreGameplay/Controllers/ScriptableListPropController")]
    public class ScriptableListPropController : Collection<BaseDynamicProp>
    {
        
    }
}
