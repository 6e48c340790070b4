// Stand-in for FishNet's broadcast packing (FishNet 3.10): a broadcast goes over the in-process transport as the bytes GenericWriter<T> wrote, and is read back with GenericReader<T>.
using FishNet.Managing;

namespace FishNet.Serializing
{
    internal static class BroadcastSerializer
    {
        internal static byte[] Write<T>(T message)
        {
            PooledWriter writer = WriterPool.GetWriter();
            try
            {
                writer.Write(message);
                return writer.ToArray();
            }
            finally
            {
                writer.Dispose();
            }
        }

        internal static T Read<T>(byte[] bytes, NetworkManager networkManager)
        {
            PooledReader reader = ReaderPool.GetReader(bytes, networkManager);
            try
            {
                return reader.Read<T>();
            }
            finally
            {
                reader.Dispose();
            }
        }
    }
}
