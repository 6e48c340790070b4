/*
 * Runs a leap-and-slam spell that moves its owner along a ground path to a chosen point and then
 * hits everything around the landing spot. The execute step picks the target point, and the cast
 * phase turns the owner toward it. FinishCast then starts the dash, which fixes the start and end
 * points and derives the channel duration from the dash speed. During channeling the server slides
 * the owner horizontally along a parabola, while each client raises only the graphic holder to the
 * parabola's height. Ending the channel, or interrupting it, restores the character layer and the
 * graphic offset. The start, end, timing and height fields are shared state, which the server
 * pushes to clients by RPC.
 */
using System.Linq;
using FishNet;
using FishNet.Connection;
using FishNet.Object;
using Helper.Logger;
using Helper.Math;
using UnityEngine;
using Mathf = UnityEngine.Mathf;

namespace QuavoVan.CoreGameplay
{
    public class BuckSkill2 : HeroActiveSpell
    {
        protected BuckSkill2Data buckSkill2Data;
        [SerializeField] protected Vector3 initPosition;
        [SerializeField] protected float dashHeight;

        [SerializeField] protected float dashDistance;

        protected override void ServerSyncData(NetworkConnection connection)
        {
            base.ServerSyncData(connection);
            // Sends the in-progress dash state to a single connection after the base sync, so that
            // client can resume the arc partway through.
            TargetRpcSyncDashData(connection, initPosition, selectedPosition, currentChannelTime, channelDuration);
        }

        [TargetRpc]
        private void TargetRpcSyncDashData(NetworkConnection connection, Vector3 initPosition, Vector3 selectedPosition, int currentChannelTime, int channelDuration)
        {
            this.initPosition = initPosition;
            this.selectedPosition = selectedPosition;
            this.currentChannelTime = currentChannelTime;
            this.channelDuration = channelDuration;
            // Recomputes the distance and height locally instead of sending them, using the same
            // formula as ClientRpcSyncStartDashing.
            dashDistance = Vector3.Magnitude(selectedPosition - initPosition);
            // Heights are stored in thousandths. For example, min 500, max 2000 and a dash of 3
            // over a cast range of 6 give Lerp(0.5, 2, 0.5) = 1.25. Mathf.Lerp clamps the ratio to
            // 0..1, so longer dashes cap at the max height.
            dashHeight = Mathf.Lerp(
                buckSkill2Data.minDashHeight / 1000f,
                buckSkill2Data.maxDashHeight / 1000f,
                dashDistance / SpellData.CastRange);
        }

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            if (inputDirection.sqrMagnitude == 0)
            {
                // With no input, the owner's facing direction is used as the dash direction.
                inputDirection = SpellOwner.Transform.FaceDirection;
            }

            // normalized times magnitude equals the input itself, so the input length scales the
            // reach. An input of length 0.5 with a cast range of 8 lands 4 units ahead.
            selectedPosition = SpellOwner.Transform.Position + inputDirection.normalized * SpellData.CastRange * inputDirection.magnitude;
            selectedDirection = inputDirection;
            // Flattened to the ground plane, because the dash height comes only from the parabola.
            selectedPosition.y = 0;
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            // Is null if the data is another type, and every later buckSkill2Data access depends
            // on it.
            buckSkill2Data = spellData as BuckSkill2Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            // Re-read after the base sync, which may have replaced spellData.
            buckSkill2Data = spellData as BuckSkill2Data;
            // Outside channeling, pending cast and finish triggers are cleared so a synced spell
            // does not replay stale animations.
            if (CurrentState != (int)BaseSpellState.Channeling)
            {
                SpellOwner.ResetTriggerAnimator(SpellData.CastAnimation);
                SpellOwner.ResetTriggerAnimator(SpellData.FinishChannelAnimation);
            }
        }

