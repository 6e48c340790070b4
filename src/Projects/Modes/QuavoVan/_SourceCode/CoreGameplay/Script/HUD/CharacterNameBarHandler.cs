/*
 * Shows a character's name above its head and tints it by team, writing into the CharacterHeadUI
 * found among this object's children.
 */
using TMPro;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class CharacterNameBarHandler : MonoBehaviour
    {
        #region Variable
        private CharacterHeadUI headUI;

        [SerializeField] private Color colorRed;
        [SerializeField] private Color colorBlue;

        /// <summary>
        /// Looked up on first use and cached; the search repeats while none is found.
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

        public void SetName(string name)
        {
            HeadUI.textUserName.text = name;
        }

        public void SetColor(bool isRedTeam)
        {
            HeadUI.textUserName.color = isRedTeam ? colorRed : colorBlue;
        }
    }
}
