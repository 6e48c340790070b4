/*
 * Map prop config that adds healing settings to the base prop fields: a healing percent defaulting
 * to 10, a cooldown defaulting to 30 and a trigger VFX id.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "HealingPointPropData",
        menuName = "Arena/CoreGameplay/Config/LevelProps/HealingPointPropData")]
    public class HealingPointPropData : ScriptableBaseMapPropData
    {
        [Space]
        [SerializeField] private float hpHealingPercent = 10;
        [SerializeField] private float cooldownTime = 30;
        [SerializeField] private string healingTriggerVfxId = "healing_point_trigger_vfx";
        
        public float HpHealingPercent => hpHealingPercent;
        public float CooldownTime => cooldownTime;
        public string HealingTriggerVfxId => healingTriggerVfxId;
    }
}