        protected override void ChangeToCasting()
        {
            // finishChannelAnimationPlayed is reset here so the landing animation can play once
            // per dash.
            SpellOwner.SetRotation(MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            finishChannelAnimationPlayed = false;
            base.ChangeToCasting();
        }

        /// <summary>
        /// Does not call the base. It unlocks the cast locks, starts the dash and switches straight
        /// to Channeling.
        /// </summary>
        protected override void FinishCast()
        {
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            StartDashing();
            ChangeState((int)BaseSpellState.Channeling);
        }

        private void StartDashing()
        {
            ShowDashVfx();
            initPosition = SpellOwner.Transform.Position;
            initPosition.y = 0;
            // The end point is validated before the distance is measured, so the duration matches
            // the path actually travelled.
            selectedPosition = ValidatePosition(SpellOwner.Transform.Position, selectedPosition, SpellOwner.EntityCollider.GetBoundaryRadius());
            selectedPosition.y = 0;
            dashDistance = Vector3.Magnitude(selectedPosition - initPosition);
            // Yields milliseconds, with dashSpeed in thousandths of a unit per second. For
            // example, 4 units at dashSpeed 20000 gives 4000 / 20 = 200 ms.
            channelDuration = (int)(dashDistance * 1000 / (buckSkill2Data.dashSpeed / 1000));
            // The owner stays on the dash layer until FinishChannel or Interrupt sets it back to
            // "Character".
            SpellOwner.SetObjectLayer(buckSkill2Data.dashLayer.LayerIndex);
            if (IsServer)
            {
                // Only the server broadcasts, and clients overwrite their copies with these
                // values.
                ClientRpcSyncStartDashing(initPosition, selectedPosition,  channelDuration);
            }
        }

        protected virtual void ShowDashVfx()
        {
            RaiseShowVfx(new ShowVfxData(buckSkill2Data.dashVfxId, SpellOwner.Transform.Position, Quaternion.identity,
                spellOwner));
        }

        [ObserversRpc]
        private void ClientRpcSyncStartDashing(Vector3 initPosition, Vector3 selectedPosition, int channelDuration)
        {
            this.initPosition = initPosition;
            this.selectedPosition = selectedPosition;
            this.channelDuration = channelDuration;
            // Restarts the client clock, which ClientDashUpdate then advances each frame.
            currentChannelTime = 0;
            dashDistance = Vector3.Magnitude(selectedPosition - initPosition);
            var channelDistanceRatio = dashDistance / SpellData.CastRange;
            dashHeight = Mathf.Lerp( 
                buckSkill2Data.minDashHeight / 1000f,
                buckSkill2Data.maxDashHeight / 1000f, 
                channelDistanceRatio);
        }

        private bool finishChannelAnimationPlayed;

        protected override void ChannelingUpdate(float delta)
        {
            // finishAnimationPlayTime is treated as a percent of the channel, so 100 means the
            // moment the channel completes. The flag keeps the animation from repeating on later
            // ticks.
            if (currentChannelTime / (float)channelDuration >= buckSkill2Data.finishAnimationPlayTime / 100 && !finishChannelAnimationPlayed)
            {
                finishChannelAnimationPlayed = true;
                PlayFinishChannelAnimation();
            }
            base.ChannelingUpdate(delta);
            if (IsServer)
            {
                // Runs after the base update, so the position uses the channel time as it stands
                // after this tick.
                DashUpdate(delta);
            }
        }

        protected void Update()
        {
            // Runs every frame independently of ChannelingUpdate, so the visual arc stays smooth
            // between network updates.
            if (IsClient && CurrentState == (int)BaseSpellState.Channeling)
            {
                ClientDashUpdate(Time.deltaTime);
            }
        }

        private void ClientDashUpdate(float delta)
        {
            if (!IsHost)
            {
                // On a host the server-side channeling runs in the same process, so the clock is
                // not advanced a second time here. The clamp keeps progress at or below 1.
                currentChannelTime = (int)Mathf.Min(currentChannelTime + delta * TimeHelper.MILLISECONDS_PER_SECOND, channelDuration);    
            }
            var desiredPosition = MathParabola.Parabola(initPosition, selectedPosition, dashHeight, currentChannelTime / (float)channelDuration);
            // Only the height is applied, relative to the owner. The horizontal movement comes
            // from the server-set position.
            SpellOwner.GraphicHolder.localPosition = new Vector3(0, desiredPosition.y, 0);
        }

        [Server]
        private void DashUpdate(float delta)
        {
            var desiredPosition = MathParabola.Parabola(initPosition, selectedPosition, dashHeight, currentChannelTime / (float)channelDuration);
            // The server keeps the owner on the ground, so the arc's height is purely visual.
            desiredPosition.y = 0;
            SpellOwner.SetPosition(desiredPosition);
        }

        protected override void FinishChannel()
        {
            // Restores the normal layer before the landing hit.
            SpellOwner.SetObjectLayer(LayerMask.NameToLayer("Character"));
            ApplyAoe(SpellOwner.Transform.Position);
            ShowAoeVfx(SpellOwner.Transform.Position);
            CheckAndUnlockChannelMovement();
            CheckAndUnlockChannelRotation();
            SpellOwner.SetCastingSpell(null);
            // Clears the owner's casting spell before moving to cooldown.
            ChangeState((int)BaseSpellState.Cooldown);
            if (IsServer)
            {
                // Clients reset the graphic offset themselves, because Update stops moving it once
                // the state leaves Channeling.
                ClientRpcFinishChannel();
            }
        }

        protected virtual void ShowAoeVfx(Vector3 position)
        {
            RaiseShowVfx(new ShowVfxData(buckSkill2Data.aoeVfxId, position, Quaternion.identity));
        }

        protected virtual void ApplyAoe(Vector3 position)
        {
            // The sphere is centred on wherever the owner actually ended up.
            var entities = OverlapsSphere(position, buckSkill2Data.aoeRadius);
            if (entities == null)
            {
                return;
            }
            var validEnemies = entities.Where(entity => ValidateTarget(entity)).ToList();

            // For example, flat 100, ATK 200 and scale 150 give 100 + 200 × 1.5 = 400 damage,
            // which every target in range takes.
            var damage = SpellData.FlatDamage + SpellOwner.Stats.GetStatTotal(CharacterStatType.ATK) * (SpellData.DamageScale / 100f);
            foreach (var validEnemy in validEnemies)
            {
                ApplyDamage(damage, validEnemy);
                RaiseTakeBuffEvent(new TakeBuffData(SpellOwner,validEnemy,buckSkill2Data.buffEffectId));
            }
        }

        [ObserversRpc]
        private void ClientRpcFinishChannel()
        {
            SpellOwner.GraphicHolder.localPosition = Vector3.zero;
        }

        public override void Interrupt()
        {
            // Releases only the locks that belong to the current phase. Other states skip straight
            // to the repositioning below.
            switch ((BaseSpellState)CurrentState)
            {
                case BaseSpellState.Casting:
                    CheckAndUnlockCastMovement();
                    CheckAndUnlockCastRotation();
                    break;
                case BaseSpellState.Channeling:
                    CheckAndUnlockChannelMovement();
                    CheckAndUnlockChannelRotation();
                    break;
            }

            // Validates the move from the dash start to the current spot, so an interrupted dash
            // leaves the owner at a position that passes ValidatePosition.
            var actualCharacterPosition = ValidatePosition(initPosition, SpellOwner.Transform.Position, SpellOwner.EntityCollider.GetBoundaryRadius());
            SpellOwner.Transform.SetPosition(actualCharacterPosition);
            // The layer is reset whatever the state was.
            SpellOwner.SetObjectLayer(LayerMask.NameToLayer("Character"));
            ChangeToCooldown();
            if (IsServer)
            {
                ClientRpcInterrupt();
            }
        }

        [ObserversRpc]
        private void ClientRpcInterrupt()
        {
            SpellOwner.GraphicHolder.localPosition = Vector3.zero;
        }
    }
}
