// Stand-in for FishNet.Serializing.Writer (FishNet 3.10): writes values into a growing byte buffer that Reader reads back exactly.
using System;
using System.Collections.Generic;
using System.Text;
using FishNet.Object;
using UnityEngine;

namespace FishNet.Serializing
{
    public class Writer
    {
        /// <summary>Written as the count of a null collection or string (FishNet's convention).</summary>
        internal const int UnsetCollectionSize = -1;

        private byte[] buffer = new byte[64];

        /// <summary>Next position to write at.</summary>
        public int Position;

        /// <summary>Number of bytes written.</summary>
        public int Length { get; private set; }

        /// <summary>The bytes written so far.</summary>
        public ArraySegment<byte> GetArraySegment()
        {
            return new ArraySegment<byte>(buffer, 0, Length);
        }

        /// <summary>A copy of the bytes written so far.</summary>
        internal byte[] ToArray()
        {
            byte[] copy = new byte[Length];
            Buffer.BlockCopy(buffer, 0, copy, 0, Length);
            return copy;
        }

        /// <summary>Empties the writer so it can be used again.</summary>
        public void Reset()
        {
            Position = 0;
            Length = 0;
        }

        private void Reserve(int count)
        {
            int needed = Position + count;
            if (needed > buffer.Length)
            {
                int size = buffer.Length * 2;
                while (size < needed)
                {
                    size *= 2;
                }
                Array.Resize(ref buffer, size);
            }
        }

        private void Advance(int count)
        {
            Position += count;
            if (Position > Length)
            {
                Length = Position;
            }
        }

        public void WriteByte(byte value)
        {
            Reserve(1);
            buffer[Position] = value;
            Advance(1);
        }

        internal void WriteBytes(byte[] value, int offset, int count)
        {
            Reserve(count);
            Buffer.BlockCopy(value, offset, buffer, Position, count);
            Advance(count);
        }

        public void WriteBoolean(bool value)
        {
            WriteByte(value ? (byte)1 : (byte)0);
        }

        public void WriteInt32(int value, AutoPackType packType = AutoPackType.Packed)
        {
            if (packType == AutoPackType.Unpacked)
            {
                WriteFixed(unchecked((uint)value), 4);
            }
            else
            {
                WritePackedWhole(ZigZag(value));
            }
        }

        public void WriteInt64(long value, AutoPackType packType = AutoPackType.Packed)
        {
            if (packType == AutoPackType.Unpacked)
            {
                WriteFixed(unchecked((ulong)value), 8);
            }
            else
            {
                WritePackedWhole(ZigZag(value));
            }
        }

        /// <summary>Floats are always written at full size so they read back exactly.</summary>
        public void WriteSingle(float value, AutoPackType packType = AutoPackType.Unpacked)
        {
            WriteFixed(unchecked((uint)BitConverter.SingleToInt32Bits(value)), 4);
        }

        public void WriteDouble(double value)
        {
            WriteFixed(unchecked((ulong)BitConverter.DoubleToInt64Bits(value)), 8);
        }

        /// <summary>Length (-1 for null) followed by the UTF-8 bytes.</summary>
        public void WriteString(string value)
        {
            if (value == null)
            {
                WriteInt32(UnsetCollectionSize);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteInt32(bytes.Length);
            WriteBytes(bytes, 0, bytes.Length);
        }

        public void WriteVector2(Vector2 value)
        {
            WriteSingle(value.x);
            WriteSingle(value.y);
        }

        public void WriteVector3(Vector3 value)
        {
            WriteSingle(value.x);
            WriteSingle(value.y);
            WriteSingle(value.z);
        }

        /// <summary>All four components at full size (no lossy compression), whatever the pack type.</summary>
        public void WriteQuaternion(Quaternion value, AutoPackType packType = AutoPackType.Packed)
        {
            WriteSingle(value.x);
            WriteSingle(value.y);
            WriteSingle(value.z);
            WriteSingle(value.w);
        }

        /// <summary>The object id of the behaviour's spawned NetworkObject (-1 for null or not spawned) and its component index.</summary>
        public void WriteNetworkBehaviour(NetworkBehaviour nb)
        {
            NetworkObject nob = nb == null ? null : nb.SpawnedNetworkObject;
            if (nob == null)
            {
                if (nb != null)
                {
                    Debug.LogWarning($"NetworkBehaviour {nb.GetType().Name} is not spawned; it is written as null.");
                }
                WriteInt32(-1);
                return;
            }
            WriteInt32(nob.ObjectId);
            WriteByte(nb.ComponentIndex);
        }

        /// <summary>Count (-1 for null) followed by each item written with Write&lt;T&gt;.</summary>
        public void WriteList<T>(List<T> value)
        {
            if (value == null)
            {
                WriteInt32(UnsetCollectionSize);
                return;
            }
            WriteInt32(value.Count);
            for (int i = 0; i < value.Count; i++)
            {
                Write(value[i]);
            }
        }

        /// <summary>A null flag, then the count and each key and value written with Write&lt;T&gt;.</summary>
        public void WriteDictionary<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
            WriteBoolean(dict == null);
            if (dict == null)
            {
                return;
            }
            WriteInt32(dict.Count);
            foreach (KeyValuePair<TKey, TValue> item in dict)
            {
                Write(item.Key);
                Write(item.Value);
            }
        }

        /// <summary>Writes the value with the serializer registered in GenericWriter&lt;T&gt; (or a built-in one).</summary>
        public void Write<T>(T value)
        {
            Action<Writer, T> write = GenericWriter<T>.Write ?? BuiltInSerializers.GetWriter<T>();
            if (write == null)
            {
                throw new InvalidOperationException($"No writer is registered for type {typeof(T).FullName}.");
            }
            write(this, value);
        }

        private static ulong ZigZag(long value)
        {
            return unchecked((ulong)((value << 1) ^ (value >> 63)));
        }

        /// <summary>7 bits per byte, high bit set while more bytes follow.</summary>
        private void WritePackedWhole(ulong value)
        {
            while (value >= 0x80)
            {
                WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            WriteByte((byte)value);
        }

        private void WriteFixed(ulong value, int byteCount)
        {
            Reserve(byteCount);
            for (int i = 0; i < byteCount; i++)
            {
                buffer[Position + i] = (byte)(value >> (8 * i));
            }
            Advance(byteCount);
        }
    }
}
