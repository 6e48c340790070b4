/*
 * Shows how many power-ups a character has collected as a count above its head, hidden while the
 * count is zero.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [RequireComponent(typeof(PowerUpCollector))]
    public class PowerUpCollectorUIHandler : MonoBehaviour
    {
        #region Variable
        private CharacterHeadUI headUI;
        #endregion
        #region Controller
        private PowerUpCollector powerUpCollector;
        #endregion
        #region Properties
        /// <summary>
        /// Found among children on first use and cached; searched again while none is found.
        /// </summary>
        private CharacterHeadUI HeadUI
        {
            get
            {
                if (headUI == null)
                {
                    headUI = GetComponentInChildren<CharacterHeadUI>();
                }

                return headUI;
            }
        }
        #endregion
        #region Unity Methods
        private void Awake()
        {
            // Hidden from the start so nothing shows before the first count change.
            HeadUI.textPowerUpCollected.gameObject.SetActive(false);
            powerUpCollector = GetComponent<PowerUpCollector>();
            powerUpCollector.onPowerUpCountChanged += OnPowerUpCountChanged;
        }
        private void OnDestroy()
        {
            powerUpCollector.onPowerUpCountChanged -= OnPowerUpCountChanged;
        }
        #endregion

        #region InGame Methods
        private void OnPowerUpCountChanged(int count)
        {
            // A count of 0 hides the text; any other value, such as 3, shows "3".
            HeadUI.textPowerUpCollected.gameObject.SetActive(count != 0);
            HeadUI.textPowerUpCollected.text = count.ToString();
        }
        #endregion
    }
}
