/*
 * Inspector-authored buff definition read through IArenaBuffData. It holds display text, type,
 * stacking rule, duration, tick, stack limits, a controller name, extra key-value data and the
 * effect creators, each exposed by a read-only property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableBaseBuffData",
        menuName = "Arena/CoreGameplay/Config/Buff/ScriptableBaseBuffData")]
    public class ScriptableBaseBuffData : ScriptableObject, IArenaBuffData
    {
        [SerializeField] private string buffName;
        [SerializeField] private string iconPath;
        [SerializeField] private string description;
        [SerializeField] private BuffType type;
        [Space]
        [SerializeField] private BuffStackLogic stackType;
        [Space]
        [SerializeField] private int duration;
        [SerializeField] private int tick;
        /// <summary>
        /// Defaults to 1. unlimitedStackCount is a separate flag, and this class does not reconcile
        /// it with the limit.
        /// </summary>
        [SerializeField] private int maxStackCount = 1;
        [SerializeField] private bool unlimitedStackCount;
        [Space]
        [SerializeField] private string buffControllerName;
        [Space] 
        [SerializeField] private KeyValuePairData[] additionalData;
        [Space]
        [SerializeField] private ABuffEffectCreator[] effectCreator;

        /// <summary>
        /// ID is the asset's object name, so renaming the asset changes the id.
        /// </summary>
        public string ID => name;
        public string Name => buffName;
        public string IconPath => iconPath;
        public string Description => description;
        public BuffType Type => type;
        public int Duration => duration;
        public int Tick => tick;
        public int MaxStackCount => maxStackCount;
        public bool UnlimitedStackCount => unlimitedStackCount;
        public string BuffControllerName => buffControllerName;
        /// <summary>
        /// The ABuffEffectCreator array is returned as IArenaBuffEffectCreator items, which
        /// compiles only because that base class implements the interface.
        /// </summary>
        public IEnumerable<IArenaBuffEffectCreator> EffectCreator => effectCreator;
        public IEnumerable<KeyValuePairData> AdditionalData => additionalData;
        public BuffStackLogic StackType => stackType;
    }
}
