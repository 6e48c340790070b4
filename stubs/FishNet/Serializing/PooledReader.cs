// Stand-in for FishNet.Serializing.PooledReader (FishNet 3.10): a Reader taken from ReaderPool; Dispose returns it.
using System;
using FishNet.Managing;

namespace FishNet.Serializing
{
    public sealed class PooledReader : Reader, IDisposable
    {
        internal PooledReader(ArraySegment<byte> segment, NetworkManager networkManager)
            : base(segment, networkManager)
        {
        }

        public void Dispose()
        {
            ReaderPool.Recycle(this);
        }
    }
}
