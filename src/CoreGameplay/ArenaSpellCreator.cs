/*
 * Loads a spell prefab from Resources by exact name, instantiates it at the given pose and spawns
 * it on the FishNet server before returning it.
 */
using System;
using FishNet;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaSpellCreator : ASpellCreator
    {
        private const string SPELL_CONTROLLER_LOAD_PATH = "CoreGameplay/Controllers/SpellControllers";

        private AArenaSpell FindController(string controllerName)
        {
            return Resources.Load<AArenaSpell>(SPELL_CONTROLLER_LOAD_PATH + "/" + controllerName);
        }
        
        public override IArenaSpell CreateSpell(string spellController,Vector3 position, Quaternion rotation)
        {
            // Spells have no default prefab. A null or empty name throws ArgumentException at
            // once, and so does a name with no matching AArenaSpell prefab.
            if (string.IsNullOrEmpty(spellController))
            {
                throw new ArgumentException($"[{spellController}] is null or empty");
            }

            var controller = FindController(spellController);

            if (controller == null)
            {
                throw new ArgumentException($"Cannot find controller object for [{spellController}]");
            }

            var spell = UnityEngine.Object.Instantiate<AArenaSpell>(controller, position, rotation);
            
            InstanceFinder.ServerManager.Spawn(spell.gameObject);
            
            return spell;
        }
    }
}
