/*
 * Plain buff state holder: buff ID, source and target entities, starting duration, stack count,
 * and end and activation flags.
 */
namespace QuavoVan.CoreGameplay
{
    public class DefaultBuffSyncData
    {
        // Assign Data
        public string buffID;
        public ArenaEntity source;
        public ArenaEntity target;

        // Additional Data
        public int initDuration;
        
        // Buff Data
        public int stackCount;
        public bool isEnd;
        public bool isActivated;
    }
}
