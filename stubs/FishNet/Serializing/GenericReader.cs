// Stand-in for FishNet.Serializing.GenericReader<T> (FishNet 3.10): the reader registered for T, used by Reader.Read<T>.
using System;

namespace FishNet.Serializing
{
    public static class GenericReader<T>
    {
        public static Func<Reader, T> Read { get; set; }
    }
}
