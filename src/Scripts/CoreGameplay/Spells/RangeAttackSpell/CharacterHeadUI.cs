/*
 * Holds references to a character's floating name, HP, bullet and reload widgets. It places itself
 * at a world point plus a serialized offset and resets its rotation every LateUpdate, so it stays
 * unrotated when its parent turns.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace QuavoVan.CoreGameplay
{
    public class CharacterHeadUI : MonoBehaviour
    {
        public TMP_Text textUserName;
        public VirtualHpFillerBar virtualHpBar;
        public FillerBar hpBar;
        public TMP_Text textHp;
        public GameObject bulletBarHolder;
        public FillerBar bulletBar;
        public FillerBar reloadBar;
        public TMP_Text textPowerUpCollected;
        [SerializeField] private Vector3 offset;

        public void SetPosition(Vector3 position)
        {
            this.transform.position = position + offset;
        }

        private void LateUpdate()
        {
            this.transform.rotation = Quaternion.identity;
        }

        public void Active(bool value)
        {
            gameObject.SetActive(value);
        }
    }
}
