/*
 * Room bootstrap that runs both server and client start paths from Awake. It hooks the
 * authenticator and the disconnect event, starts a server from command-line arguments, then
 * connects as a client using connection data from APIManager. On the server, each authenticated
 * connection gets a spawned ArenaNetworkPlayer, which is registered with the player manager and
 * handed to the game controller; a returning user id replaces its previous player. The server
 * waits for GraphicLoader, starts listening, awaits the game's result, tears down and quits with
 * the result's code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CombatSystem.Core;
using CombatSystem.GamePlay;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Managing.Scened;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
    public partial class ArenaRoomController : NetworkBehaviour, ITokenValidator
    {
        [SerializeField]
        protected NetworkManager networkManager;

        [SerializeField]
        protected DefaultRoomAuthenticator roomAuthenticator;

        [SerializeField]
        protected ArenaPlayerManager playerManager;
        
        [SerializeField]
        protected AGameController gameController;

        protected IGameData gameData;

        public override void Awake()
        {
            Initialize();
        }

        protected virtual void OnDestroy()
        {
            Dispose();
        }

        /// <summary>
        /// The validator and event handler are set before the authenticator is installed and before
        /// either connection starts, so the first token broadcast is already routed here.
        /// </summary>
        protected virtual void Initialize()
        {
            roomAuthenticator.TokenValidator = this;
            roomAuthenticator.OnUserAuthenticated += OnUserAuthenticated;
            ArenaNetworkEventManager.networkEventDispatcher.RegisterListener(NetworkEventID.NetworkPlayerDisconnect, OnPlayerDisconnect);
            networkManager.ServerManager.SetAuthenticator(roomAuthenticator);

            InitializeAsServer();
            InitializeAsClient();
        }

        protected virtual void InitializeAsClient()
        {
            var arenaRoomConnectData = APIManager.Data.ArenaViewModel.roomConnectData;
            ConnectToRoom(arenaRoomConnectData.gameId, arenaRoomConnectData.host, (ushort)arenaRoomConnectData.port);
        }

        /// <summary>
        /// A missing flag leaves its string null, which Convert.ToInt32 turns into 0. A run without
        /// -port therefore gets port 0 and a null host. A non-numeric value throws FormatException.
        /// </summary>
        protected virtual void InitializeAsServer()
        {
            var commands = GetCommandLineArgs();
            commands.TryGetValue("-game_id", out var gameId);
            commands.TryGetValue("-port", out var port);
            commands.TryGetValue("-host", out var host);

            int parsedGameId = Convert.ToInt32(gameId);
            int parsedPort = Convert.ToInt32(port);
            StartRoom(parsedGameId, host, (ushort)parsedPort);
        }

        /// <summary>
        /// Builds a flag-to-value map from the process arguments and lowercases both. A token
        /// starting with '-' is a key, and the next token is its value unless it also starts with
        /// '-' or there is none. For example, app -game_id 5 -port 7777 -batchmode gives {-game_id:
        /// 5, -port: 7777, -batchmode: null}. A repeated flag makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> GetCommandLineArgs()
        {
            Dictionary<string, string> commands = new Dictionary<string, string>();
            var commandLineArgs = Environment.GetCommandLineArgs();
            
            Debug.Log(String.Join(", ", commandLineArgs));

            for (int i = 0; i < commandLineArgs.Length; i++)
            {
                var cmdComponent = commandLineArgs[i].ToLower();
                if (cmdComponent.StartsWith("-"))
                {
                    var cmdParam = (i < commandLineArgs.Length - 1) ? commandLineArgs[i + 1].ToLower() : null;
                    cmdParam = cmdParam?.StartsWith("-") == true ? null : cmdParam;
                    commands.Add(cmdComponent, cmdParam);
                }
            }

            return commands;
        }
        
        protected virtual void Dispose()
        {
            roomAuthenticator.TokenValidator = null;
            roomAuthenticator.OnUserAuthenticated -= OnUserAuthenticated;
            ArenaNetworkEventManager.networkEventDispatcher.RemoveListener(NetworkEventID.NetworkPlayerDisconnect, OnPlayerDisconnect);
            networkManager.ServerManager.StopConnection(true);
        }
        
        /// <summary>
        /// Ignores clients and failed authentications. If the user id is already registered, the
        /// old player is removed, reported as left and kicked before a new player object is spawned
        /// for this connection.
        /// </summary>
        protected virtual void OnUserAuthenticated(NetworkConnection connection, bool authenticated, int userId)
        {
            if (!IsServer)
            {
                return;
            }

            if (!authenticated)
            {
                return;
            }
            
            if (playerManager.CheckExistPlayer(userId)) // esisting player
            {
                var existPlayer = playerManager.GetPlayer(userId);
                playerManager.RemovePlayer(userId);
                gameController.OnPlayerLeft(existPlayer);
                if(existPlayer != null)
                    existPlayer.Kick();
            }
            var playerObject = playerManager.SpawnPlayerFor(connection);
            var arenaPlayer = playerObject.GetComponent<ArenaNetworkPlayer>();
            arenaPlayer.SetPlayerId(userId);
            playerManager.AddPlayer(userId, arenaPlayer);
            
            gameController.OnPlayerJoin(arenaPlayer);
        }
        
        /// <summary>
        /// The event object is cast directly, so a payload that is not a player throws
        /// InvalidCastException. Only ids still registered are reported to the game controller
        /// before they are removed.
        /// </summary>
        protected virtual void OnPlayerDisconnect(object obj)
        {
            ArenaNetworkPlayer player = (ArenaNetworkPlayer) obj;
            if (player == null)
            {
                return;
            }
            
            if (playerManager.CheckExistPlayer(player.PlayerID))
            {
                gameController.OnPlayerLeft(player);
                playerManager.RemovePlayer(player.PlayerID);
            }
        }

        /// <summary>
        /// Polls until GraphicLoader exists, then registers it as the IGraphicLoader service; both
        /// the server and client start paths await this first.
        /// </summary>
        protected virtual async Task PrepareRoom()
        {
            while (GraphicLoader.Instance == null)
            {
                await UniTask.WaitUntil(()=> GraphicLoader.Instance != null);
            }
            ArenaServiceLocator.Register<IGraphicLoader>(GraphicLoader.Instance);
        }
        
        /// <summary>
        /// Being async void, its exceptions cannot be observed by the caller. It waits for
        /// ServerManager.Started before running the game, then disposes the room and exits the
        /// application with GameReturn as the exit code.
        /// </summary>
        public virtual async void StartRoom(int gameId, string host = "127.0.0.1", ushort port = 8001)
        {
            await PrepareRoom();
            
            networkManager.gameObject.SetActive(true);
            networkManager.TransportManager.Transport.SetServerBindAddress(host, FishNet.Transporting.IPAddressType.IPv4);
            networkManager.ServerManager.StartConnection(port);
            
            await UniTask.WaitUntil(()=> networkManager.ServerManager.Started);

            IGameResult gameResult = await GameLoop(gameId);
            
            StopRoom();
            
            Application.Quit(gameResult.GameReturn);
        }

        protected virtual Task<IGameResult> GameLoop(int gameId)
        {
            return gameController.StartGame(gameData);
        }

        public virtual void StopRoom()
        {
            Dispose();
        }
        
        public virtual void DisconnectFromRoom()
        {
            networkManager.ClientManager.StopConnection();
        }
        
        ///////////////////////////////
        // Room as a client (join) ////
        ///////////////////////////////
        public virtual async void ConnectToRoom(string accessToken, string host = "127.0.0.1", ushort port = 8001)
        {
            // The token is stored before the client starts, because the authenticator sends it as
            // soon as the client connection reaches Started.
            await PrepareRoom();
            roomAuthenticator.SetAuthToken(accessToken);
            networkManager.gameObject.SetActive(true);
            networkManager.ClientManager.StartConnection(host, port);
        }
        
        /////////////////////////////
        // Implement methods ////////
        /////////////////////////////
        public virtual async Task<AuthenticatorExecuteResult> ValidateToken(string token)
        {
            const int userID = -1;
            const bool result = true;
            
            return new AuthenticatorExecuteResult(result, userID);
        }
    }
}
