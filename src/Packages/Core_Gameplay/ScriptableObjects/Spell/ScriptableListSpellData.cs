/*
 * Asset holding a list of ScriptableBaseSpellData configs through the inherited Collection base,
 * with no members of its own.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableSpellData", menuName = "Arena/CoreGameplay/Collection/ScriptableListSpellData")]
    public class ScriptableListSpellData : Collection<ScriptableBaseSpellData> { }
}
