/*
 * Abstract base for a component holding a character's buffs. Subclasses add buffs by id with a
 * source and target, look them up or remove them by id and source or by instance, list those in
 * effect for an id, and tick them each frame. FixedRefresh alone has a default, which does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan
{
    public abstract class ACharacterBuffHandler : MonoBehaviour, ICharacterBuffHandler
    {
        public abstract IEnumerable<IArenaBuff> Buffs { get; }

        public abstract void AddBuff(string buffId, IArenaEntity source, IArenaEntity target, object additionalTakeBuffData = null);
        public abstract IArenaBuff GetBuff(string id, IArenaEntity source);
        public abstract IEnumerable<IArenaBuff> GetEffectingBuffWithID(string id);
        public abstract void RemoveAllBuffs();
        public abstract void RemoveBuff(string id, IArenaEntity source);
        public abstract void RemoveBuff(IArenaBuff buff);
        public abstract void Refresh(float delta);
        public abstract void LateRefresh(float lateDelta);

        public virtual void FixedRefresh(float fixedDelta) { }
    }
}
