/*
 * Contract for a spell that a character owns and that is refreshed through IUpdatable. Its state
 * is a plain int, so values from BaseSpellState, NormalAttackSpellState and RangeAttackSpellState
 * all fit, and onChangeState hands listeners an int state. Spell data comes from LoadSpellData and
 * LoadAdditionalData, and CanCast and CanCancel expose whether casting or cancelling is allowed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan
{
    public delegate void SpellStateEvent(int spellState);
    
    public interface IArenaSpell : IUpdatable
    {
        event SpellStateEvent onChangeState;
        bool IsActive { get; }
        IArenaCharacter SpellOwner { get; }
        IArenaSpellData SpellData { get; }
        int CurrentState { get; }
        int CurrentCoolDown { get; }
        int CurrentChannelTime { get; }

        void SetActive(bool value);
        void SetState(int state);
        void SetCooldown(int cooldown);
    
        bool CanCast();
        bool CanCancel();

        int GetCooldown();
        
        void LoadSpellData(IArenaSpellData spellData);
        void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalData);
        /// <summary>
        /// selectedTarget defaults to null, so a call may pass only the direction.
        /// </summary>
        void Execute(Vector3 selectedDirection, IArenaEntity selectedTarget = null);
        void ChangeState(int nextState);
        void SetSpellOwner(IArenaCharacter character);
        void Interrupt();
        bool ValidateTarget(IArenaEntity entity);
        ISpellIndicator GetIndicator();
    }
}
