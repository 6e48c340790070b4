/*
 * Asset holding a list of AArenaSpell objects through the inherited Collection base, with no
 * members of its own.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableSpellControllers", menuName = "Arena/CoreGameplay/Controllers/ScriptableListSpellController")]
    public class ScriptableListSpellController : Collection<AArenaSpell> { }
}
