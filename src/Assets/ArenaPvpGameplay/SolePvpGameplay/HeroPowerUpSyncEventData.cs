/*
 * Event payload pairing a hero with an integer count.
 */
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    public class HeroPowerUpSyncEventData
    {
        public ArenaHero hero;
        public int count;

        public HeroPowerUpSyncEventData(ArenaHero hero, int count)
        {
            this.hero = hero;
            this.count = count;
        }
    }
}
