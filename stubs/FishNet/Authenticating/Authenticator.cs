// Stand-in for FishNet.Authenticating.Authenticator (FishNet 3.10): the server's authenticator; it raises OnAuthenticationResult to accept (true) or refuse (false) a connection.
using System;
using FishNet.Connection;
using FishNet.Managing;
using UnityEngine;

namespace FishNet.Authenticating
{
    public abstract class Authenticator : MonoBehaviour
    {
        /// <summary>The manager this authenticator was given to (ServerManager.SetAuthenticator).</summary>
        protected NetworkManager NetworkManager { get; private set; }

        /// <summary>Raised with the connection and whether it passed authentication.</summary>
        public abstract event Action<NetworkConnection, bool> OnAuthenticationResult;

        /// <summary>Called once by ServerManager.SetAuthenticator.</summary>
        public virtual void InitializeOnce(NetworkManager networkManager)
        {
            NetworkManager = networkManager;
        }
    }
}
