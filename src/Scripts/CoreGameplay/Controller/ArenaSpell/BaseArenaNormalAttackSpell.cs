/*
 * Runs a normal attack as a cycle of three states: Idle, then Casting, then Cooldown, then back to
 * Idle. Refresh advances the cycle each frame, with delta in seconds. Durations are integer
 * milliseconds from SpellData, divided by the owner's attack speed, so faster attackers cast and
 * recover sooner. Casting locks movement and rotation and fires TriggerCast once at the trigger
 * frame so subclasses can deliver the hit. The locks are released on finish or interrupt. State
 * and cooldown fields are SyncVars, and state changes made on the server are also pushed to
 * observers through an RPC.
 */
using System;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using Helper.Logger;
using Helper.Math;
using UnityEngine;
namespace QuavoVan.CoreGameplay
{
    public class BaseArenaNormalAttackSpell : AArenaSpell
    {
        [SyncVar]
        public int cooldown;

        public override int CurrentState => currentState;

        [SyncVar]
        public int currentState;

        public override int CurrentCoolDown => currentCooldown;

        [SyncVar]
        public int currentCooldown;

        public override int CurrentChannelTime { get; }

        protected int currentCastTime;

        protected int castDuration;

        protected int castTriggerFrame;

        protected bool castFrameTriggered;

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            base.LoadSpellData(spellData);

            ChangeState((int)NormalAttackSpellState.Idle);
        }

        public override void Execute(Vector3 selectedDirection, IArenaEntity selectedTarget = null)
        {
            base.Execute(selectedDirection, selectedTarget);
            // The owner is marked as casting this spell before Casting locks movement; FinishCast
            // clears it again.
            SpellOwner.SetCastingSpell(this);
            ChangeState((int)NormalAttackSpellState.Casting);
        }

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            // With no input direction the attack aims at the nearest entity, falling back to the
            // owner's facing when there is none; a given direction keeps whatever target was
            // passed in.
            if (inputDirection.sqrMagnitude == 0)
            {
                inputTarget = FindNearestEntity();
                if (inputTarget == null)
                {
                    inputDirection = SpellOwner.Transform.FaceDirection;
                }
                else
                {
                    inputDirection = Vector3.Normalize(inputTarget.Transform.Position - SpellOwner.Transform.Position);
                }
            }

