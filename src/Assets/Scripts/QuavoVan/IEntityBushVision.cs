/*
 * Tracks an entity hiding in bushes: a vision range, entering and exiting, the entity ids allowed
 * to see it, a timed reveal and SyncVision. CanSeeMe answers whether another entity sees it.
 */
using System.Collections.Generic;

namespace QuavoVan
{
    public interface IEntityBushVision
    {
        IArenaEntity Entity { get; }
        bool IsInBush { get; }
        bool IsRevealed { get; }
        List<int> EntityIdsCanSee { get; }
        void SetUpBushVision(float range);
        void EnterBush();
        void ExitBush();
        void TemporaryRevealedAll(float time);
        void AddEntityCanSee(int userId);
        void RemoveEntityCanSee(int userId);
        void SyncVision();
        bool CanSeeMe(IArenaEntity arenaEntity);
        void Disable();
    }
}
