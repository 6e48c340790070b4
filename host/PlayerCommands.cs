/*
 * Drives the game from text commands the way a player's hands would. move, stop, attack and cast
 * become pointer-down, drag and pointer-up calls made straight on the action-phase window's sticks
 * and skill controls, and those controls' own callbacks then post the input. Each pointer is
 * placed on the control's edge in the requested direction. wait only hands its seconds back to the
 * caller. screen builds a text picture of the visible window's texts, the on-screen entities with
 * their bars, and the world event texts.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using deVoid.UIFramework;
using QuavoVan;
using QuavoVan.CoreGameplay;
using QuavoVan.SolePvpGameplay;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Arena.Host
{
    // The player's fingers and eyes: each command becomes pointer events on the action-phase window's controls,
    // and `screen` reads what the screen shows.
    public static class PlayerCommands
    {
        // Runs one command line; returns what to print, and the seconds of play to let pass for `wait`.
        public static string Run(string line, out float waitSeconds)
        {
            waitSeconds = 0f;
            // Empty entries are dropped, so runs of spaces between words do no harm.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return null;
            }

            switch (words[0])
            {
                // A failed when guard falls through to default, so "move", "move 0 0" and "move 1"
                // all print the unknown-command help.
                case "move" when TryDirection(words, 1, out var direction) && direction != Vector2.zero:
                    return OnControl(window => Hold(window.GetComponentInChildren<MovementJoystick>(), direction));
                case "stop" when words.Length == 1:
                    // Pointer-up on the movement stick fires its onStop, which ActionPhaseWindow
                    // turns into the stop-moving input.
                    return OnControl(window => LetGo(window.GetComponentInChildren<MovementJoystick>(), Vector2.zero));
                case "attack" when TryDirection(words, 1, out var direction):
                    return OnControl(window => Tap(window.GetComponentInChildren<NormalAttackUIJoystick>(), direction));
                // The direction may be left off, as in "cast 1", which taps the skill without
                // dragging it.
                case "cast" when words.Length > 1 && int.TryParse(words[1], out var slot) && TryDirection(words, 2, out var direction):
                    return OnControl(window => CastSkill(window, slot, direction));
                // The parse writes straight into waitSeconds, so "wait 1.5" hands back 1.5 and
                // prints nothing.
                case "wait" when words.Length == 2 && TryNumber(words[1], out waitSeconds) && waitSeconds >= 0f:
                    return null;
                case "screen" when words.Length == 1:
                    return Screen();
                case "quit" when words.Length == 1:
                    Application.Quit(0);
                    return null;
                default:
                    return $"unknown command: {line} (move X Y, stop, attack [X Y], cast N [X Y], wait S, screen, quit)";
            }
        }

        private static string OnControl(Func<ActionPhaseWindow, string> useControl)
        {
            // FindObjectsOfType skips inactive objects, so this is null until an action-phase
            // window is active.
            var window = UnityEngine.Object.FindObjectsOfType<ActionPhaseWindow>().FirstOrDefault();
            return window == null ? "the controls are not on screen yet" : useControl(window);
        }

        private static string CastSkill(ActionPhaseWindow window, int slot, Vector2 direction)
        {
            // Transform.Find with a plain name searches only the window's direct children.
            // ActionPhaseWindow deactivates controls whose slot has no spell, so an inactive
            // control means there is no skill there.
            var control = window.transform.Find($"SkillControl{slot}");
            if (control == null || !control.gameObject.activeSelf)
            {
                return $"the hero has no skill {slot}";
            }

            return Tap(control.GetComponent<SpellUIJoystick>(), direction);
        }

        // Touch the control at its centre, drag it towards the direction (if any) and let go.
        private static string Tap(Component control, Vector2 direction)
        {
            ((IPointerDownHandler)control).OnPointerDown(Pointer(control, Vector2.zero));
            if (direction != Vector2.zero)
            {
                ((IDragHandler)control).OnDrag(Pointer(control, direction));
            }

            return LetGo(control, direction);
        }

        // Put a finger on the control towards the direction and keep it there.
        private static string Hold(Component control, Vector2 direction)
        {
            ((IPointerDownHandler)control).OnPointerDown(Pointer(control, direction));
            ((IDragHandler)control).OnDrag(Pointer(control, direction));
            // There is no pointer-up, so the control stays held until stop. On the movement stick
            // both calls report the same direction.
            return null;
        }

        private static string LetGo(Component control, Vector2 direction)
        {
            ((IPointerUpHandler)control).OnPointerUp(Pointer(control, direction));
            return null;
        }

        // A pointer on the control, at its edge in the given direction.
        private static PointerEventData Pointer(Component control, Vector2 direction)
        {
            var rect = control.GetComponent<RectTransform>();
            Vector2 center = RectTransformUtility.WorldToScreenPoint(null, rect.position);
            // The half size is multiplied per axis, so the point lies on the ellipse inside the
            // rect. For example, (3,4) normalizes to (0.6,0.8), and with a 200 by 100 rect the
            // offset is (60,40). A zero direction normalizes to zero and yields the centre.
            return new PointerEventData(null) { position = center + direction.normalized * (rect.sizeDelta / 2f) };
        }

        private static bool TryDirection(string[] words, int index, out Vector2 direction)
        {
            direction = Vector2.zero;
            if (words.Length == index)
            {
                return true;
            }

            // Otherwise exactly two numbers must follow, so "attack 1" and "attack 1 2 3" are
            // rejected.
            if (words.Length != index + 2 || !TryNumber(words[index], out var x) || !TryNumber(words[index + 1], out var y))
            {
                return false;
            }

            direction = new Vector2(x, y);
            return true;
        }

        private static bool TryNumber(string word, out float value)
        {
            // Invariant culture keeps "0.5" valid under any machine locale; the Float style also
            // accepts signs and exponents such as "1e-1".
            return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public static string Screen()
        {
            var screen = new StringBuilder();
            var frame = UnityEngine.Object.FindObjectsOfType<UIFrame>().FirstOrDefault();
            var window = frame != null ? frame.CurrentWindow : null;
            screen.AppendLine($"window: {(window != null && window.IsVisible ? window.ScreenId : "none")}");
            if (window != null && window.IsVisible)
            {
                // Lists only active, non-empty texts, each under its object's name.
                foreach (var text in ((Component)window).GetComponentsInChildren<TMP_Text>().Where(t => t.gameObject.activeInHierarchy && t.text != ""))
                {
                    screen.AppendLine($"  {text.name}: {text.text}");
                }
            }

            foreach (var entity in UnityEngine.Object.FindObjectsOfType<ArenaEntity>())
            {
                if (entity.Model == null || !entity.Model.activeSelf || !(entity is ArenaCharacter || entity is BaseDynamicProp || entity is PowerUpEntity))
                {
                    continue;
                }

                var position = entity.transform.position;
                var name = entity is PowerUpEntity powerUp ? powerUp.PowerUpData.Name : entity.Name;
                // x and z give the ground-plane spot to one decimal; height is left out.
                screen.Append($"{name} at ({position.x:0.0}, {position.z:0.0})");
                var headUI = entity.GetComponentInChildren<CharacterHeadUI>();
                if (headUI != null && headUI.gameObject.activeInHierarchy)
                {
                    screen.Append($" hp {Fill(headUI.hpBar)} virtual {Fill(headUI.virtualHpBar)} [{headUI.textHp.text}]");
                    if (headUI.bulletBarHolder.activeInHierarchy)
                    {
                        screen.Append($" bullets {Fill(headUI.bulletBar)} reload {Fill(headUI.reloadBar)}");
                    }

                    if (headUI.textPowerUpCollected.gameObject.activeInHierarchy && headUI.textPowerUpCollected.text != "")
                    {
                        screen.Append($" power-ups {headUI.textPowerUpCollected.text}");
                    }
                }

                // Entities carrying a CrateHpBarHandler also print the fill of the first
                // HpFillerBar under them.
                var crateBar = entity.GetComponentInChildren<CrateHpBarHandler>();
                if (crateBar != null)
                {
                    screen.Append($" hp {Fill(entity.GetComponentInChildren<HpFillerBar>())}");
                }

                screen.AppendLine();
            }

            foreach (var text in UnityEngine.Object.FindObjectsOfType<WorldEventText>())
            {
                var label = text.GetComponentInChildren<TMP_Text>();
                screen.AppendLine($"number: {label.text} at ({text.transform.position.x:0.0}, {text.transform.position.z:0.0})");
            }

            return screen.ToString().TrimEnd();
        }

        private static string Fill(FillerBar bar)
        {
            // Reads FillerBar's private instance Image field named filler by reflection; if that
            // field is missing, GetField returns null and the call throws.
            var filler = (UnityEngine.UI.Image)typeof(FillerBar).GetField("filler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
            // fillAmount runs from 0 to 1 and prints as a rounded percent, so 0.456 gives "46%".
            return $"{filler.fillAmount * 100f:0}%";
        }
    }
}
