/*
 * Wires the playing-phase controls to the shared network dispatcher. Each time properties are set,
 * the movement stick, the normal-attack stick and the skill controls get callbacks; these wrap
 * each event in a UserInputData and post it as UserActionInput. Each skill control gets the hero's
 * spell at its list index and is hidden when there is none. The alive count and kill line are set
 * from outside through the two public methods.
 */
using System.Collections.Generic;
using deVoid.UIFramework;
using QuavoVan.CoreGameplay;
using TMPro;
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    // The controls of the playing phase: their events become the player's input actions.
    public class ActionPhaseWindow : AWindowController<ActionPhaseWindowProperties>
    {
        [SerializeField]
        private MovementJoystick movementStick;

        [SerializeField]
        private NormalAttackUIJoystick normalAttackStick;

        /// <summary>
        /// List order is the spell index: entry i gets GetSpellByIndex(i) and SetData(i, ...).
        /// </summary>
        [SerializeField]
        private List<BaseSpellUIVirtualController> skillControls = new List<BaseSpellUIVirtualController>();

        [SerializeField]
        private TMP_Text textPetoAlive;

        [SerializeField]
        private TMP_Text textKillLog;

        protected override void OnPropertiesSet()
        {
            var hero = Properties.controllingHero;

            // Callbacks are assigned, not added, so setting properties again replaces them instead
            // of stacking duplicates.
            movementStick.onMove = direction => PostInput(UserInputType.PressingMovement, direction);
            movementStick.onStop = () => PostInput(UserInputType.StopPressingMovement, Vector2.zero);

            normalAttackStick.SetData(0, hero.GetNormalAttackSpell());
            normalAttackStick.onDragging = (index, direction) => PostInput(UserInputType.HoldingAttack, direction);
            normalAttackStick.onEndDragging = (index, direction) => PostInput(UserInputType.ReleaseAttack, direction);

            for (int i = 0; i < skillControls.Count; i++)
            {
                var control = skillControls[i];
                var spell = hero.GetSpellByIndex(i);
                control.gameObject.SetActive(spell != null);
                if (spell == null)
                {
                    continue;
                }

                control.SetData(i, spell);
                // Button spells cast on release only when the finger lifts inside, with zero
                // direction; other spells cast when a drag ends, with its direction.
                if (control.IsButtonSpell())
                {
                    control.onPressUp = (index, isInside) =>
                    {
                        if (isInside)
                        {
                            CastSpell(index, Vector2.zero);
                        }
                    };
                }
                else
                {
                    control.onEndDragging = CastSpell;
                }
            }

            SetPetoAlive(Properties.petoAlive);
        }

        public void SetPetoAlive(int petoAlive)
        {
            textPetoAlive.text = petoAlive.ToString();
        }

        public void ShowKillLog(ShowKillLogData data)
        {
            // Replaces the text, so only the latest kill shows.
            textKillLog.text = $"{data.suspectUserName} killed {data.victimUserName}";
        }

        private void CastSpell(int index, Vector2 direction)
        {
            PostInput(UserInputType.ReleaseSpell, new CastSpellInputData(index, direction));
        }

        private static void PostInput(UserInputType inputType, object inputData)
        {
            ArenaNetworkEventManager.networkEventDispatcher.PostEvent(NetworkEventID.UserActionInput,
                new UserInputData { inputType = inputType, inputData = inputData });
        }
    }
}
