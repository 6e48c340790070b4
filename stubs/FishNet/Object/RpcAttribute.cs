// Stand-in for FishNet.Object.RpcAttribute (FishNet 3.10): base of the RPC markers. In one process (host mode) an RPC method simply runs when called.
using System;

namespace FishNet.Object
{
    public abstract class RpcAttribute : Attribute
    {
    }
}
