/*
 * Asset holding a list of ArenaProjectile objects through the ScriptableObjectArchitecture
 * Collection base, with no members of its own.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableListProjectileController", menuName = "Arena/CoreGameplay/Controllers/ScriptableListProjectileController")]
    public class ScriptableListProjectileController : Collection<ArenaProjectile> { }
}
