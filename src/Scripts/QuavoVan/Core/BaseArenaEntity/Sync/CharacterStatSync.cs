/*
 * Keeps a CharacterStat in sync from server to clients as a custom FishNet sync type. On the
 * server, the Set methods update the server copy, queue a ChangeData entry and mark the object
 * dirty. WriteDelta then sends each queued field as an operation byte plus a fixed-point int, and
 * Read on the receiving side applies each one and raises OnChange. Two copies are kept, _value for
 * the server side and _clientValue for the client side, and asServer chooses between them.
 * ResetState restores the snapshot taken at registration.
 */
using System.Collections.Generic;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using FishNet.Object.Synchronizing.Internal;
using FishNet.Serializing;

namespace QuavoVan.CoreGameplay
{
    public class CharacterStatSync : SyncBase, ICustomSync
    {
        /// <summary>
        /// Raised with the operation, the updated stat and which side it applies to, both when the
        /// server queues a change and when Read applies one.
        /// </summary>
        public delegate void CustomChanged(CustomOperation op,CharacterStat newItem,bool asServer);

        /// <summary>
        /// The byte value of each member goes on the wire, so reordering members changes the
        /// format. Full carries the whole stat; the others carry one field.
        /// </summary>
        public enum CustomOperation : byte
        {
            Full,
            BaseValue,
            FlatBonus,
            PercentBonus,
            Minimum,
            Maximum,
            CalculatingType,
        }

        /// <summary>
        /// Snapshot taken in Registered and restored into both copies by ResetState.
        /// </summary>
        private CharacterStat _initialValue = new CharacterStat();
        private CharacterStat _value = new CharacterStat();

        /// <summary>
        /// Client-side view returned by GetValue(false). When there is no NetworkManager, the
        /// setters also assign the new value here so both views match.
        /// </summary>
        private CharacterStat _clientValue = new CharacterStat();

        private readonly List<ChangeData> _changed = new List<ChangeData>();
        /// <summary>
        /// Set by the first queued change and cleared by ResetState. WriteFull writes nothing while
        /// it is false.
        /// </summary>
        private bool _valuesChanged;

        public event CustomChanged OnChange;

        protected override void Registered()
        {
            base.Registered();
            // Builds a new stat from every field of the configured value, so later setter calls on
            // _value do not alter the reset target.
            _initialValue = new CharacterStat(_value.BaseValue, _value.Minimum, _value.Maximum, _value.CalculatingType) { FlatBonus = _value.FlatBonus, PercentBonus = _value.PercentBonus };
        }

        void AddOperation(CustomOperation operation, CharacterStat next, bool asServer)
        {
            // Changes are ignored before registration. When a NetworkManager exists, only the
            // server or host may queue changes; with none, the check is skipped so offline use
            // still records them.
            if (!IsRegistered)
                return;
            if (NetworkManager != null)
                if (!IsServerOrHost())
                {
                    NetworkManager.LogWarning("Cannot complete operation as server when server is not active.");
                    return;
                }

            _valuesChanged = true;
            _changed.Add(new ChangeData(operation, next));
            OnChange?.Invoke(operation, next, asServer);
            Dirty();
        }

        /// <summary>
        /// Each change is written as one operation byte, then one Int32. Float fields are scaled by
        /// 1000 and truncated: 2.5 becomes 2500, and 0.0015 becomes 1, so only three decimals
        /// survive. A positive infinite maximum is sent as int.MaxValue and a negative infinite
        /// minimum as int.MinValue. Operations without a case, such as Full, write 0.
        /// </summary>
        public override void WriteDelta(PooledWriter writer, bool resetSyncTick = true)
        {
            base.WriteDelta(writer, resetSyncTick);
            writer.WriteInt32(_changed.Count);
            for (var i = 0; i < _changed.Count; i++)
            {
                var change = _changed[i];
                writer.WriteByte((byte)change.Operation);
                var encodedValue = 0;
                switch (change.Operation)
                {
                    case CustomOperation.BaseValue:
                        encodedValue = (int)(change.Data.BaseValue * 1000);
                        break;
                    case CustomOperation.FlatBonus:
                        encodedValue = (int)(change.Data.FlatBonus * 1000);
                        break;
                    case CustomOperation.PercentBonus:
                        encodedValue = (int)(change.Data.PercentBonus * 1000);
                        break;
                    case CustomOperation.Maximum:
                        encodedValue = float.IsPositiveInfinity(change.Data.Maximum)
                            ? int.MaxValue
                            : (int)(change.Data.Maximum * 1000);
                        break;
                    case CustomOperation.Minimum:
                        encodedValue = float.IsNegativeInfinity(change.Data.Minimum)
                            ? int.MinValue
                            : (int)(change.Data.Minimum * 1000);
                        break;
                    case CustomOperation.CalculatingType:
                        // The enum is narrowed to a byte and widened to Int32; Read reverses this
                        // by casting the Int32 through byte.
                        encodedValue = (byte)change.Data.CalculatingType;
                        break;
                }
                writer.WriteInt32(encodedValue);
            }

            // The queue is cleared after writing, so each change is sent once.
            _changed.Clear();
        }

