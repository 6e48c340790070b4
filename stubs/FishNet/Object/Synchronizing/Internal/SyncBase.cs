// Stand-in for FishNet.Object.Synchronizing.Internal.SyncBase (FishNet 3.10): base of synchronized collections/custom sync types, with the 3.10 public virtuals.
using FishNet.Managing;
using FishNet.Serializing;

namespace FishNet.Object.Synchronizing.Internal
{
    public class SyncBase
    {
        /// <summary>Manager of the behaviour this sync type is registered to.</summary>
        public NetworkManager NetworkManager;

        /// <summary>Behaviour this sync type is registered to.</summary>
        public NetworkBehaviour NetworkBehaviour;

        /// <summary>True once registered to a NetworkBehaviour.</summary>
        public bool IsRegistered { get; private set; }

        /// <summary>True while there are changes not written yet.</summary>
        public bool IsDirty { get; private set; }

        /// <summary>Index of this sync type within its behaviour; written as the header.</summary>
        public uint SyncIndex { get; private set; }

        /// <summary>Called right after the sync type is registered.</summary>
        protected virtual void Registered()
        {
        }

        /// <summary>Marks that there are changes to send. False when not registered or the server is not active.</summary>
        public bool Dirty()
        {
            if (!IsRegistered)
            {
                return false;
            }
            if (NetworkManager != null && !NetworkManager.IsServer)
            {
                return false;
            }
            IsDirty = true;
            return true;
        }

        /// <summary>Writes the header (the sync index) that precedes this sync type's data.</summary>
        protected virtual void WriteHeader(PooledWriter writer, bool resetSyncTick = true)
        {
            writer.WriteByte((byte)SyncIndex);
        }

        /// <summary>Writes the changes since the last write: the header here, the changes in derived types.</summary>
        public virtual void WriteDelta(PooledWriter writer, bool resetSyncTick = true)
        {
            WriteHeader(writer, resetSyncTick);
            if (resetSyncTick)
            {
                IsDirty = false;
            }
        }

        /// <summary>Writes the whole current state (derived types write it, with WriteHeader first).</summary>
        public virtual void WriteFull(PooledWriter writer)
        {
        }

        /// <summary>Reads what WriteDelta/WriteFull wrote after the header (the header is read by the caller that dispatches on the sync index).</summary>
        public virtual void Read(PooledReader reader, bool asServer)
        {
        }

        /// <summary>Back to the state before any change was sent (FishNet calls it when the object despawns).</summary>
        public virtual void ResetState()
        {
            IsDirty = false;
        }
    }
}