            this.selectedDirection = inputDirection;
            this.selectedTarget = inputTarget;
            // Only the height of the stored position is zeroed here; its x and z are left
            // unchanged.
            this.selectedPosition.y = 0;
        }

        public override void Interrupt()
        {
            base.Interrupt();
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();

            // Calls ChangeToCooldown directly rather than ChangeState, so base.ChangeState is not
            // invoked from here.
            ChangeToCooldown();
        }

        public override int GetCooldown()
        {
            var attackSpeed = SpellOwner.Stats.GetStatTotal(CharacterStatType.AtkSpeed);
            // Writes the scaled value into the synced cooldown field as well as returning it; a
            // 1000 ms cooldown at attack speed 1.5 gives (int)666.67 = 666.
            cooldown = (int)(SpellData.Cooldown / attackSpeed);
            return cooldown;
        }

        public override bool CanCast()
        {
            return CurrentState == (int)NormalAttackSpellState.Idle;
        }
        public override bool CanCancel()
        {
            return CurrentState == (int)NormalAttackSpellState.Casting;
        }

        public override void ChangeState(int nextState)
        {
            switch ((NormalAttackSpellState)nextState)
            {
                case NormalAttackSpellState.Casting:
                    ChangeToCasting();
                    break;
                case NormalAttackSpellState.Cooldown:
                    ChangeToCooldown();
                    break;
                case NormalAttackSpellState.Idle:
                    break;
            }
            base.ChangeState(nextState);
        }

        protected virtual void ChangeToCasting()
        {
            var attackSpeed = SpellOwner.Stats.GetStatTotal(CharacterStatType.AtkSpeed);

            // CastDuration 600 and CastTriggerFrame 300 at attack speed 1.5 give 400 ms and 200
            // ms, keeping the trigger at the same fraction of the cast.
            castDuration = (int)(SpellData.CastDuration / attackSpeed);
            castTriggerFrame = (int)(SpellData.CastTriggerFrame / attackSpeed);

            FaceToTarget();
            CheckAndLockCastMovement();
            CheckAndLockCastRotation();
            PlayCastAnimation();

            castFrameTriggered = false;
            currentCastTime = 0;
        }

        protected virtual void FaceToTarget()
        {
            SpellOwner.SetRotation(MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            // The owner is turned at once, then asked to keep facing the target, or the direction
            // when there is no target, with a hold argument of 1.
            if (selectedTarget != null)
            {
                (spellOwner as IArenaHero).FaceToEntityForAWhile(selectedTarget, 1f);
            }
            else
            {
                (spellOwner as IArenaHero).FaceToDirectionForAWhile(selectedDirection, 1f);
            }
        }

        protected virtual void PlayCastAnimation()
        {
            if (string.IsNullOrEmpty(SpellData.CastAnimation))
            {
                return;
            }
            var attackSpeed = SpellOwner.Stats.GetStatTotal(CharacterStatType.AtkSpeed);
            // The animator float named after the clip plus "_speed", such as Attack_speed for
            // Attack, is set to the attack speed so the clip keeps pace with the shortened cast.
            SpellOwner.SetFloatAnimator(SpellData.CastAnimation + "_speed", attackSpeed);
            SpellOwner.TriggerAnimator(SpellData.CastAnimation);
        }

        protected virtual void ChangeToCooldown()
        {
            SetCooldown(GetCooldown());
        }

        public override void Refresh(float delta)
        {
            switch ((NormalAttackSpellState)currentState)
            {
                case NormalAttackSpellState.Idle:
                    IdleUpdate(delta);
                    break;
                case NormalAttackSpellState.Casting:
                    CastingUpdate(delta);
                    break;
                case NormalAttackSpellState.Cooldown:
                    CooldownUpdate(delta);
                    break;
            }
        }

        protected virtual void IdleUpdate(float delta) { }

        protected virtual void CastingUpdate(float delta)
        {
            // Delta seconds become milliseconds truncated to int each tick, so 0.0167 s adds 16
            // ms; the clamp lets the equality test below end the cast exactly at castDuration.
            currentCastTime = (int)Mathf.Min(currentCastTime + delta * TimeHelper.MILLISECONDS_PER_SECOND, castDuration);

            // This check runs before the finish test, so a trigger frame equal to the duration
            // still fires on the final tick, once per cast.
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

        protected virtual void FinishCast()
        {
            SpellOwner.SetCastingSpell(null);
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();

            ChangeState((int)NormalAttackSpellState.Cooldown);
        }

        protected virtual void TriggerCast()
        {
            PlayFinishCastAnimation();
        }

        protected virtual void PlayFinishCastAnimation()
        {
            if (string.IsNullOrEmpty(SpellData.FinishCastAnimation))
            {
                return;
            }
            var attackSpeed = SpellOwner.Stats.GetStatTotal(CharacterStatType.AtkSpeed);
            SpellOwner.SetFloatAnimator(SpellData.FinishCastAnimation + "_speed", attackSpeed);
            SpellOwner.TriggerAnimator(SpellData.FinishCastAnimation);
        }

        protected virtual void CooldownUpdate(float delta)
        {
            // Counts down in milliseconds, never below zero, and returns to Idle on the tick it
            // reaches zero.
            SetCooldown((int)Mathf.Max(currentCooldown - delta * TimeHelper.MILLISECONDS_PER_SECOND, 0));
            if (CurrentCoolDown == 0)
            {
                ChangeState((int)NormalAttackSpellState.Idle);
            }
        }

        public override void SetState(int state)
        {
            currentState = state;
            RaiseStateChanged(state);

            // currentState is also a SyncVar; the RPC lets observers raise the state-changed event
            // on their side.
            if (IsServer)
            {
                ClientRpcSetState(state);
            }
        }

        [ObserversRpc]
        void ClientRpcSetState(int state)
        {
            RaiseStateChanged(state);
        }

        public override void SetCooldown(int cooldown)
        {
            currentCooldown = cooldown;
        }

        protected bool CalculateMiss(float rate)
        {
            // True when a random draw between 0 and 1 falls below the given rate.
            return MathHelper.Random(0, 1f) < rate;
        }

        protected bool CalculateCrit(float critRate)
        {
            return MathHelper.Random(0, 1f) < critRate;
        }

        public override bool ValidateTarget(IArenaEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            // Static map props are accepted before the base checks run, so they can always be hit.
            if (entity is IStaticMapProp)
            {
                return true;
            }

            return base.ValidateTarget(entity);
        }

        protected virtual float GetAttackDamage()
        {
            return SpellOwner.GetAttackDamage();
        }
    }
}
