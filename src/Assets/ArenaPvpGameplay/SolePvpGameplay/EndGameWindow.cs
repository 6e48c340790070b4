/*
 * Shows the match result as "win" or "lose" and the final place as "#N" (position 3 shows "#3"),
 * and logs both under a [UI] tag.
 */
using deVoid.UIFramework;
using TMPro;
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public class EndGameWindow : AWindowController<EndGameWindowProperties>
    {
        [SerializeField]
        private TMP_Text textResult;

        [SerializeField]
        private TMP_Text textPosition;

        protected override void OnPropertiesSet()
        {
            textResult.text = Properties.isWin ? "win" : "lose";
            textPosition.text = $"#{Properties.position}";
            Debug.Log($"[UI] {textResult.text}, position {Properties.position}");
        }
    }
}
