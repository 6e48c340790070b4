/*
 * Empty Collection subclass giving a creatable asset type for a shared list of ArenaCharacter
 * objects.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableCharacterControllers",
        menuName = "Arena/CoreGameplay/Controllers/ScriptableListCharacterController")]
    public class ScriptableListCharacterController : Collection<ArenaCharacter>
    {
        
    }
}
