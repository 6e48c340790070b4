/*
 * An asset holding one ArenaSoleGameData, created from the Arena/PvpGameplay/GameData menu.
 */
using UnityEngine;

namespace QuavoVan.SolePvpGameplay{
    [CreateAssetMenu(fileName = "ScriptableGameData", menuName = "Arena/PvpGameplay/GameData", order = 0)]
    public class ScriptableGameData : ScriptableObject{
        public ArenaSoleGameData gameData;
    }
}
