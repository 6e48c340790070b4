/*
 * Runs one free-for-all arena match as a networked state machine. StartGame sets the state to
 * Initialize, then waits until the state is SuccessfulEnded or FailedEnded and returns that state
 * as the result. ChangeState moves the match through Initialize, WaitForPlayer, BeginPlay (a
 * five-second countdown that the server ticks in Update), Playing and an ended state. Each step
 * that clients need to see is mirrored by an ObserversRpc or TargetRpc, which opens UI windows
 * through the gameplay event dispatcher. While Playing, the server refreshes every active entity
 * each frame, applies each player's move, attack and spell commands to that player's hero, and
 * removes flagged entities. Deaths update kill counts and finishing order and end the match when
 * one hero remains, while joining clients sync data and then send a ready request that starts the
 * intro or resyncs them.
 */
using QuavoVan.CoreGameplay;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public class ArenaPvpGameplayController : CoreGameplayGameController, ArenaPlayerDelegate
    {
        /// <summary>
        /// Match setup data. StartGame sets it on the server through an as-cast, so it is null if
        /// another IGameData type is passed. OnReceivedLocalPlayer sets it on clients. It supplies
        /// the player roster for hero creation, readiness counts and UI lookups.
        /// </summary>
        private ArenaSoleGameData gameData;

        [Space]
        [SerializeField] private ArenaPlayerManager playerManager;
        [SerializeField] private ArenaPvpEntityManager entityManager;
        [SerializeField] private ArenaPvpMapController mapController;

        [Space]
        [SerializeField] private PvpGameplayCameraController cameraController;
        [Space]
        [SerializeField] private PowerUpCreator powerUpCreator;
        [Space]
        [SerializeField] private DeadZoneEntity deadZoneEntity;
        [Space]
        [SerializeField] private GameState currentState = GameState.Neutral;
        /// <summary>
        /// Sent to clients in SyncGameState. Each client subtracts the seconds that passed since
        /// the server stamped the message.
        /// </summary>
        [SerializeField] private int currentGameDuration = 0;
        private ArenaPvpGameResult gameResult;
        /// <summary>
        /// Seconds left in the BeginPlay intro. StartGameIntro sets it to 5 and BeginPlayUpdate
        /// counts it down to exactly 0. Late-joining clients also receive it together with the
        /// server timestamp.
        /// </summary>
        private float currentStartCountdown = 0;
        /// <summary>
        /// Server-side record of kills per user id and of the order in which users finished. It is
        /// sent to clients when the match ends and when a client resyncs.
        /// </summary>
        private PlayersScoreData scoreData = new PlayersScoreData();
        /// <summary>
        /// User ids that sent the ready request. Duplicates are rejected, so the count compared
        /// with the non-bot roster size stays one per player.
        /// </summary>
        private List<int> readiedPlayers = new List<int>();

        /// <summary>
        /// Resets the result, stores the match data and runs the Initialize chain synchronously.
        /// The returned task completes only once an ended state is set, either by ChangeToEnd after
        /// the last survivor or by ForceStop. GameReturn holds the integer value of that final
        /// state.
        /// </summary>
        public override async Task<IGameResult> StartGame(IGameData gameData)
        {
            gameResult = new ArenaPvpGameResult();
            this.gameData = gameData as ArenaSoleGameData;
            ChangeState(GameState.Initialize);

            // UniTask.WaitUntil re-checks once per player-loop frame, so the result is returned at
            // most one frame after the state changes.
            await UniTask.WaitUntil(() =>
            {
                return currentState == GameState.SuccessfulEnded || currentState == GameState.FailedEnded;
            });
            gameResult.GameReturn = (int)currentState;
            return gameResult;
        }

        /// <summary>
        /// Only the server advances the match. Clients learn about state changes through RPCs.
        /// </summary>
        private void Update()
        {
            if (IsServer)
            {
                ServerUpdate();
            }
        }

        [Server]
        private void ServerUpdate()
        {
            // Only BeginPlay and Playing do per-frame work. The other states wait for events such
            // as readiness reports or deaths.
            switch (currentState)
            {
                case GameState.Neutral:
                    break;
                case GameState.Initialize:
                    break;
                case GameState.WaitForPlayer:
                    break;
                case GameState.BeginPlay:
                    BeginPlayUpdate();
                    break;
                case GameState.Playing:
                    ServerCharacterUpdate();
                    break;
                case GameState.FailedEnded:
                    break;
                case GameState.SuccessfulEnded:
                    break;
            }
        }

        [Server]
        private void BeginPlayUpdate()
        {
            // A zero countdown means the intro has not started or has already finished, so
            // DoStartPlayingState is not fired a second time.
            if (currentStartCountdown == 0) return;
            // Clamping to 0 turns the next check into an exact equality. For example, 0.03 left
            // with a deltaTime of 0.05 becomes 0 rather than -0.02, so the transition fires once.
            currentStartCountdown = Mathf.Max(0, currentStartCountdown - Time.deltaTime);
            if (currentStartCountdown == 0)
            {
                DoStartPlayingState();
            }
        }

        /// <summary>
        /// Called on the server from BeginPlayUpdate. After a 200 ms delay it switches to Playing,
        /// which activates entities and tells clients to open the action window. Because it is
        /// async void, exceptions are not returned to the caller.
        /// </summary>
        private async void DoStartPlayingState()
        {
            await UniTask.Delay(200);
            ChangeState(GameState.Playing);
        }

        [Server]
        private void ServerCharacterUpdate()
        {
            // The entity collection is copied first, so entities added or removed during Refresh
            // do not change the sequence being walked.
            var entities = entityManager.GetEntities().ToList();
            foreach (var entity in entities)
            {
                // Entities already flagged or removed are skipped here and are handled in the
                // late-update pass.
                if (entity.IsActivated && !entity.ShouldRemoved && !entity.IsRemoved)
                {
                    entity.Refresh(Time.deltaTime);
                }
            }
        }

        private void LateUpdate()
        {
            if (IsServer)
            {
                ServerLateUpdate();
            }
        }

        [Server]
        private void ServerLateUpdate()
        {
            if (currentState == GameState.Playing)
            {
                ServerCharacterLateUpdate();
            }
        }

        [Server]
        private void ServerCharacterLateUpdate()
        {
            // This same snapshot is passed to ClearRemovedEntity, so entities flagged during
            // LateRefresh are cleaned up in the same frame.
            var entities = entityManager.GetEntities().ToList();
            foreach (var entity in entities)
            {
                // Entities flagged ShouldRemoved skip LateRefresh and are handled by
                // ClearRemovedEntity right after the loop.
                if (entity.IsActivated && !entity.ShouldRemoved)
                {
                    entity.LateRefresh(Time.deltaTime);
                }
            }
            ClearRemovedEntity(entities);
        }

        /// <summary>
        /// Walks the snapshot backwards and unregisters entities from the manager. Entities that
        /// are already removed are only unregistered, while those flagged ShouldRemoved are first
        /// told to Remove themselves. Only the entity manager changes; the list passed in is left
        /// as it is.
        /// </summary>
        private void ClearRemovedEntity(List<IArenaEntity> entities)
        {
            for (var i = entities.Count - 1; i >= 0; i--)
            {
                var entity = entities[i];
                if (entity.IsRemoved)
                {
                    entityManager.RemoveEntity(entity);
                }
                else if (entity.ShouldRemoved)
                {
                    entity.Remove();
                    entityManager.RemoveEntity(entity);
                }
            }
        }

        /// <summary>
        /// Sends the requested state to its entry handler, and each handler writes currentState
        /// itself. Neutral has no handler, so ChangeState(Neutral) leaves the state unchanged.
        /// Initialize and WaitForPlayer chain synchronously, so a single call can run from
        /// Initialize straight into BeginPlay when the expected players are already connected.
        /// </summary>
        private void ChangeState(GameState state)
        {
            switch (state)
            {
                case GameState.Neutral:
                    break;
                case GameState.Initialize:
                    InitializeGame();
                    break;
                case GameState.WaitForPlayer:
                    StartWaitingForPlayers();
                    break;
                case GameState.BeginPlay:
                    StartGameIntro();
                    break;
                case GameState.Playing:
                    StartPlayGame();
                    break;
                case GameState.FailedEnded:
                case GameState.SuccessfulEnded:
                    ChangeToEnd(state);
                    break;
            }
        }

        /// <summary>
        /// Sends the countdown along with the server's UTC timestamp in seconds, so each client can
        /// subtract the delay before it receives the message. For example, 5 sent at server second
        /// 1000 and received at 1001 shows a countdown of 4.
        /// </summary>
        private void StartGameIntro()
        {
            currentStartCountdown = 5;
            currentState = GameState.BeginPlay;
            if (IsServer)
            {
                ClientRpcStartGameIntro(currentStartCountdown, TimeUtil.ToTimestampSeconds(DateTime.UtcNow));
            }
        }

        [ObserversRpc]
        private void ClientRpcStartGameIntro(float currentStartCountdown, long startTimeServer)
        {
            DoShowStartGameIntro(currentStartCountdown, startTimeServer);
        }

        /// <summary>
        /// Finds the locally owned network player by scanning scene objects for IsOwner. It then
        /// opens the start window with the countdown reduced by the seconds since the server
        /// timestamp. DoSyncGameState also calls it when a client joins during BeginPlay.
        /// </summary>
        protected virtual void DoShowStartGameIntro(float currentStartCountdown, long startTimeServer)
        {
            ArenaNetworkPlayer[] players = FindObjectsOfType<ArenaNetworkPlayer>();
            ArenaNetworkPlayer clientPlayer = null;
            if (players != null)
            {
                foreach (var player in players)
                {
                    if (player.IsOwner)
                    {
                        clientPlayer = player;
                        break;
                    }
                }
            }
            float timePass = TimeUtil.ToTimestampSeconds(DateTime.UtcNow) - startTimeServer;
            ShowStartWindow(clientPlayer.PlayerID, gameData, currentStartCountdown - timePass);
        }

        /// <summary>
        /// Requests the window indirectly, by posting an OpenWindow event with the window name and
        /// properties through the shared dispatcher.
        /// </summary>
        private void ShowStartWindow(int currentPlayerId, IGameData gameData, float currentStartCountdown)
        {
            string windowName = "StartGameWindow";
            var properties = new StartGameWindowProperties(currentStartCountdown, currentPlayerId, gameData);
            PvpGameplayEventManager.pvpGameplayEventDispatcher.PostEvent(
                PvpGameplayEventID.OpenWindow, new OpenWindowEventData(windowName, properties));
        }

        /// <summary>
        /// Activating every registered entity here is what lets the IsActivated checks in the
        /// per-frame passes start refreshing them.
        /// </summary>
        private void StartPlayGame()
        {
            currentState = GameState.Playing;
            foreach (var entity in entityManager.GetEntities())
            {
                entity.SetActivated(true);
            }
            if (IsServer)
            {
                ClientRpcStartGame();
            }
        }

        /// <summary>
        /// Setting the ended state releases the wait in StartGame. The server then sends the
        /// finishing order and kill counts to all observers.
        /// </summary>
        private void ChangeToEnd(GameState state)
        {
            currentState = state;
            if (IsServer)
            {
                ClientRpcEndGame(scoreData.playerPositions, scoreData.playerKillCount);
            }
        }

        [ObserversRpc]
        private void ClientRpcEndGame(List<int> playerPositions, Dictionary<int, int> playerKillCount)
        {
            DoClientEndGame(playerPositions, playerKillCount);
        }

        /// <summary>
        /// On each client, the end notice closes the local client connection.
        /// </summary>
        private void DoClientEndGame(List<int> playerPositions, Dictionary<int, int> playerKillCount)
        {
            Debug.Log("HEY HEY HEY DISCONNECTED");
            NetworkManager.ClientManager.Connection.Disconnect(false);
        }

        [ObserversRpc]
        private void ClientRpcStartGame()
        {
            DoClientStartGame();
        }

        /// <summary>
        /// The alive count starts at the full roster size, bots included. The window receives the
        /// local hero that OnReceivedLocalPlayer assigned.
        /// </summary>
        private void DoClientStartGame()
        {
            string windowName = "ActionPhaseWindow";
            var properties = new ActionPhaseWindowProperties()
            {
                petoAlive = gameData.players.Count(),
                controllingHero = localHero,
            };
            PvpGameplayEventManager.pvpGameplayEventDispatcher.PostEvent(
                PvpGameplayEventID.OpenWindow, new OpenWindowEventData(windowName, properties));
        }

        /// <summary>
        /// The order matters: the level is initialized before heroes are created, because
        /// CreateUserHero takes spawn points from the map controller. The dead zone is registered
        /// before the wait for players begins.
        /// </summary>
        private void InitializeGame()
        {
            currentState = GameState.Initialize;
            mapController.InitializeLevel();
            InitializeGameHeroes();
            AddEntityToManager(deadZoneEntity);
            ChangeState(GameState.WaitForPlayer);
        }

        /// <summary>
        /// Compares connected players with the non-bot roster entries. If they already match, the
        /// intro starts at once. Otherwise OnPlayerReadied starts it later, when the ready count
        /// reaches the same total; for example, a roster of 3 humans and 2 bots needs 3.
        /// </summary>
        private void StartWaitingForPlayers()
        {
            currentState = GameState.WaitForPlayer;
            var currentPlayerCount = playerManager.GetCurrentPlayers().Count();
            {
                var expectedPlayerCount = gameData.players.Where(usr => !usr.bot).Count();
                if (currentPlayerCount == expectedPlayerCount)
                {
                    ChangeState(GameState.BeginPlay);
                }
            }
        }

        /// <summary>
        /// Null roster entries are skipped. Every other entry, bots included, gets a hero.
        /// </summary>
        private void InitializeGameHeroes()
        {
            foreach (var playerData in gameData.players)
            {
                if (playerData != null)
                {
                    CreateUserHero(playerData);
                }
            }
        }

        /// <summary>
        /// Looks up character and weapon data by the roster's ids and creates the character's logic
        /// controller at the next spawn point. It registers the character under the user's user_id,
        /// the key that commands, death handling and name bars later look up, before initializing
        /// it. Every hero is placed on the Free team.
        /// </summary>
        private void CreateUserHero(MatchPlayerData userHero)
        {
            var characterData = AContentProvider.Instance.GetCharacterData(userHero.hero);
            var spawnPoint = mapController.GetSpawnPoint();
            var character = CreateCharacter(characterData.EntityLogicController, spawnPoint.position, spawnPoint.rotation) as ArenaHero;
            entityManager.SetUserHero(userHero.user_id, character);
            var equipmentData = AContentProvider.Instance.GetEquipmentData(userHero.weapon);
            character.InitializeHero(equipmentData, characterData, userHero.hero_skin);
            character.Initialize(spawnPoint.position, spawnPoint.rotation);
            character.SetTeam(ArenaTeam.Free);
            character.SetName(userHero.GetName());
            AddEntityToManager(character);
        }

        /// <summary>
        /// Registers the entity with the base controller and with the local entity manager, whose
        /// list the per-frame passes and the search methods iterate.
        /// </summary>
        public override void AddEntityToManager(IArenaEntity arenaEntity)
        {
            base.AddEntityToManager(arenaEntity);
            entityManager.AddEntity(arenaEntity);
        }

        /// <summary>
        /// When an entity enters a bush, its bush graphic is shown with a flag. The flag is true if
        /// the entity is the local hero or the handler reports that it can see the local hero.
        /// Leaving the bush hides the graphic.
        /// </summary>
        protected override void OnEntityBushVisionChange(object obj)
        {
            BushVisionHandler handler = (BushVisionHandler)obj;
            if (handler.IsInBush)
            {
                bool shouldHideMyself = localHero == handler.Entity;
                handler.Entity.ShowBushGraphic(shouldHideMyself || handler.CanSeeMe(localHero));
            }
            else
            {
                handler.Entity.HideBushGraphic();
            }
        }

        /// <summary>
        /// Unknown power-up ids and failed creations are dropped without error. Otherwise the new
        /// entity is placed at the event's position with identity rotation and initialized from its
        /// content data.
        /// </summary>
        protected override void OnCreatePowerUp(object obj)
        {
            CreatePowerUpEventData powerUpData = (CreatePowerUpEventData)obj;
            var powerUpEntityData = AContentProvider.Instance.GetPowerUpEntityData(powerUpData.powerUpId);
            if (powerUpEntityData == null)
            {
                return;
            }
            var entity = CreatePowerUpEntity(powerUpEntityData.EntityLogicController, powerUpData.position, Quaternion.identity);
            if (entity == null) return;
            entity.InitializePowerUpEntity(powerUpEntityData);
        }

        /// <summary>
        /// Unregisters the victim first, and a non-hero victim is simply removed. For a hero
        /// victim, the owning user is recorded as losing and the killer is credited. The match then
        /// ends successfully if exactly one hero is still alive.
        /// </summary>
        protected override void OnCharacterDie(object obj)
        {
            CharacterDieData characterDieData = (CharacterDieData)obj;

            entityManager.RemoveEntity(characterDieData.victim);

            var heroVictim = characterDieData.victim as ArenaHero;
            if (heroVictim == null)
            {
                characterDieData.victim.Remove();
                return;
            }

            // The loser is recorded before the win check. As a result, scoreData.playerPositions
            // lists users from the first eliminated to the winner last.
            foreach (var element in entityManager.UserHeroes)
            {
                if (element.Value == characterDieData.victim)
                {
                    OnUserHeroLose(element.Key, element.Value);
                    break;
                }
            }

            ArenaHero heroSuspect = null;
            var suspectHero = characterDieData.suspect as ArenaHero;
            if (suspectHero != null)
            {
                heroSuspect = suspectHero;
            }
            else
            {
                // When the direct suspect is not a hero, the kill goes to the first entry in the
                // victim's damage log that came from a hero within TAKE_DAMAGE_HISTORY_TIME
                // seconds. If no entry qualifies, heroSuspect stays null and no kill is credited.
                var damageData = damageLogger.FilterLog(log => log.target == characterDieData.victim &&
                            log.from is ArenaHero && TimeUtil.ToTimestampSeconds(DateTime.UtcNow) - log.time <= Const.TAKE_DAMAGE_HISTORY_TIME);
                if (damageData != null && damageData.Count() > 0)
                {
                    heroSuspect = damageData.ToList()[0].from as ArenaHero;
                }
            }

            LogKillScore(heroSuspect, heroVictim);

            // Only a count of exactly one ends the match here. For example, with 4 heroes the
            // third death leaves 1 alive, and that hero's user wins.
            var remainAlivePeto = GetRemainAlivePetos().ToList();
            if (remainAlivePeto.Count == 1)
            {
                foreach (var element in entityManager.UserHeroes)
                {
                    if (element.Value == remainAlivePeto[0])
                    {
                        OnUserHeroWin(element.Key, element.Value);
                        break;
                    }
                }
                ChangeState(GameState.SuccessfulEnded);
            }
        }

        /// <summary>
        /// Runs on the server only. It adds a kill for the credited hero's user and broadcasts the
        /// kill-feed entry; an uncredited death produces neither.
        /// </summary>
        protected virtual void LogKillScore(ArenaHero heroSuspect, ArenaHero heroVictim)
        {
            if (IsServer)
            {
                if (heroSuspect == null) return;

                int userIdSuspect = entityManager.GetPlayerId(heroSuspect);
                int userIdVictim = entityManager.GetPlayerId(heroVictim);
                scoreData.AddPlayerKill(userIdSuspect);

                ClientRpcShowKillLog(userIdSuspect, userIdVictim);
            }
            
        }

        [ObserversRpc]
        private void ClientRpcShowKillLog(int userSuspectId, int userVictimId)
        {
            DoShowKillLog(userSuspectId, userVictimId);
        }

        /// <summary>
        /// Resolves both user ids to roster entries to get hero, name and weapon for the feed. It
        /// flags each side by whether it is not the local player.
        /// </summary>
        private void DoShowKillLog(int userSuspectId, int userVictimId)
        {
            MatchPlayerData userSuspectData = null;
            MatchPlayerData userVictimData = null;

            foreach (var player in gameData.players)
            {
                if (player.user_id == userSuspectId)
                {
                    userSuspectData = player;
                }

                if (player.user_id == userVictimId)
                {
                    userVictimData = player;
                }
            }

            ShowKillLogData properties = new ShowKillLogData(userSuspectData.hero, userVictimData.hero,
            userSuspectData.GetName(), userVictimData.GetName(), userSuspectData.weapon,
            userSuspectId != LocalPlayer.PlayerID,
            userVictimId != LocalPlayer.PlayerID);

            PvpGameplayEventManager.pvpGameplayEventDispatcher.PostEvent(
                PvpGameplayEventID.UIShowKillLog, properties);
        }

        /// <summary>
        /// Lazily yields user heroes that are not dead. Callers materialize it with ToList or
        /// Count, and each enumeration checks IsDead again.
        /// </summary>
        private IEnumerable<ArenaCharacter> GetRemainAlivePetos()
        {
            foreach (var element in entityManager.UserHeroes)
            {
                if (!element.Value.IsDead())
                {
                    yield return element.Value;
                }
            }
        }

        /// <summary>
        /// The server appends the winner to the positions list, after all the losers, and notifies
        /// every client.
        /// </summary>
        protected virtual void OnUserHeroWin(int userId, ArenaCharacter character)
        {
            if (IsServer)
            {
                scoreData.AddPlayerPosition(userId);
                ObserverRpcPlayerHeroWin(userId);
            }
        }

        [ObserversRpc]
        private void ObserverRpcPlayerHeroWin(int userId)
        {
            DoPlayerHeroWin(userId);
        }

        /// <summary>
        /// Clients that are not the winner, or that have no local player yet, ignore this. The
        /// winner's window always shows position 1.
        /// </summary>
        private void DoPlayerHeroWin(int userId)
        {
            if (LocalPlayer == null || LocalPlayer.PlayerID != userId) return;
            MatchPlayerData playerData = null;
            foreach (var player in gameData.players)
            {
                if (player.user_id == userId)
                {
                    playerData = player;
                }
            }
            if (playerData == null)
            {
                return;
            }
            string windowName = "EndGameWindow";
            var properties = new EndGameWindowProperties()
            {
                characterId = playerData.hero,
                characterSkinId = playerData.hero_skin,
                weaponId = playerData.weapon,
                isWin = true,
                position = 1,
            };
            PvpGameplayEventManager.pvpGameplayEventDispatcher.PostEvent(
                PvpGameplayEventID.OpenWindow, new OpenWindowEventData(windowName, properties));
        }

        /// <summary>
        /// The server appends the loser to the positions list and sends the number of heroes alive
        /// at this moment along with the user id.
        /// </summary>
        protected virtual void OnUserHeroLose(int userId, IArenaCharacter character)
        {
            if (IsServer)
            {
                scoreData.AddPlayerPosition(userId);
                var alivePeto = GetRemainAlivePetos().ToList();
                ObserverRpcPlayerHeroLose(userId, alivePeto.Count());
            }
        }

        [ObserversRpc]
        private void ObserverRpcPlayerHeroLose(int userId, int remainAlivePeto)
        {
            DoPlayerHeroLose(userId, remainAlivePeto);
        }

        /// <summary>
        /// Every client updates its alive counter, but only the losing user's client opens the end
        /// window. That window shows position = remaining count + 1; for example, a count of 3
        /// shows position 4.
        /// </summary>
        private void DoPlayerHeroLose(int userId, int remainAlivePeto)
        {
            PvpGameplayEventManager.pvpGameplayEventDispatcher.PostEvent(
                PvpGameplayEventID.UIPetoAliveCountUpdate, remainAlivePeto);
            if (LocalPlayer == null || LocalPlayer.PlayerID != userId) return;
            MatchPlayerData playerData = null;
            foreach (var player in gameData.players)
            {
                if (player.user_id == userId)
                {
                    playerData = player;
                }
            }
            if (playerData == null)
            {
                return;
            }
            string windowName = "EndGameWindow";
            var properties = new EndGameWindowProperties()
            {
                characterId = playerData.hero,
                characterSkinId = playerData.hero_skin,
                weaponId = playerData.weapon,
                isWin = false,
                position = remainAlivePeto + 1,
            };
            PvpGameplayEventManager.pvpGameplayEventDispatcher.PostEvent(
                PvpGameplayEventID.OpenWindow, new OpenWindowEventData(windowName, properties));
        }

        /// <summary>
        /// Writes the ended state directly rather than going through ChangeState. StartGame
        /// therefore returns FailedEnded, but no end RPC is sent.
        /// </summary>
        public override void ForceStop()
        {
            currentState = GameState.FailedEnded;
        }

        /// <summary>
        /// Detaches this controller as the player's delegate, so the player object no longer calls
        /// back into it.
        /// </summary>
        public override void OnPlayerLeft(ArenaNetworkPlayer player)
        {
            player.Delegate = null;
        }

        /// <summary>
        /// Players who join after the match has ended are kicked. Others get this controller as
        /// their delegate and a targeted RPC carrying their hero and the game data, which starts
        /// client setup in OnReceivedLocalPlayer.
        /// </summary>
        public override void OnPlayerJoin(ArenaNetworkPlayer player)
        {
            if (currentState == GameState.FailedEnded || currentState == GameState.SuccessfulEnded)
            {
                player.Kick();
                return;
            }
            player.Delegate = this;
            QuavoVan.CoreGameplay.ArenaHero playerHero = entityManager.GetUserHero(player.PlayerID);
            TargetRpcOnPlayerJoin(player.Owner, player, playerHero, gameData);
        }

        [TargetRpc]
        private void TargetRpcOnPlayerJoin(NetworkConnection connection, ArenaNetworkPlayer player,
            CoreGameplay.ArenaHero playerHero, ArenaSoleGameData gameData)
        {
            Debug.Log($"client receive player join {LocalConnection == connection}");
            // Only the connection the RPC was addressed to runs the local setup.
            if (LocalConnection != connection) return;
            OnReceivedLocalPlayer(player, playerHero, gameData);
        }

        /// <summary>
        /// Runs the client setup in order: store the match data, local player and local hero, point
        /// the camera at the hero, and wait for both managers to sync. Then it colors name and
        /// health bars so the local hero differs from others, and shows head UI only on characters
        /// that are not dead. The ready request is sent last, so a client counts as ready only
        /// after its setup finishes.
        /// </summary>
        protected virtual async void OnReceivedLocalPlayer(ArenaNetworkPlayer player,
            QuavoVan.CoreGameplay.ArenaHero playerHero, ArenaSoleGameData gameData)
        {
            this.gameData = gameData;
            LocalPlayer = player;
            localHero = playerHero;
            cameraController.FocusTarget(localHero.transform);
            await SyncData(player.Owner);
            SyncPlayersNameBar();
            if (localHero.TryGetComponent(out CharacterHpBarHandler handler))
            {
                handler.SetColor(false);
            }

            var entities = FindObjectsOfType<ArenaEntity>();

            if (entities != null)
            {
                foreach (var entity in entities)
                {
                    if (entity is IArenaAttackableEntity attackableEntity)
                    {
                        if (entity.TryGetComponent(out CharacterHpBarHandler entityHpBar))
                        {
                            entityHpBar.SetColor(entity != localHero);
                        }

                        if (entity.TryGetComponent(out ArenaCharacter character))
                        {
                            // Awaiting inside the loop checks the entities one at a time.
                            character.ActiveHeadUI(!await attackableEntity.IsDeadAsync());
                        }
                    }
                }
            }

            ServerRpcRequestPlayerReady(player, LocalConnection);
        }

        private void SyncPlayersNameBar()
        {
            foreach (var element in entityManager.UserHeroes)
            {
                if (element.Value.TryGetComponent(out CharacterNameBarHandler nameBar))
                {
                    foreach (var matchPlayerData in gameData.players)
                    {
                        Debug.Log($"Sync name {matchPlayerData.user_id} {element.Key}");
                        if (matchPlayerData.user_id == element.Key)
                        {
                            nameBar.SetName(matchPlayerData.GetName());
                            nameBar.SetColor(element.Value != localHero);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts both manager syncs for the connection and completes once both callbacks have
        /// fired, in either order. If a callback never fires, the wait does not complete.
        /// </summary>
        private async Task SyncData(NetworkConnection connection)
        {
            bool playerManagerSyncDone = false;
            bool entityManagerSyncDone = false;

            playerManager.SyncData(connection, () =>
            {
                playerManagerSyncDone = true;
            });
            entityManager.SyncData(connection, () =>
            {
                entityManagerSyncDone = true;
            });

            await UniTask.WaitUntil(() =>
            {
                return playerManagerSyncDone & entityManagerSyncDone;
            });
            Debug.Log("sync done");
        }

        /// <summary>
        /// RequireOwnership is off, so any client can call this. The network layer fills conn with
        /// the caller's connection, which must own the player object or the request is ignored.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcRequestPlayerReady(ArenaNetworkPlayer player, NetworkConnection conn = null)
        {
            if (player == null || player.Owner != conn) return;
            OnPlayerReadied(player);
        }

        /// <summary>
        /// During WaitForPlayer, the intro starts once the number of distinct ready ids equals the
        /// non-bot roster size; for example, 2 humans and 3 bots start after the second distinct
        /// ready. A player who reports ready during Playing or FailedEnded is sent the current game
        /// state instead.
        /// </summary>
        protected virtual void OnPlayerReadied(ArenaNetworkPlayer player)
        {
            Debug.Log("receive player ready");
            if (!readiedPlayers.Contains(player.PlayerID))
            {
                readiedPlayers.Add(player.PlayerID);
            }

            switch (currentState)
            {
                case GameState.WaitForPlayer:
                    {
                        var readiedPlayerCount = readiedPlayers.Count;
                        var currentUserPlayerCount = gameData.players.Where(usr => !usr.bot).Count();
                        if (readiedPlayerCount == currentUserPlayerCount)
                        {
                            ChangeState(GameState.BeginPlay);
                        }
                    }
                    break;
                case GameState.Playing:
                case GameState.FailedEnded:
                    SyncGameState(player.Owner);
                    break;
            }
        }

        /// <summary>
        /// Packages the state, countdown, a server UTC timestamp in seconds, the alive hero count,
        /// the duration and the finishing order. A late client uses them to rebuild its view.
        /// </summary>
        protected virtual void SyncGameState(NetworkConnection owner)
        {
            var timestamp = TimeUtil.ToTimestampSeconds(DateTime.UtcNow);
            var alivePeto = GetRemainAlivePetos();
            GameControllerSyncData syncData = new GameControllerSyncData((int)currentState,
                currentStartCountdown, timestamp, alivePeto.Count(),
                currentGameDuration, scoreData.playerPositions);
            TargetRpcSyncGameState(owner, syncData);
        }

        [TargetRpc]
        private void TargetRpcSyncGameState(NetworkConnection connection, GameControllerSyncData data)
        {
            if (LocalConnection != connection) return;
            DoSyncGameState(data);
        }

        /// <summary>
        /// Adopts the server state and reduces the duration by the seconds spent in transit. For
        /// example, a duration of 120 stamped at server second 1000 and received at 1003 becomes
        /// 117.
        /// </summary>
        protected virtual void DoSyncGameState(GameControllerSyncData data)
        {
            currentState = (GameState)data.currentState;
            var timePass = TimeUtil.ToTimestampSeconds(DateTime.UtcNow) - data.serverSyncTime;
            currentGameDuration = data.currentGameDuration - (int)timePass;
            PvpGameplayEventManager.pvpGameplayEventDispatcher.PostEvent(
                    PvpGameplayEventID.UIPetoAliveCountUpdate, data.remainAlivePeto);
            switch ((GameState)data.currentState)
            {
                case GameState.Neutral:
                    break;
                case GameState.Initialize:
                    break;
                case GameState.WaitForPlayer:
                    break;
                case GameState.BeginPlay:
                    DoShowStartGameIntro(data.currentStartCountdown, data.serverSyncTime);
                    break;
                case GameState.Playing:
                    DoSyncPlayingPhase(data);
                    break;
                case GameState.SuccessfulEnded:
                case GameState.FailedEnded:
                    break;
            }
        }

        /// <summary>
        /// A client whose user id is already in the finishing order opens no action window.
        /// </summary>
        private void DoSyncPlayingPhase(GameControllerSyncData data)
        {
            if (data.finishedPlayers.Contains(LocalPlayer.PlayerID))
            {
                Debug.Log("Spectator mode");
                return;
            }
            string windowName = "ActionPhaseWindow";
            var properties = new ActionPhaseWindowProperties()
            {
                petoAlive = data.remainAlivePeto,
                controllingHero = localHero,
            };
            PvpGameplayEventManager.pvpGameplayEventDispatcher.PostEvent(
                PvpGameplayEventID.OpenWindow, new OpenWindowEventData(windowName, properties));
        }

        public override int GetCurrentState()
        {
            return (int)currentState;
        }

        /// <summary>
        /// Virtual hook that hands creation to the power-up creator.
        /// </summary>
        public virtual PowerUpEntity CreatePowerUpEntity(string powerUpController, Vector3 position, Quaternion rotation)
        {
            return powerUpCreator.CreatePowerUpEntity(powerUpController, position, rotation);
        }

        /// <summary>
        /// Input is ignored outside Playing and for users with no hero. The 2D input maps x to
        /// world X and y to world Z, with Y fixed at 0; for example, input (0.5, 1) moves along
        /// (0.5, 0, 1).
        /// </summary>
        [Server]
        public void CommandCharacterMove(int playerId, MoveInputData moveInputData)
        {
            if (currentState != GameState.Playing) return;
            var characterEntity = entityManager.GetUserHero(playerId);
            if (characterEntity == null) return;

            if (moveInputData.isPressing)
            {
                characterEntity.SetMoving(
                    new Vector3(moveInputData.inputDirection.x, 0, moveInputData.inputDirection.y));
            }
            else
            {
                characterEntity.SetStopMoving();
            }
        }

        /// <summary>
        /// Holding aims through SetAttacking. Release stops aiming and fires, passing true as the
        /// second argument when the direction is zero.
        /// </summary>
        [Server]
        public void CommandCharacterAttack(int playerId, AttackInputData attackInputData)
        {
            if (currentState != GameState.Playing) return;
            var characterEntity = entityManager.GetUserHero(playerId);
            if (characterEntity == null) return;

            var direction = new Vector3(attackInputData.inputDirection.x, 0, attackInputData.inputDirection.y);
            switch ((AttackInputData.AttackInputStatus)attackInputData.status)
            {
                case AttackInputData.AttackInputStatus.holding:
                    characterEntity.SetAttacking(direction);
                    break;
                case AttackInputData.AttackInputStatus.release:
                    characterEntity.SetStopAttacking();
                    characterEntity.Attack(direction, direction.sqrMagnitude == 0);
                    break;
            }
        }

        /// <summary>
        /// Uses the same X/Z mapping as movement. A zero direction sets the final argument to true.
        /// </summary>
        [Server]
        public void CommandCharacterCastSpell(int playerId, CastSpellInputData castSpellInputData)
        {
            if (currentState != GameState.Playing) return;
            var characterEntity = entityManager.GetUserHero(playerId);
            if (characterEntity == null) return;

            var direction = new Vector3(castSpellInputData.inputDirection.x, 0, castSpellInputData.inputDirection.y);
            characterEntity.CastSpell(castSpellInputData.spellIndex, direction, direction.sqrMagnitude == 0);
        }

        /// <summary>
        /// Scans linearly and compares squared distances, which rank the same as distances without
        /// a square root. On a tie the earlier entity is kept, because only a strictly smaller
        /// distance replaces it. Returns null when no entity matches.
        /// </summary>
        public override IArenaEntity FindNearestEntity(Vector3 position, Predicate<IArenaEntity> predicate)
        {
            IArenaEntity result = null;
            foreach (var entity in entityManager.GetEntities().ToList())
            {
                if (predicate.Invoke(entity))
                {
                    if (result == null)
                    {
                        result = entity;
                    }
                    else if (Vector3.SqrMagnitude(result.Transform.Position - position) >
                        Vector3.SqrMagnitude(entity.Transform.Position - position))
                    {
                        result = entity;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The manager's list is copied when enumeration starts, and the predicate runs lazily as
        /// the caller iterates.
        /// </summary>
        public override IEnumerable<IArenaEntity> FilterEntity(Predicate<IArenaEntity> predicate)
        {
            var entities = entityManager.GetEntities().ToList();
            foreach (var entity in entities)
            {
                if (predicate.Invoke(entity))
                {
                    yield return entity;
                }
            }
        }
    }
}
