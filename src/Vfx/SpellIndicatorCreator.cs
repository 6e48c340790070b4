/*
 * Loads a spell indicator prefab from Resources by exact name and returns a local instance of it.
 * A null, empty or unmatched name throws ArgumentException.
 */
using System;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class SpellIndicatorCreator : ASpellIndicatorCreator
    {
        private const string SPELL_INDICATOR_LOAD_PATH = "CoreGameplay/Controllers/SpellIndicators";

        private SpellIndicator FindController(string controllerName)
        {
            return Resources.Load<SpellIndicator>(SPELL_INDICATOR_LOAD_PATH + "/" + controllerName);
        }

        public override ISpellIndicator CreateSpellIndicator(string indicatorController)
        {
            if (string.IsNullOrEmpty(indicatorController))
            {
                throw new ArgumentException($"[{indicatorController}] is null or empty");
            }

            var controller = FindController(indicatorController);

            if (controller == null)
            {
                throw new ArgumentException($"Cannot find controller object for [{indicatorController}]");
            }

            // The indicator is always created at the world origin with identity rotation and is
            // never network-spawned, so the caller must place it.
            return UnityEngine.Object.Instantiate(controller, Vector3.zero, Quaternion.identity);
        }
    }
}
