// Stand-in for FishNet.Object.ServerAttribute (FishNet 3.10): marks a method meant to run on the server only (a marker here).
using System;

namespace FishNet.Object
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class ServerAttribute : Attribute
    {
    }
}
