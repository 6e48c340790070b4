// Stand-in for FishNet's built-in serializers (FishNet 3.10): Write<T>/Read<T> for primitives, strings, vectors and NetworkBehaviours when no GenericWriter/GenericReader is registered.
using System;
using System.Collections.Generic;
using FishNet.Object;
using UnityEngine;

namespace FishNet.Serializing
{
    internal static class BuiltInSerializers
    {
        /// <summary>
        /// Only these types have table entries, and lists only of int; FishNet also serializes
        /// other primitives such as short, uint and char, and lists of any type it can serialize.
        /// </summary>
        private static readonly Dictionary<Type, Delegate> writers = new Dictionary<Type, Delegate>
        {
            { typeof(bool), new Action<Writer, bool>((w, v) => w.WriteBoolean(v)) },
            { typeof(byte), new Action<Writer, byte>((w, v) => w.WriteByte(v)) },
            { typeof(int), new Action<Writer, int>((w, v) => w.WriteInt32(v)) },
            { typeof(long), new Action<Writer, long>((w, v) => w.WriteInt64(v)) },
            { typeof(float), new Action<Writer, float>((w, v) => w.WriteSingle(v)) },
            { typeof(double), new Action<Writer, double>((w, v) => w.WriteDouble(v)) },
            { typeof(string), new Action<Writer, string>((w, v) => w.WriteString(v)) },
            { typeof(Vector2), new Action<Writer, Vector2>((w, v) => w.WriteVector2(v)) },
            { typeof(Vector3), new Action<Writer, Vector3>((w, v) => w.WriteVector3(v)) },
            { typeof(Quaternion), new Action<Writer, Quaternion>((w, v) => w.WriteQuaternion(v)) },
            { typeof(List<int>), new Action<Writer, List<int>>((w, v) => w.WriteList(v)) }
        };

        private static readonly Dictionary<Type, Delegate> readers = new Dictionary<Type, Delegate>
        {
            { typeof(bool), new Func<Reader, bool>(r => r.ReadBoolean()) },
            { typeof(byte), new Func<Reader, byte>(r => r.ReadByte()) },
            { typeof(int), new Func<Reader, int>(r => r.ReadInt32()) },
            { typeof(long), new Func<Reader, long>(r => r.ReadInt64()) },
            { typeof(float), new Func<Reader, float>(r => r.ReadSingle()) },
            { typeof(double), new Func<Reader, double>(r => r.ReadDouble()) },
            { typeof(string), new Func<Reader, string>(r => r.ReadString()) },
            { typeof(Vector2), new Func<Reader, Vector2>(r => r.ReadVector2()) },
            { typeof(Vector3), new Func<Reader, Vector3>(r => r.ReadVector3()) },
            { typeof(Quaternion), new Func<Reader, Quaternion>(r => r.ReadQuaternion()) },
            { typeof(List<int>), new Func<Reader, List<int>>(r => r.ReadListAllocated<int>()) }
        };

        internal static Action<Writer, T> GetWriter<T>()
        {
            if (writers.TryGetValue(typeof(T), out Delegate writer))
            {
                return (Action<Writer, T>)writer;
            }
            if (typeof(NetworkBehaviour).IsAssignableFrom(typeof(T)))
            {
                return (w, v) => w.WriteNetworkBehaviour(v as NetworkBehaviour);
            }
            if (typeof(T).IsEnum)
            {
                return (w, v) => w.WriteInt64(Convert.ToInt64(v));
            }
            return null;
        }

        internal static Func<Reader, T> GetReader<T>()
        {
            if (readers.TryGetValue(typeof(T), out Delegate reader))
            {
                return (Func<Reader, T>)reader;
            }
            if (typeof(NetworkBehaviour).IsAssignableFrom(typeof(T)))
            {
                return r => (T)(object)r.ReadNetworkBehaviour();
            }
            if (typeof(T).IsEnum)
            {
                return r => (T)Enum.ToObject(typeof(T), r.ReadInt64());
            }
            return null;
        }
    }
}
