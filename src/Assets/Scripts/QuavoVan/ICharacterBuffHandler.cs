/*
 * Holds a character's buffs and is refreshed through IUpdatable. A single buff is found or removed
 * by its id together with its source entity, or removed by reference, while GetEffectingBuffWithID
 * takes an id alone and returns a sequence.
 */
using System.Collections.Generic;

namespace QuavoVan
{
    public interface ICharacterBuffHandler : IUpdatable
    {
        IEnumerable<IArenaBuff> Buffs { get; }
        IEnumerable<IArenaBuff> GetEffectingBuffWithID(string id);
        IArenaBuff GetBuff(string id, IArenaEntity source);
        void AddBuff(string buffId, IArenaEntity source, IArenaEntity target, object additionalTakeBuffData = null);
        void RemoveAllBuffs();
        void RemoveBuff(string id, IArenaEntity source);
        void RemoveBuff(IArenaBuff buff);
    }
}
