/*
 * Empty Collection subclass giving a creatable asset type for a list of
 * ScriptableBaseCharacterData assets.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableCharacterDatas",
        menuName = "Arena/CoreGameplay/Collection/ScriptableListCharacterData")]
    public class ScriptableListCharacterData : Collection<ScriptableBaseCharacterData>
    {
        
    }
}
