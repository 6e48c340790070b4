/*
 * Keeps a CharacterStatus in sync from server to clients as a custom FishNet sync type.
 * Server-side setters update the server copy, queue a change and mark the object dirty, and Read
 * applies incoming operations to the copy chosen by asServer. Only two delta kinds exist: the base
 * value with its logic, and the whole modifier list. Because CharacterStatus is a class, GetValue
 * returns the stored object itself, so setters change it in place before SetValue copies it back.
 */
using System.Collections.Generic;
using System.Linq;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using FishNet.Object.Synchronizing.Internal;
using FishNet.Serializing;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class CharacterStatusSync : SyncBase, ICustomSync
    {
        public delegate void CustomChanged(CustomOperation op, CharacterStatus newItem, bool asServer);

        /// <summary>
        /// Queued entries reference the live status object, so WriteDelta writes each one's
        /// contents as they are at write time.
        /// </summary>
        private readonly List<ChangeData> _changed = new();
        private CharacterStatus _clientValue = new();

        private CharacterStatus _initialValue = new();
        private CharacterStatus _value = new();
        private bool _valuesChanged;

        public event CustomChanged OnChange;

        protected override void Registered()
        {
            base.Registered();
            // Builds a separate status and copies the modifier list into a new list, so later
            // changes to _value leave the reset target untouched.
            _initialValue = new CharacterStatus(_value.BaseValue, _value.Logic);
            _initialValue.SetModifiers(_value.Modifiers);
        }

        private void AddOperation(CustomOperation operation, CharacterStatus next, bool asServer)
        {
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
        /// Each change is written as an operation byte. BaseValue adds a boolean and the logic as a
        /// byte. Modifiers adds an Int32 count and one boolean per modifier, so [true, false]
        /// writes 2, true, false.
        /// </summary>
        public override void WriteDelta(PooledWriter writer, bool resetSyncTick = true)
        {
            base.WriteDelta(writer, resetSyncTick);
            writer.WriteInt32(_changed.Count);
            for (var i = 0; i < _changed.Count; i++)
            {
                var change = _changed[i];
                writer.WriteByte((byte)change.Operation);
                switch (change.Operation)
                {
                    case CustomOperation.BaseValue:
                        writer.WriteBoolean(change.Data.BaseValue);
                        writer.WriteByte((byte)change.Data.Logic);
                        break;
                    case CustomOperation.Modifiers:
                        writer.WriteInt32(change.Data.Modifiers.Count());
                        foreach (var modifier in change.Data.Modifiers)
                            writer.WriteBoolean(modifier);
                        break;
                }
            }

            _changed.Clear();
        }

        /// <summary>
        /// Sends the whole server status as one Full operation, and nothing until a change has been
        /// queued since the last reset.
        /// </summary>
        public override void WriteFull(PooledWriter writer)
        {
            if (!_valuesChanged)
                return;
            WriteHeader(writer, false);
            writer.WriteInt32(1);
            writer.WriteByte((byte)CustomOperation.Full);
            if (_value == null)
                Debug.LogError("wtf write null");
            CustomStatusSerializer.WriteCharacterStatus(writer, _value);
        }

        /// <summary>
        /// Applies each operation to the copy chosen by asServer and raises OnChange after storing
        /// it. For Modifiers, booleans are read only while unread data remains, so a payload
        /// shorter than its count yields a shorter list.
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
                        next.SetBaseValue(reader.ReadBoolean(), (CharacterStatusLogic)reader.ReadByte());
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                    case CustomOperation.Modifiers:
                        var modifiersSize = reader.ReadInt32();
                        var list = new List<bool>();
                        for (var z = 0; z < modifiersSize; z++)
                            if (reader.Position < reader.Length)
                                list.Add(reader.ReadBoolean());
                        next.SetModifiers(list);
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                    case CustomOperation.Full:
                        next = CustomStatusSerializer.ReadCharacterStatus(reader);
                        SetValue(asServer, next);
                        OnChange?.Invoke(operation, next, asServer);
                        break;
                }
            }
        }

        /// <summary>
        /// Both copies receive the snapshot's values through SetValue rather than the snapshot
        /// object itself, and queued changes are dropped.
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
        /// With force false, only the boolean is compared, so a call that changes only the logic is
        /// skipped. A client updates its local copy only; the server also queues a BaseValue
        /// change.
        /// </summary>
        public void SetBaseValue(bool baseValue, CharacterStatusLogic operation, bool force = true)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            if (!force && baseValue == next.BaseValue)
                return;
            var nextValue = next;
            nextValue.SetBaseValue(baseValue, operation);
            SetValue(asServer, nextValue);

            if (!asServer)
                return;
            // Offline, the client field is pointed at the server's object, so from then on both
            // views share one status.
            if (NetworkManager == null)
                _clientValue = nextValue;
            AddOperation(CustomOperation.BaseValue, nextValue, asServer);
        }

        /// <summary>
        /// The modifier setters have no force check. On the server, they always queue a Modifiers
        /// operation that sends the entire list.
        /// </summary>
        public void SetModifiers(IEnumerable<bool> modifiers)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            next.SetModifiers(modifiers);
            SetValue(asServer, next);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = next;
            AddOperation(CustomOperation.Modifiers, next, asServer);
        }

        public void AddModifier(bool value)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            next.AddModifier(value);
            SetValue(asServer, next);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = next;
            AddOperation(CustomOperation.Modifiers, next, asServer);
        }

        public void RemoveModifier(bool value)
        {
            var asServer = IsServerOrHost();
            var next = GetValue(asServer);
            next.RemoveModifier(value);
            SetValue(asServer, next);

            if (!asServer)
                return;
            if (NetworkManager == null)
                _clientValue = next;
            AddOperation(CustomOperation.Modifiers, next, asServer);
        }

        private bool IsServerOrHost()
        {
            return NetworkBehaviour.IsServer || NetworkBehaviour.IsHost;
        }

        /// <summary>
        /// Copies base value, logic and modifiers into the chosen copy. When next is that same
        /// copy, SetModifiers still builds a fresh list from it, so the contents stay the same.
        /// </summary>
        public void SetValue(bool asServer, CharacterStatus next)
        {
            if (asServer)
            {
                _value.SetBaseValue(next.BaseValue, next.Logic);
                _value.SetModifiers(next.Modifiers);
                return;
            }

            if (next == null)
                Debug.LogError("wtf");
            _clientValue.SetBaseValue(next.BaseValue, next.Logic);
            _clientValue.SetModifiers(next.Modifiers);
        }

        public CharacterStatus GetValue(bool asServer)
        {
            return asServer ? _value : _clientValue;
        }

        public object GetSerializedType()
        {
            return typeof(CharacterStatus);
        }

        /// <summary>
        /// The byte value of each member is written on the wire.
        /// </summary>
        public enum CustomOperation : byte
        {
            Full,
            BaseValue,
            Modifiers
        }

        private struct ChangeData
        {
            internal CustomOperation Operation;
            internal CharacterStatus Data;

            public ChangeData(CustomOperation operation, CharacterStatus data)
            {
                Operation = operation;
                Data = data;
            }
        }
    }
}
