/*
 * Game flow states: Neutral is zero, the two end states are minus one and one, and the running
 * phases count up from two.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

namespace QuavoVan.SolePvpGameplay
{
    public enum GameState
    {
        Neutral = 0,
        FailedEnded = -1,
        SuccessfulEnded = 1,

        Initialize = 2,
        WaitForPlayer = 3,
        BeginPlay = 4,
        Playing = 5,
    }

}
