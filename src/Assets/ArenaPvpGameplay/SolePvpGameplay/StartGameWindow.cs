/*
 * Counts down from the start time each frame, showing whole seconds rounded up and stopping at
 * zero. For example, 2.3 seconds left shows 3, and 0 stays 0.
 */
using deVoid.UIFramework;
using TMPro;
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public class StartGameWindow : AWindowController<StartGameWindowProperties>
    {
        [SerializeField]
        private TMP_Text textCountdown;

        private float countdown;

        protected override void OnPropertiesSet()
        {
            countdown = Properties.startCountdown;
            ShowCountdown();
        }

        private void Update()
        {
            countdown = Mathf.Max(0f, countdown - Time.deltaTime);
            ShowCountdown();
        }

        private void ShowCountdown()
        {
            textCountdown.text = Mathf.CeilToInt(countdown).ToString();
        }
    }
}
