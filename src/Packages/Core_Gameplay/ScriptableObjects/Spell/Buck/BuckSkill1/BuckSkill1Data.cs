/*
 * Adds a buff effect ID to the base spell settings; because the field is public, it is serialized
 * without [SerializeField].
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "BuckSkill1Data", menuName = "Arena/CoreGameplay/Config/Spell/Buck/BuckSkill1Data", order = 301)]
    public class BuckSkill1Data : ScriptableBaseSpellData
    {
        [Space]
        public string buffEffectId;
    }
}
