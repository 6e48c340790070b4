/*
 * A room controller that first makes sure the UI manager is initialized and then runs the base
 * room preparation. For each game it fetches the match info from the API, hands it to the game
 * controller, waits for the result, and holds for five more seconds before returning it.
 */
using QuavoVan.CoreGameplay;
using FishNet;
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Object;
using System.Threading.Tasks;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace QuavoVan.SolePvpGameplay
{
    public class PvpGameplayRoomController : ArenaRoomController
    {
        [SerializeField]
        ScriptableGameData fakeGameData;
        
        [SerializeField]
        protected PvpGameplayUIManager uiManager;

        protected override async Task PrepareRoom()
        {
            if (uiManager != null && !uiManager.IsInitialized)
            {
                uiManager.Initialize();

                // Initialize may finish later, so this awaits frames until IsInitialized is true
                // before the base preparation runs.
                await UniTask.WaitUntil(() => uiManager.IsInitialized);
            }
            
            await base.PrepareRoom();
        }

        protected override async Task<IGameResult> GameLoop(int gameId)
        {
            // The fetched data is stored in the inherited gameData field before StartGame receives
            // it.
            gameData = await GetGameData(gameId);
            var gameResult = await gameController.StartGame(gameData);
            // The result is held back for 5000 ms after the game ends before it goes to the
            // caller.
            await UniTask.Delay(5_000);
            return gameResult;
        }

        async Task<IGameData> GetGameData(int id)
        {
            try
            {
                var httpResult = await APIManager.Data.ArenaViewModel.GetMatchInfo(id);
                // Copies the API's match info field by field into the type that the serializer
                // writes.
                return new ArenaSoleGameData()
                {
                    id = httpResult.id,
                    mode = httpResult.mode,
                    instance_host = httpResult.instance_host,
                    instance_port = httpResult.instance_port,
                    is_over = httpResult.is_over,
                    players = httpResult.players
                };
            }
            catch (System.Exception exception)
            {
                // The error is logged and then thrown again, so a failed fetch also fails
                // GameLoop.
                Debug.LogError(exception);
                throw exception;
            }
        }

        public override Task<AuthenticatorExecuteResult> ValidateToken(string token)
        {
            // Only forwards to the base validation.
            return base.ValidateToken(token);
        }
    }
}
