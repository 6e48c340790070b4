// Stand-in for FishNet.Serializing.Reader (FishNet 3.10): reads back, in order, the values a Writer wrote.
using System;
using System.Collections.Generic;
using System.Text;
using FishNet.Managing;
using FishNet.Object;

namespace FishNet.Serializing
{
    public class Reader
    {
        private byte[] buffer;

        /// <summary>Next position to read from (0 is the first byte).</summary>
        public int Position;

        /// <summary>Number of bytes that can be read.</summary>
        public int Length { get; private set; }

        /// <summary>Used to find spawned objects when reading NetworkBehaviours.</summary>
        public NetworkManager NetworkManager;

        public Reader(ArraySegment<byte> segment, NetworkManager networkManager)
        {
            Initialize(segment, networkManager);
        }

        internal void Initialize(ArraySegment<byte> segment, NetworkManager networkManager)
        {
            buffer = new byte[segment.Count];
            if (segment.Count > 0)
            {
                Buffer.BlockCopy(segment.Array, segment.Offset, buffer, 0, segment.Count);
            }
            Position = 0;
            Length = segment.Count;
            NetworkManager = networkManager;
        }

        private void Require(int count)
        {
            if (Position + count > Length)
            {
                throw new IndexOutOfRangeException($"Read of {count} byte(s) at position {Position} passes the end of the data ({Length} bytes).");
            }
        }

        public byte ReadByte()
        {
            Require(1);
            return buffer[Position++];
        }

        public bool ReadBoolean()
        {
            return ReadByte() != 0;
        }

        public int ReadInt32(AutoPackType packType = AutoPackType.Packed)
        {
            if (packType == AutoPackType.Unpacked)
            {
                return unchecked((int)(uint)ReadFixed(4));
            }
            return unchecked((int)UnZigZag(ReadPackedWhole()));
        }

        public long ReadInt64(AutoPackType packType = AutoPackType.Packed)
        {
            if (packType == AutoPackType.Unpacked)
            {
                return unchecked((long)ReadFixed(8));
            }
            return UnZigZag(ReadPackedWhole());
        }

        public float ReadSingle(AutoPackType packType = AutoPackType.Unpacked)
        {
            return BitConverter.Int32BitsToSingle(unchecked((int)(uint)ReadFixed(4)));
        }

        public double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble(unchecked((long)ReadFixed(8)));
        }

        public string ReadString()
        {
            int size = ReadInt32();
            if (size == Writer.UnsetCollectionSize)
            {
                return null;
            }
            if (size == 0)
            {
                return string.Empty;
            }
            Require(size);
            string value = Encoding.UTF8.GetString(buffer, Position, size);
            Position += size;
            return value;
        }

        public UnityEngine.Vector2 ReadVector2()
        {
            float x = ReadSingle();
            float y = ReadSingle();
            return new UnityEngine.Vector2(x, y);
        }

        public UnityEngine.Vector3 ReadVector3()
        {
            float x = ReadSingle();
            float y = ReadSingle();
            float z = ReadSingle();
            return new UnityEngine.Vector3(x, y, z);
        }

        /// <summary>
        /// The pack type is ignored here and all four components are always read at full size,
        /// whereas FishNet's default Packed type reads a compressed quaternion.
        /// </summary>
        public UnityEngine.Quaternion ReadQuaternion(AutoPackType packType = AutoPackType.Packed)
        {
            float x = ReadSingle();
            float y = ReadSingle();
            float z = ReadSingle();
            float w = ReadSingle();
            return new UnityEngine.Quaternion(x, y, z, w);
        }

        /// <summary>The spawned behaviour with the written object id and component index, or null.</summary>
        public NetworkBehaviour ReadNetworkBehaviour()
        {
            int objectId = ReadInt32();
            if (objectId < 0)
            {
                return null;
            }
            byte componentIndex = ReadByte();
            NetworkManager manager = NetworkManager != null ? NetworkManager : InstanceFinder.NetworkManager;
            NetworkObject nob = manager == null ? null : manager.ServerManager.GetSpawned(objectId);
            if (nob == null)
            {
                UnityEngine.Debug.LogWarning($"Spawned object {objectId} was not found; a null NetworkBehaviour is read.");
                return null;
            }
            return nob.GetNetworkBehaviour(componentIndex);
        }

        /// <summary>Reads a list written by Writer.WriteList into a new list (null if a null list was written).</summary>
        public List<T> ReadListAllocated<T>()
        {
            List<T> result = null;
            ReadList(ref result, true);
            return result;
        }

        /// <summary>Reads a list written by Writer.WriteList into the collection (created or cleared first); returns the item count.</summary>
        public int ReadList<T>(ref List<T> collection, bool allowNullification = false)
        {
            int count = ReadInt32();
            if (count == Writer.UnsetCollectionSize)
            {
                if (allowNullification)
                {
                    collection = null;
                }
                else if (collection != null)
                {
                    collection.Clear();
                }
                else
                {
                    collection = new List<T>();
                }
                return 0;
            }
            if (collection == null)
            {
                collection = new List<T>(count);
            }
            else
            {
                collection.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                collection.Add(Read<T>());
            }
            return count;
        }

        /// <summary>Reads a dictionary written by Writer.WriteDictionary (null if a null one was written).</summary>
        public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>()
        {
            bool isNull = ReadBoolean();
            if (isNull)
            {
                return null;
            }
            int count = ReadInt32();
            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>(count);
            for (int i = 0; i < count; i++)
            {
                TKey key = Read<TKey>();
                TValue value = Read<TValue>();
                result[key] = value;
            }
            return result;
        }

        /// <summary>Reads a value with the serializer registered in GenericReader&lt;T&gt; (or a built-in one).</summary>
        public T Read<T>()
        {
            Func<Reader, T> read = GenericReader<T>.Read ?? BuiltInSerializers.GetReader<T>();
            if (read == null)
            {
                throw new InvalidOperationException($"No reader is registered for type {typeof(T).FullName}.");
            }
            return read(this);
        }

        private static long UnZigZag(ulong value)
        {
            return unchecked((long)(value >> 1) ^ -(long)(value & 1));
        }

        private ulong ReadPackedWhole()
        {
            ulong result = 0;
            int shift = 0;
            while (true)
            {
                byte b = ReadByte();
                result |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return result;
                }
                shift += 7;
                if (shift > 63)
                {
                    throw new FormatException("Packed number is too long.");
                }
            }
        }

        private ulong ReadFixed(int byteCount)
        {
            Require(byteCount);
            ulong value = 0;
            for (int i = 0; i < byteCount; i++)
            {
                value |= (ulong)buffer[Position + i] << (8 * i);
            }
            Position += byteCount;
            return value;
        }
    }
}
