/*
 * A networked timed buff that the server advances each Refresh, firing its effects at each buff
 * moment and mirroring activation, stacking, ending and source or target changes to clients
 * through observer RPCs. Effects are built from the buff data's creators in LoadBuffData, and
 * every Trigger passes the moment to all of them. A client that spawns without buff data asks the
 * server for a snapshot, and the server answers through a target RPC once data, source and target
 * exist. Active or ResetBuff must run before Refresh does any work, because ServerRefresh skips
 * buffs that are inactive or ended. The file also declares CharacterSyncData, a plain holder of
 * character network fields.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using FishNet;
using FishNet.Connection;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaBuff : NetworkBehaviour, IArenaBuff, IUpdatable
    {
        [SerializeField]
        protected ArenaEntity source;
        [SerializeField]
        protected ArenaEntity target;
        [SyncVar]
        public float currentDuration;
        /// <summary>
        /// Time accumulated toward the next tick; it is not synced and goes back to 0 whenever a
        /// tick fires.
        /// </summary>
        protected float currentTickTime;
        public event BuffAction onBuffEnd;
        public event BuffAction onBuffActive;
        public event BuffAction onBuffStack;
        public IArenaEntity Source => source;
        public IArenaEntity Target => target;
        public IArenaBuffData BuffData { get; protected set; }

        public IEnumerable<IArenaBuffEffect> BuffEffects => buffEffects;
        public int InitDuration { get; protected set; }
        /// <summary>
        /// Reading truncates the float, so 2999.7 reads as 2999.
        /// </summary>
        public int CurrentDuration { get => (int)currentDuration; protected set => currentDuration = value; }
        public int CurrentTickTime { get => (int)currentTickTime; protected set => currentTickTime = value; }
        [field: SerializeField]
        public int StackCount { get; protected set; }
        public bool IsEnd { get; protected set; }
        public bool IsActivated { get; protected set; }
        protected readonly List<IArenaBuffEffect> buffEffects = new();
        public object AdditionalTakeBuffData { get; protected set; }

        public override void OnStartClient()
        {
            base.OnStartClient();
            // Buff data is already present when LoadBuffData ran locally, as on a host, so no
            // snapshot is needed.
            if (BuffData != null)
            {
                return;
            }
            ServerRpcRequestSync(base.LocalConnection);
        }
        
        [ServerRpc(RequireOwnership = false)]
        void ServerRpcRequestSync(NetworkConnection connection)
        {
            ServerSyncData(connection);
        }

        /// <summary>
        /// async void polls once per frame until BuffData and then Source and Target are set, so
        /// the snapshot is never built from a half-initialised buff.
        /// </summary>
        protected virtual async void ServerSyncData(NetworkConnection connection)
        {
            if (BuffData == null)
            {
                await UniTask.WaitUntil(() => BuffData != null);
            }

            if (Source == null || Target == null)
            {
                await UniTask.WaitUntil(() => Source != null && Target != null);
            }
            TargetRpcSyncData(connection, CreateSyncData());
        }

        [TargetRpc]
        void TargetRpcSyncData(NetworkConnection connection, DefaultBuffSyncData data)
        {
            // The client resolves the data from its ID, and its name mirrors what LoadBuffData
            // sets on the server.
            BuffData = AContentProvider.Instance.GetBuffData(data.buffID);
            this.source = data.source;
            this.target = data.target;
            InitDuration = data.initDuration;
            StackCount = data.stackCount;
            IsEnd = data.isEnd;
            IsActivated = data.isActivated;
            name = BuffData.Name;
        }

        protected DefaultBuffSyncData CreateSyncData()
        {
            return new DefaultBuffSyncData
            {
                buffID = BuffData.ID,
                source = this.source,
                target = this.target,
                initDuration = InitDuration,
                stackCount = StackCount,
                isEnd = IsEnd,
                isActivated = IsActivated
            };
        }

        public virtual void LoadBuffData(IArenaBuffData buffData)
        {
            BuffData = buffData;
            name = buffData.Name;
            InitializeBuffEffects(buffData);
            LoadAdditionalData(buffData.AdditionalData);
        }

        /// <summary>
        /// A null creator list and null entries are skipped; each call appends to buffEffects
        /// rather than replacing it.
        /// </summary>
        void InitializeBuffEffects(IArenaBuffData buffData)
        {
            if (buffData.EffectCreator != null)
            {
                foreach (var creator in buffData.EffectCreator)
                {
                    if (creator != null)
                    {
                        buffEffects.Add(creator.CreateEffect());
                    }
                }
            }
        }

        public virtual void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalDatas)
        {
        }

        public virtual void Refresh(float delta)
        {
            ServerRefresh(delta);
        }

        [Server]
        protected virtual void ServerRefresh(float delta)
        {
            // Until Active or ResetBuff runs, or after End, no timer moves and OnRefresh is not
            // fired.
            if (IsEnd || !IsActivated)
            {
                return;
            }
            RefreshDuration(delta);
            RefreshTick(delta);
            Trigger(BuffMoment.OnRefresh);
        }

        void RefreshDuration(float delta)
        {
            // A duration of -1 marks a buff that never expires by time.
            if (InitDuration is -1)
            {
                return;
            }
            // Clamping makes the equality test reliable: with InitDuration 3000, currentDuration
            // 2990 and 20 added this frame, 3010 is cut to 3000, which equals InitDuration and
            // ends the buff.
            currentDuration = Mathf.Min(currentDuration + (delta * TimeHelper.MILLISECONDS_PER_SECOND), InitDuration);
            if (currentDuration == InitDuration)
            {
                End();
            }
        }

        void RefreshTick(float delta)
        {
            // A Tick of 0 turns periodic triggering off.
            if (BuffData.Tick is 0)
            {
                return;
            }
            // At most one tick fires per Refresh, and overshoot is discarded: with Tick 500, 490
            // plus 16 clamps to 500, OnTick fires, and the 6 extra are lost.
            currentTickTime = Mathf.Min(currentTickTime + (delta * TimeHelper.MILLISECONDS_PER_SECOND), BuffData.Tick);
            if (currentTickTime == BuffData.Tick)
            {
                CurrentTickTime = 0;
                Trigger(BuffMoment.OnTick);
            }
        }

        public virtual void FixedRefresh(float fixedDelta)
        {
        }

        public virtual void LateRefresh(float lateDelta)
        {
        }

        public virtual void AddStack(object additionalTakeBuffData = null)
        {
            // At the cap a new stack is ignored and the duration is not refreshed; unlimited buffs
            // bypass this check.
            if (StackCount == BuffData.MaxStackCount && !BuffData.UnlimitedStackCount)
            {
                return;
            }
            // Each accepted stack restarts the duration countdown.
            ResetDuration();
            AdditionalTakeBuffData = additionalTakeBuffData;
            if (BuffData.UnlimitedStackCount)
            {
                StackCount += 1;
            }
            else
            {
                StackCount = Mathf.Min(StackCount + 1, BuffData.MaxStackCount);
            }
            Trigger(BuffMoment.OnStack);
            onBuffStack?.Invoke(this);
            if (base.IsServer)
            {
                // Clients only receive the new count and the stack event; OnStack effect triggers
                // run where AddStack was called.
                ClientRpcAddStack(StackCount);
            }
        }

        [ObserversRpc]
        void ClientRpcAddStack(int stackCount)
        {
            StackCount = stackCount;
            onBuffStack?.Invoke(this);
        }

        public virtual void End()
        {
            // The end event fires before the OnEnd effects, and clients get only the flag and the
            // event.
            IsEnd = true;
            onBuffEnd?.Invoke(this);
            Trigger(BuffMoment.OnEnd);
            if (base.IsServer)
            {
                ClientRpcEnd();
            }
        }

        [ObserversRpc]
        private void ClientRpcEnd()
        {
            IsEnd = true;
            onBuffEnd?.Invoke(this);
        }

        public virtual void ResetDuration()
        {
            // This checks the data's Duration, not InitDuration, so a permanent buff keeps its
            // elapsed value.
            if (BuffData.Duration is -1)
            {
                return;
            }
            CurrentDuration = 0;
        }

        public virtual void SetSource(IArenaEntity source)
        {
            // The as cast turns any entity that is not an ArenaEntity into null, and that null is
            // what clients receive.
            this.source = source as ArenaEntity;
            if (base.IsServer)
            {
                ClientRpcSetSource(this.source);
            }
        }

        [ObserversRpc]
        void ClientRpcSetSource(ArenaEntity source)
        {
            this.source = source;
        }

        public virtual void SetTarget(IArenaEntity target)
        {
            this.target = target as ArenaEntity;
            if (base.IsServer)
            {
                ClientRpcSetTarget(this.target);
            }
        }

        [ObserversRpc]
        void ClientRpcSetTarget(ArenaEntity target)
        {
            this.target = target;
        }

        public virtual void Trigger(BuffMoment buffMoment)
        {
            DoTrigger(buffMoment);
        }

        protected virtual void DoTrigger(BuffMoment buffMoment)
        {
            if (BuffEffects == null)
            {
                return;
            }

            foreach (var effect in BuffEffects)
            {
                effect?.OnTrigger(buffMoment, this);
            }
        }

        public virtual void ResetBuff(object additionalTakeBuffData = null)
        {
            // Unlike Active, this leaves the tick timer as it is, fires Reset instead of OnAdd,
            // raises no event and sends nothing to clients.
            AdditionalTakeBuffData = additionalTakeBuffData;
            IsActivated = true;
            IsEnd = false;
            InitDuration = BuffData.Duration;
            CurrentDuration = 0;
            StackCount = 1;
            Trigger(BuffMoment.Reset);
        }

        public virtual void Active(object additionalTakeBuffData = null)
        {
            AdditionalTakeBuffData = additionalTakeBuffData;
            IsActivated = true;
            IsEnd = false;
            InitDuration = BuffData.Duration;
            CurrentDuration = 0;
            // Activation restarts the tick timer too, so the first tick comes a full Tick period
            // later.
            CurrentTickTime = 0;
            StackCount = 1;
            Trigger(BuffMoment.OnAdd);
            onBuffActive?.Invoke(this);
            if (base.IsServer)
            {
                // Clients get only the duration and flags; their elapsed time arrives through the
                // currentDuration SyncVar.
                ClientRpcActive(InitDuration);
            }
        }

        [ObserversRpc]
        void ClientRpcActive(int initDuration)
        {
            IsActivated = true;
            IsEnd = false;
            InitDuration = initDuration;
            onBuffActive?.Invoke(this);
        }

        public virtual void Remove()
        {
            // Removal despawns the whole network object on all peers; it does not call End, so
            // End's events and OnEnd effects do not run.
            base.Despawn();
        }
    }

    /// <summary>
    /// Snapshot of a character for network sync, with its spells keyed by int in the spells
    /// dictionary.
    /// </summary>
    public class CharacterSyncData : BaseArenaEntitySyncData
    {
        public string characterDataId;
        public int selectedSkinId;
        public ArenaTeam team;
        public AArenaSpell castingSpell;
        public AArenaSpell normalAttackSpell;
        public Dictionary<int, AArenaSpell> spells;
    }
} 
