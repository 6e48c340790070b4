// Stand-in for FishNet.Serializing.ReaderPool (FishNet 3.10): hands out PooledReaders over given bytes and takes them back.
using System;
using System.Collections.Generic;
using FishNet.Managing;

namespace FishNet.Serializing
{
    public static class ReaderPool
    {
        private static readonly Stack<PooledReader> pool = new Stack<PooledReader>();

        public static PooledReader GetReader(ArraySegment<byte> segment, NetworkManager networkManager)
        {
            if (pool.Count > 0)
            {
                PooledReader reader = pool.Pop();
                reader.Initialize(segment, networkManager);
                return reader;
            }
            return new PooledReader(segment, networkManager);
        }

        public static PooledReader GetReader(byte[] bytes, NetworkManager networkManager)
        {
            return GetReader(new ArraySegment<byte>(bytes ?? new byte[0]), networkManager);
        }

        public static void Recycle(PooledReader reader)
        {
            if (reader != null && !pool.Contains(reader))
            {
                pool.Push(reader);
            }
        }
    }
}
