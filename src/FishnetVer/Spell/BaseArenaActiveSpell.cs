/*
 * Runs an active spell through a timed state machine: Idle, then Casting, then Cooldown, then back
 * to Idle. Channeling, when it is entered through ChangeState, also ends in Cooldown. Refresh is
 * called once per tick with a delta in seconds and sends it to the update for the current state.
 * Each update scales the delta by TimeHelper.MILLISECONDS_PER_SECOND into integer timers. Entering
 * a state always goes through ChangeState, which runs that state's entry step before the base
 * class handles the change. The state and timers are SyncVars, and SetState also sends each change
 * to observers by RPC.
 */
using FishNet.Object;
using FishNet.Object.Synchronizing;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BaseArenaActiveSpell : AArenaSpell
    {
        /// <summary>
        /// Cast progress in the same scaled units as castDuration and castTriggerFrame; it is reset
        /// only when Casting is entered.
        /// </summary>
        protected int currentCastTime;
        protected int castDuration;
        protected int castTriggerFrame;
        /// <summary>
        /// Makes sure TriggerCast runs at most once per cast, even when several ticks land past the
        /// trigger frame.
        /// </summary>
        protected bool castFrameTriggered;

        protected int channelDuration;
        
        [SyncVar] public int cooldown;
        [SyncVar] public int currentState;
        [SyncVar] public int currentCooldown;
        [SyncVar] public int currentChannelTime;
        
        public override int CurrentState => currentState;
        public override int CurrentCoolDown => currentCooldown;
        public override int CurrentChannelTime => currentChannelTime;

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            // Idle has no entry step, so loading data only resets the state and leaves the timers
            // as they were.
            base.LoadSpellData(spellData);
            //Move to idle state
            ChangeState((int)BaseSpellState.Idle);
        }

        public override bool CanCancel()
        {
            // A cancel is allowed only during Casting. Channeling and Cooldown can never be
            // cancelled here.
            return SpellData.AbleToCancelWhileExecuting && CurrentState == (int)BaseSpellState.Casting;
        }

        public override void Execute(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            base.Execute(inputDirection, inputTarget);
            // The owner holds this spell as its current cast until FinishCast or FinishChannel
            // clears it.
            SpellOwner.SetCastingSpell(this);
            ChangeState((int)BaseSpellState.Casting);
        }

        public override void ChangeState(int nextState)
        {
            switch ((BaseSpellState)nextState)
            {
                case BaseSpellState.Casting:
                    ChangeToCasting();
                    break;
                case BaseSpellState.Channeling:
                    ChangeToChanneling();
                    break;
                case BaseSpellState.Cooldown:
                    ChangeToCooldown();
                    break;
                case BaseSpellState.Idle:
                    break;
            }
            // The entry step runs before the base change, so durations and the cooldown are
            // already set when the new state is applied.
            base.ChangeState(nextState);
        }

        public override void Refresh(float delta)
        {
            switch ((BaseSpellState)CurrentState)
            {
                case BaseSpellState.Idle:
                    IdleUpdate(delta);
                    break;
                case BaseSpellState.Casting:
                    CastingUpdate(delta);
                    break;
                case BaseSpellState.Channeling:
                    ChannelingUpdate(delta);
                    break;
                case BaseSpellState.Cooldown:
                    CoolDownUpdate(delta);
                    break;
            }
        }

        protected virtual void IdleUpdate(float delta)
        {
        }

        protected virtual void CastingUpdate(float delta)
        {
            // Clamping with Min makes the equality check below reachable. For example, with
            // castDuration 500 and castTriggerFrame 300, 290 plus 16 becomes 306 and the trigger
            // fires. Later, 495 plus 16 is clamped to 500 and the cast finishes. The int cast
            // drops the fraction on every tick.
            currentCastTime = (int)Mathf.Min(currentCastTime + delta * TimeHelper.MILLISECONDS_PER_SECOND, castDuration);
            // The trigger is checked before the finish, so a step that jumps past both still fires
            // TriggerCast first. If castTriggerFrame is larger than castDuration, the trigger
            // never fires.
            if (currentCastTime >= castTriggerFrame && !castFrameTriggered)
            {
                TriggerCast();
                castFrameTriggered = true;
            }

            if (currentCastTime == castDuration)
            {
                FinishCast();
            }
        }

        protected virtual void ChannelingUpdate(float delta)
        {
            currentChannelTime = (int) Mathf.Min(currentChannelTime + (delta * TimeHelper.MILLISECONDS_PER_SECOND), channelDuration);
            if (currentChannelTime == channelDuration)
            {
                FinishChannel();
            }
        }

        protected virtual void FinishCast()
        {
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            
            // This runs before the Cooldown change, so the owner is free again when the cooldown
            // starts.
            SpellOwner.SetCastingSpell(null);
            ChangeState((int)BaseSpellState.Cooldown);
        }

        protected virtual void FinishChannel()
        {
            PlayFinishChannelAnimation();
            
            CheckAndUnlockChannelMovement();
            CheckAndUnlockChannelRotation();
            
            SpellOwner.SetCastingSpell(null);
            ChangeState((int)BaseSpellState.Cooldown);
        }

        protected virtual void TriggerCast()
        {
            PlayFinishCastAnimation();
        }

        protected virtual void CoolDownUpdate(float delta)
        {
            // The value is clamped at 0 so the check below can end the cooldown. For example, 10
            // minus 16 gives 0, and the spell returns to Idle on the same tick.
            SetCooldown((int)Mathf.Max(currentCooldown - (delta * TimeHelper.MILLISECONDS_PER_SECOND), 0));
            if (CurrentCoolDown == 0)
            {
                ChangeState((int)BaseSpellState.Idle);
            }
        }

        protected virtual void ChangeToCasting()
        {
            castDuration = SpellData.CastDuration;
            castTriggerFrame = SpellData.CastTriggerFrame;
            castFrameTriggered = false;
            currentCastTime = 0;
            CheckAndLockCastMovement();
            CheckAndLockCastRotation();
            PlayCastAnimation();
        }

        protected virtual void ChangeToChanneling()
        {
            channelDuration = SpellData.ChannelDuration;
            currentChannelTime = 0;
            CheckAndLockChannelMovement();
            CheckAndLockChannelRotation();
            PlayChannelAnimation();
        }

        protected virtual void PlayChannelAnimation()
        {
            if(string.IsNullOrEmpty(SpellData.ChannelAnimation))
                return;
            SpellOwner.TriggerAnimator(SpellData.ChannelAnimation);
        }

        protected virtual void PlayFinishChannelAnimation()
        {
            if(string.IsNullOrEmpty(SpellData.FinishChannelAnimation))
                return;
            SpellOwner.TriggerAnimator(SpellData.FinishChannelAnimation);
        }
        
        protected virtual void PlayCastAnimation()
        {
            if(string.IsNullOrEmpty(SpellData.CastAnimation))
                return;
            SpellOwner.TriggerAnimator(SpellData.CastAnimation);
        }

        protected virtual void PlayFinishCastAnimation()
        {
            if(string.IsNullOrEmpty(SpellData.FinishCastAnimation))
                return;
            SpellOwner.TriggerAnimator(SpellData.FinishCastAnimation);
        }

        protected virtual void ChangeToCooldown()
        {
            // Uses the stat-scaled value from GetCooldown, so the cooldown starts at its full
            // length.
            SetCooldown(GetCooldown());
        }

        public override bool CanCast()
        {
            // A new cast can start only from Idle, so a spell that is casting, channeling or
            // cooling down is refused.
            return CurrentState == (int)BaseSpellState.Idle;
        }

        public override int GetCooldown()
        {
            // Only the server recomputes the cooldown, and it writes the SyncVar. Clients return
            // the last synced value. For example, 6000 divided by a rate of 1.2 gives 5000, so a
            // higher rate means a shorter cooldown.
            if(IsServer)
            {
                float cdRate = SpellOwner.Stats.GetStatTotal(CharacterStatType.SkillCdRate);
                cooldown = (int)(SpellData.Cooldown / cdRate);
            }
            return cooldown;
        }
        
        public override void SetCooldown(int cooldown) {
            currentCooldown = cooldown;
        }
        
        public override void SetState(int state) {
            currentState = state;
            // The event is raised locally first. On the server the RPC below then raises it on
            // each observer as well.
            RaiseStateChanged(state);
            if (IsServer)
            {
                ClientRpcSetState(state);
            }
        }
        
        [ObserversRpc]
        private void ClientRpcSetState(int state) {
            RaiseStateChanged(state);
        }
        
        protected virtual void ApplyDamage(float inputDamage, IArenaEntity entity)
        {
            // Entities that cannot be attacked, or cannot take damage right now, are skipped and
            // no event is raised.
            if(!(entity is IArenaAttackableEntity target))
                return;
            if(!target.CanTakeDamage())
                return;
            
            // The damage is passed through the target's ReduceDamage and floored at 0, so a
            // negative amount is never sent. Both flags are sent as false.
            RaiseTakeDamageEvent(new TakeDamageData(
                this.SpellOwner,
                entity,
                Mathf.Max(0, target.ReduceDamage(inputDamage)),
                false,
                false));
        }
    }
}
