/*
 * Holds two plain data classes. GameControllerSyncData is the snapshot of game controller state
 * that CustomSerializerServerSyncData writes and reads. ShowKillLogData describes one kill entry:
 * the suspect's and victim's hero ids and user names, the suspect's weapon id, and one team flag
 * for each side.
 */
using System.Collections.Generic;

namespace QuavoVan.SolePvpGameplay
{
    public class GameControllerSyncData
    {
        public int currentState;
        /// <summary>
        /// Seconds as a float, but the serializer carries it only to whole milliseconds.
        /// </summary>
        public float currentStartCountdown;
        /// <summary>
        /// Sent as a double on the wire and cast back to long when read.
        /// </summary>
        public long serverSyncTime;
        public int remainAlivePeto;
        public int currentGameDuration;
        /// <summary>
        /// The constructor keeps the list it is given rather than making its own.
        /// </summary>
        public List<int> finishedPlayers;

        public GameControllerSyncData(int currentState, float currentStartCountdown, long serverSyncTime,
            int remainAlivePeto, int currentGameDuration, List<int> finishedPlayers)
        {
            this.currentState = currentState;
            this.currentStartCountdown = currentStartCountdown;
            this.serverSyncTime = serverSyncTime;
            this.remainAlivePeto = remainAlivePeto;
            this.currentGameDuration = currentGameDuration;
            this.finishedPlayers = finishedPlayers;
        }
    }
    
    public class ShowKillLogData
    {
        public string heroSuspectId;
        public string heroVictimId;
        public string suspectUserName;
        public string victimUserName;
        public string heroSuspectWeaponId;
        /// <summary>
        /// Each side's team is held as a single bool flag.
        /// </summary>
        public bool isSuspectRedTeam;
        public bool isVictimRedTeam;

        public ShowKillLogData(string heroSuspectId, string heroVictimId, string suspectUserName, string victimUserName,
            string heroSuspectWeaponId, bool isSuspectRedTeam, bool isVictimRedTeam)
        {
            this.heroSuspectId = heroSuspectId;
            this.heroVictimId = heroVictimId;
            this.suspectUserName = suspectUserName;
            this.victimUserName = victimUserName;
            this.heroSuspectWeaponId = heroSuspectWeaponId;
            this.isSuspectRedTeam = isSuspectRedTeam;
            this.isVictimRedTeam = isVictimRedTeam;
        }
    }
}