        /// <summary>
        /// Writes a single Full operation holding the whole server value, using the same
        /// count-then-operation layout as WriteDelta so Read parses both the same way.
        /// </summary>
        public override void WriteFull(PooledWriter writer)
        {
            if (!_valuesChanged)
                return;
            WriteHeader(writer, false);
            writer.WriteInt32(1);
            writer.WriteByte((byte)CustomOperation.Full);
            writer.Write(_value);
        }

        /// <summary>
        /// Applies count operations in order to the copy chosen by asServer. Each starts from that
        /// copy's current value, replaces one field (or all of them for Full), stores the result
        /// with SetValue and raises OnChange. Fixed-point values are divided by 1000f, so 2500
        /// gives 2.5, and the sentinel ints become infinities again.
        /// </summary>
        public override void Read(PooledReader reader, bool asServer)
        {
            base.Read(reader, asServer);
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var operation = (CustomOperation)reader.ReadByte();
                var next = GetValue(asServer);
                switch (operation)
                {
                    case CustomOperation.BaseValue:
                        next.BaseValue = reader.ReadInt32() / 1000f;
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                    case CustomOperation.FlatBonus:
                        next.FlatBonus = reader.ReadInt32() / 1000f;
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                    case CustomOperation.PercentBonus:
                        next.PercentBonus = reader.ReadInt32() / 1000f;
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                    case CustomOperation.Maximum:
                        var maximum = reader.ReadInt32();
                        next.Maximum = maximum == int.MaxValue ? float.PositiveInfinity : maximum / 1000f;
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                    case CustomOperation.Minimum:
                        var minimum = reader.ReadInt32();
                        next.Minimum = minimum == int.MinValue ? float.NegativeInfinity : minimum / 1000f;
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                    case CustomOperation.CalculatingType:
                        next.CalculatingType = (StatCalculatingType)(byte)reader.ReadInt32();
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                    case CustomOperation.Full:
                        next = reader.Read<CharacterStat>();
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns both copies to the registration snapshot and drops queued changes, so WriteFull
        /// stays silent until the next change.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();
            _changed.Clear();
            SetValue(true, _initialValue);
            SetValue(false, _initialValue);
            _valuesChanged = false;
        }

        /// <summary>
        /// All six setters share one pattern. They read the current copy for this side and return
        /// early when force is false and the field already equals the new value. Otherwise they
        /// store the new value locally, and a client stops there. A server also mirrors the value
        /// to _clientValue when offline and queues the operation.
        /// </summary>
        public void SetCalculatorType(StatCalculatingType statCalculatorType, bool force = true)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            if (!force && statCalculatorType == next.CalculatingType)
                return;
            var nextValue = next;
            nextValue.CalculatingType = statCalculatorType;
            SetValue(asServer, nextValue);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = nextValue;
            AddOperation(CustomOperation.CalculatingType, nextValue, asServer);
        }

        public void SetBaseValue(float baseValue, bool force = true)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            if (!force && baseValue == next.BaseValue)
                return;
            var nextValue = next;
            nextValue.BaseValue = baseValue;
            SetValue(asServer, nextValue);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = nextValue;
            AddOperation(CustomOperation.BaseValue, nextValue, asServer);
        }

