// Stand-in for FishNet.Object.TargetRpcAttribute (FishNet 3.10): marks a method the server runs on the client given as first argument; in host mode the body runs when called.
using System;

namespace FishNet.Object
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class TargetRpcAttribute : RpcAttribute
    {
    }
}
