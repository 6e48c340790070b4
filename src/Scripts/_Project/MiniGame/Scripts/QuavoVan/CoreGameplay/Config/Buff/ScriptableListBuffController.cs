/*
 * Empty Collection subclass giving a creatable asset type for a shared list of ArenaBuff
 * instances.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableListBuffController",
        menuName = "Arena/CoreGameplay/Controllers/ScriptableListBuffController")]
    public class ScriptableListBuffController : Collection<ArenaBuff>
    {
        
    }
}
