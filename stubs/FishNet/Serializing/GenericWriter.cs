// Stand-in for FishNet.Serializing.GenericWriter<T> (FishNet 3.10): the writer registered for T, used by Writer.Write<T>.
using System;

namespace FishNet.Serializing
{
    public static class GenericWriter<T>
    {
        public static Action<Writer, T> Write { get; set; }
    }
}
