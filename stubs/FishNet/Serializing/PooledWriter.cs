// Stand-in for FishNet.Serializing.PooledWriter (FishNet 3.10): a Writer taken from WriterPool; Dispose returns it.
using System;

namespace FishNet.Serializing
{
    public sealed class PooledWriter : Writer, IDisposable
    {
        internal PooledWriter()
        {
        }

        public void Dispose()
        {
            WriterPool.Recycle(this);
        }
    }
}
