/*
 * Abstract networked base for a character's boolean status flags, such as the lock-movement,
 * lock-rotation and stun presets in Const. Status modifiers are added and removed singly or in
 * batches, and a status can be read directly or awaited as a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FishNet.Object;

namespace QuavoVan
{
    public abstract class ACharacterStatusController : NetworkBehaviour, ICharacterStatuses
    {
        public abstract void AddStatusModifier(CharacterStatusModifier modifier);
        public abstract void AddStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers);
        public abstract bool GetStatusValue(CharacterStatusType status);
        /// <summary>
        /// Async counterpart of GetStatusValue; how it waits is left to the subclass.
        /// </summary>
        public abstract Task<bool> GetStatusValueAsync(CharacterStatusType status);
        public abstract void Initialize();
        public abstract void RemoveStatusModifier(CharacterStatusModifier modifier);
        public abstract void RemoveStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers);
    }
}