        public void SetPercentBonus(float percentBonus, bool force = true)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            if (!force && percentBonus == next.PercentBonus)
                return;
            var nextValue = next;
            nextValue.PercentBonus = percentBonus;
            SetValue(asServer, nextValue);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = nextValue;
            AddOperation(CustomOperation.PercentBonus, nextValue, asServer);
        }

        public void SetFlatBonus(float flatBonus, bool force = true)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            if (!force && flatBonus == next.FlatBonus)
                return;

            var nextValue = next;
            nextValue.FlatBonus = flatBonus;
            SetValue(asServer, nextValue);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = nextValue;
            AddOperation(CustomOperation.FlatBonus, nextValue, asServer);
        }

        /// <summary>
        /// A positive infinite maximum is accepted and is sent as the int.MaxValue sentinel.
        /// </summary>
        public void SetMaximum(float maximum, bool force = true)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            if (!force && maximum == next.Maximum)
                return;

            var nextValue = next;
            nextValue.Maximum = maximum;
            SetValue(asServer, nextValue);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = nextValue;
            AddOperation(CustomOperation.Maximum, nextValue, asServer);
        }

        /// <summary>
        /// A negative infinite minimum is accepted and is sent as the int.MinValue sentinel.
        /// </summary>
        public void SetMinimum(float minimum, bool force = true)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            if (!force && minimum == next.Minimum)
                return;
            var nextValue = next;
            nextValue.Minimum = minimum;
            SetValue(asServer, nextValue);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = nextValue;
            AddOperation(CustomOperation.Minimum, nextValue, asServer);
        }

        /// <summary>
        /// Adds each part of the modifier using force false, so parts that leave a field unchanged
        /// queue nothing. Example: base 10, flat 0 and percent 0.1 with a modifier of 5, 0 and 0.05
        /// queue BaseValue 15 and PercentBonus 0.15, but no FlatBonus change.
        /// </summary>
        public void AddStatModifier(CharacterStatModifier statModifier)
        {
            var next = GetValue(IsServerOrHost());
            SetBaseValue(next.BaseValue + statModifier.baseValue, false);
            SetFlatBonus(next.FlatBonus + statModifier.flatBonus, false);
            SetPercentBonus(next.PercentBonus + statModifier.percentBonus, false);
        }
        /// <summary>
        /// Subtracts the same parts that AddStatModifier adds, so the fields return to their
        /// earlier values up to float rounding.
        /// </summary>
        public void RemoveStatModifier(CharacterStatModifier statModifier)
        {
            var next = GetValue(IsServerOrHost());
            SetBaseValue(next.BaseValue - statModifier.baseValue, false);
            SetFlatBonus(next.FlatBonus - statModifier.flatBonus, false);
            SetPercentBonus(next.PercentBonus - statModifier.percentBonus, false);
        }
        
        public CharacterStat GetValue(bool asServer)
        {
            return asServer ? _value : _clientValue;
        }

        /// <summary>
        /// Writes the six fields of data one by one into the chosen copy. Read and every setter
        /// store their results through here.
        /// </summary>
        public void SetValue(bool asServer, CharacterStat data)
        {
            if (asServer)
            {
                _value.Maximum = data.Maximum;
                _value.Minimum = data.Minimum;
                _value.BaseValue = data.BaseValue;
                _value.FlatBonus = data.FlatBonus;
                _value.PercentBonus = data.PercentBonus;
                _value.CalculatingType = data.CalculatingType;
                return;
            }

            _clientValue.Maximum = data.Maximum;
            _clientValue.Minimum = data.Minimum;
            _clientValue.BaseValue = data.BaseValue;
            _clientValue.FlatBonus = data.FlatBonus;
            _clientValue.PercentBonus = data.PercentBonus;
            _clientValue.CalculatingType = data.CalculatingType;
        }

        public object GetSerializedType()
        {
            return typeof(CharacterStat);
        }

        /// <summary>
        /// True on a dedicated server or on a host, which runs both server and client.
        /// </summary>
        bool IsServerOrHost()
        {
            return NetworkBehaviour.IsServer || NetworkBehaviour.IsHost;
        }

        /// <summary>
        /// One queued change: the operation and the stat it was made with. WriteDelta reads only
        /// the field that matches the operation.
        /// </summary>
        struct ChangeData
        {
            internal CustomOperation Operation;
            internal CharacterStat Data;

            public ChangeData(CustomOperation operation, CharacterStat data)
            {
                Operation = operation;
                Data = data;
            }
        }
    }
}
