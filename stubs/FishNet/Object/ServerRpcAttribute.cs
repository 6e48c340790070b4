// Stand-in for FishNet.Object.ServerRpcAttribute (FishNet 3.10): marks a method a client asks the server to run; in host mode the body runs when called.
using System;

namespace FishNet.Object
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class ServerRpcAttribute : RpcAttribute
    {
        /// <summary>True if only the owner of the object may call it.</summary>
        public bool RequireOwnership = true;
    }
}
