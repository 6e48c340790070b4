// Stand-in for FishNet.Object.ObserversRpcAttribute (FishNet 3.10): marks a method the server runs on every observing client; in host mode the body runs when called.
using System;

namespace FishNet.Object
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class ObserversRpcAttribute : RpcAttribute
    {
        /// <summary>True if clients that start observing later get the last call.</summary>
        public bool BufferLast;
    }
}
