// Stand-in for FishNet.Serializing.WriterPool (FishNet 3.10): hands out empty PooledWriters and takes them back.
using System.Collections.Generic;

namespace FishNet.Serializing
{
    public static class WriterPool
    {
        private static readonly Stack<PooledWriter> pool = new Stack<PooledWriter>();

        public static PooledWriter GetWriter()
        {
            PooledWriter writer = pool.Count > 0 ? pool.Pop() : new PooledWriter();
            writer.Reset();
            return writer;
        }

        public static void Recycle(PooledWriter writer)
        {
            if (writer != null && !pool.Contains(writer))
            {
                pool.Push(writer);
            }
        }
    }
}
