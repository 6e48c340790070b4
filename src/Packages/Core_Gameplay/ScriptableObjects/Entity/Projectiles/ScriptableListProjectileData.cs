/*
 * Asset holding a list of ScriptableBaseProjectileData configs through the inherited Collection
 * base, with no members of its own.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableListProjectileData", menuName = "Arena/CoreGameplay/Collection/ScriptableListProjectileData")]
    public class ScriptableListProjectileData : Collection<ScriptableBaseProjectileData> { }
}
