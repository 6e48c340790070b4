// Stand-in for FishNet.Connection.NetworkConnection (FishNet 3.10): a client's connection to the server (in host mode the same object is the local client's ClientManager.Connection).
using System;
using FishNet.Managing;
using FishNet.Managing.Logging;
using FishNet.Managing.Server;

namespace FishNet.Connection
{
    public class NetworkConnection : IEquatable<NetworkConnection>
    {
        /// <summary>Id the server gave this client; -1 for the empty connection (no client).</summary>
        public int ClientId { get; private set; } = -1;

        /// <summary>True once the server's authenticator accepted this client (or at once when there is no authenticator).</summary>
        public bool Authenticated { get; private set; }

        /// <summary>True once Disconnect was called or the connection stopped.</summary>
        public bool Disconnecting { get; private set; }

        /// <summary>The manager this connection belongs to.</summary>
        public NetworkManager NetworkManager { get; private set; }

        internal bool IsValid => ClientId >= 0;

        internal bool IsActive => ClientId >= 0 && !Disconnecting;

        internal NetworkConnection(NetworkManager networkManager, int clientId)
        {
            NetworkManager = networkManager;
            ClientId = clientId;
        }

        internal void SetAuthenticated(bool value)
        {
            Authenticated = value;
        }

        internal void SetDisconnecting()
        {
            Disconnecting = true;
        }

        /// <summary>
        /// Disconnects this client from the server. Immediately: the server drops it now; otherwise after the
        /// messages already sent to it (next frame). Either way the server raises OnRemoteConnectionState(Stopped)
        /// and, for the local client, the client side stops too.
        /// </summary>
        public void Disconnect(bool immediately)
        {
            if (!IsActive)
            {
                return;
            }
            if (NetworkManager == null || !NetworkManager.ServerManager.Started)
            {
                UnityEngine.Debug.LogWarning($"Cannot disconnect client {ClientId}: the server is not active.");
                return;
            }
            Disconnecting = true;
            NetworkManager.ServerManager.RemoveClient(this, immediately);
        }

        /// <summary>Kicks this client: logs the reason and disconnects it immediately.</summary>
        public void Kick(KickReason kickReason, LoggingType loggingType = LoggingType.Common, string log = "")
        {
            if (NetworkManager == null)
            {
                return;
            }
            NetworkManager.ServerManager.Kick(this, kickReason, loggingType, log);
        }

        public bool Equals(NetworkConnection other)
        {
            if (other is null)
            {
                return false;
            }
            return ReferenceEquals(this, other) || ClientId == other.ClientId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NetworkConnection);
        }

        public override int GetHashCode()
        {
            return ClientId;
        }

        public static bool operator ==(NetworkConnection a, NetworkConnection b)
        {
            if (a is null)
            {
                return b is null;
            }
            return a.Equals(b);
        }

        public static bool operator !=(NetworkConnection a, NetworkConnection b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return $"Id [{ClientId}] Authenticated [{Authenticated}]";
        }
    }
}
