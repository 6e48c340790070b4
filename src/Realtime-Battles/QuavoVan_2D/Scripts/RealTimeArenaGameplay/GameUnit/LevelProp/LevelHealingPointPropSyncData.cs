/*
 * Sync snapshot for a healing point prop that adds whether healing is ready.
 */
using DG.Tweening;
using FishNet.Connection;
using FishNet.Object;
using FishNet.Object.Synchronizing;

namespace QuavoVan.CoreGameplay
{
    public class LevelHealingPointPropSyncData : BaseDynamicPropSyncData
    {
        public bool isHealingReady;
    }
}
