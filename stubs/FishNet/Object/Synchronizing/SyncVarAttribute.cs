// Stand-in for FishNet.Object.Synchronizing.SyncVarAttribute (FishNet 3.10): marks a field the server keeps in sync on clients; in one process the field is shared, so it is a marker.
using System;

namespace FishNet.Object.Synchronizing
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SyncVarAttribute : Attribute
    {
    }
}
