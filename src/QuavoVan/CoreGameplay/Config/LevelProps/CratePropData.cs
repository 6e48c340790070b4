/*
 * Config asset that adds an integer hit-point maximum and a destruction VFX id, defaulting to
 * crate_explode_vfx, to the base map prop fields.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "CreatePropData",
        menuName = "Arena/CoreGameplay/Config/LevelProps/CreatePropData")]
    public class CratePropData : ScriptableBaseMapPropData
    {
        [Space]
        [SerializeField] private int maxHP;
        [SerializeField] private string destroyVfxId = "crate_explode_vfx";
        
        public int MaxHP => maxHP;
        public string DestroyVfxId => destroyVfxId;
    }
}
