/*
 * Token handshake for FishNet. When the client connection starts, the client broadcasts its stored
 * access token. The server validates the token through the ITokenValidator and replies with a
 * pass/fail broadcast. It then raises both the FishNet result event and OnUserAuthenticated, which
 * also carries the user id. AuthenticatorExecuteResult carries the validator's verdict and user id
 * between these steps.
 */
using System;
using CombatSystem.Core;
using CombatSystem.GamePlay;
using Cysharp.Threading.Tasks;
using FishNet.Authenticating;
using FishNet.Broadcast;
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Transporting;
using UnityEngine;
using UnityEngine.Networking;

namespace QuavoVan
{
    public struct AuthenticatorExecuteResult
    {
        public bool result;
        public int userId;

        public AuthenticatorExecuteResult(bool result, int userId)
        {
            this.result = result;
            this.userId = userId;
        }
    }

    public class DefaultRoomAuthenticator : FishNet.Authenticating.Authenticator
    {
        public ITokenValidator TokenValidator { set; get; }
        
        public override event Action<NetworkConnection, bool> OnAuthenticationResult;
        public event Action<NetworkConnection, bool, int> OnUserAuthenticated;

        private string accessToken = string.Empty;

        public virtual void SetAuthToken(string accessToken)
        {
            this.accessToken = accessToken;
        }

        /// <summary>
        /// The server handler is registered with requireAuthentication false, because the token
        /// arrives before the connection is authenticated.
        /// </summary>
        public override void InitializeOnce(NetworkManager networkManager)
        {
            base.InitializeOnce(networkManager);
            
            base.NetworkManager.ClientManager.OnClientConnectionState += ClientManager_OnClientConnectionState;
            
            base.NetworkManager.ServerManager.RegisterBroadcast<TokenBroadcast>(OnAccessTokenBroadcast, false);
            base.NetworkManager.ClientManager.RegisterBroadcast<ResponseBroadcast>(OnResponseBroadcast);
        }

        /// <summary>
        /// A connection that is already authenticated and sends another token is disconnected.
        /// TokenValidator must be set by the time a token arrives. The response is sent before
        /// either event fires.
        /// </summary>
        private async void OnAccessTokenBroadcast(NetworkConnection connection, TokenBroadcast broadcast)
        {
            if (connection.Authenticated)
            {
                connection.Disconnect(true);
                return;
            }
            var result = await TokenValidator.ValidateToken(broadcast.token);
            
            SendAuthenticationResponse(connection, result);
            OnAuthenticationResult?.Invoke(connection, result.result);
            OnUserAuthenticated?.Invoke(connection, result.result, result.userId);
        }
        
        /// <summary>
        /// Only the Started state triggers the send, so SetAuthToken must be called before the
        /// client connects.
        /// </summary>
        private void ClientManager_OnClientConnectionState(ClientConnectionStateArgs args)
        {
            if (args.ConnectionState != LocalConnectionState.Started)
            {
                return;
            }

            TokenBroadcast broadcast = new TokenBroadcast()
            {
                token = accessToken
            };
            base.NetworkManager.ClientManager.Broadcast(broadcast);
        }
        
        private void SendAuthenticationResponse(NetworkConnection conn, AuthenticatorExecuteResult result)
        {
            ResponseBroadcast broadcast = new ResponseBroadcast()
            {
                Passed = result.result
            };
            // Sent to this one connection with requireAuthenticated false, so a client that failed
            // still receives the answer.
            base.NetworkManager.ServerManager.Broadcast(conn, broadcast, false);
        }

        private void OnResponseBroadcast(ResponseBroadcast broadcast)
        {
            string result = broadcast.Passed ? "Authentication complete." : "Authenitcation failed.";
            base.NetworkManager.Log(result + $"is server: {base.NetworkManager.IsServer}");
        }
    }
}
