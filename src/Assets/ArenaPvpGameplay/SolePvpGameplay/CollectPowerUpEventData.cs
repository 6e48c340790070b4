/*
 * Event payload pairing the hero that collected a power-up with the collected power-up entity.
 */
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    public class CollectPowerUpEventData
    {
        public ArenaHero hero;
        public PowerUpEntity powerUpEntity;

        public CollectPowerUpEventData(ArenaHero hero, PowerUpEntity powerUpEntity)
        {
            this.hero = hero;
            this.powerUpEntity = powerUpEntity;
        }
    }
}
