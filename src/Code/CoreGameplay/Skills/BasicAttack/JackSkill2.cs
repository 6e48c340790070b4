/*
 * Throws the hero's head in a line; the first valid entity it enters gets a buff and carries the
 * head for that buff's duration, then the head flies back and the channel ends. ProcessExecuteData
 * aims at the given target, else the nearest one, else the facing, and TriggerCast locks other
 * skills and spawns the head. Channel updates count down the attachment or move the head home.
 * OnHeadFinishJourney starts the return and is called when the timer ends, the carried target dies
 * or the head reports its journey done.
 */
using Helper.Logger;
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class JackSkill2 : BaseJackSkill
    {
        protected JackSkill2Data jackSkill2Data;
        protected JackSkill2Head jackHead;

        [SerializeField] private bool isHeadTurningBackToNeck;
        [SerializeField] private int moveHeadToBodyTime;

        [Space]
        private IArenaEntity attachingTarget;
        [SerializeField] private bool isAttachingToTarget;
        [SerializeField] private int attachingTime;

        /// <summary>
        /// Only the death of the carried target cuts the attachment short.
        /// </summary>
        protected override void OnCharacterDie(object obj)
        {
            CharacterDieData characterDieData = (CharacterDieData)obj;
            if (attachingTarget == characterDieData.victim)
            {
                OnHeadFinishJourney();
            }
        }
        public override void LoadSpellData(IArenaSpellData spellData)
        {
            jackSkill2Data = spellData as JackSkill2Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            jackSkill2Data = spellData as JackSkill2Data;
        }
        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            if (inputTarget == null)
            {
                inputTarget = FindNearestEntity();
            }
            // A nonzero input direction wins; the target only supplies a direction when none was
            // given, and it isn't stored.
            if (inputDirection.sqrMagnitude == 0 && inputTarget != null)
            {
                inputDirection = inputTarget.Transform.Position - spellOwner.Transform.Position;
            }
            else if (inputDirection.sqrMagnitude == 0)
            {
                inputDirection = spellOwner.Transform.FaceDirection;
            }
            // Not normalized here; CreateHead normalizes it.
            selectedDirection = inputDirection;
        }
        protected override void ChangeToCasting()
        {
            isHeadTurningBackToNeck = false;
            // Turns the hero toward the throw before casting starts.
            spellOwner.SetRotation(MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            base.ChangeToCasting();
        }
        protected override void TriggerCast()
        {
            base.TriggerCast();
            jackHero.LockOtherSkills(this);
            LaunchHead();
        }
        protected override void FinishCast()
        {
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            ChangeState((int)BaseSpellState.Channeling);
        }
        protected override void ChannelingUpdate(float delta)
        {
            // No base channel update runs, so here the channel ends when UpdateMoveHeadToBody
            // brings the head back.
            if (isHeadTurningBackToNeck)
            {
                UpdateMoveHeadToBody(delta);
            }
            if (isAttachingToTarget)
            {
                UpdateAttachingTarget(delta);
            }
        }

        /// <summary>
        /// Unlocks the skills TriggerCast locked before the base finishes the channel.
        /// </summary>
        protected override void FinishChannel()
        {
            moveHeadToBodyTime = 0;
            jackHero.UnlockSkills();
            base.FinishChannel();
        }
        private void UpdateMoveHeadToBody(float delta)
        {
            moveHeadToBodyTime = (int)Mathf.Min(moveHeadToBodyTime + delta * TimeHelper.MILLISECONDS_PER_SECOND, jackSkill2Data.goToNeckDuration);
            float moveHeadTimeRatio = (float)moveHeadToBodyTime / jackSkill2Data.goToNeckDuration;
            // Lerps a growing share of the remaining gap; goToNeckDuration 400 with a 0.1 s first
            // frame gives ratio 0.25.
            jackHead.SetPosition(Vector3.Lerp(jackHead.Transform.Position, spellOwner.Transform.Position, moveHeadTimeRatio));
            jackHead.SetRotation(spellOwner.Transform.Rotation);
            if (moveHeadToBodyTime == jackSkill2Data.goToNeckDuration)
            {
                jackHero.ShowHead();
                jackHead.SetRemoved();
                FinishChannel();
            }
        }
        private void UpdateAttachingTarget(float delta)
        {
            // Counts down in milliseconds: a 2000 duration and a 0.5 s frame leave 1500.
            attachingTime = (int)Mathf.Max(attachingTime - delta * TimeHelper.MILLISECONDS_PER_SECOND, 0);
            if (attachingTime == 0)
            {
                isAttachingToTarget = false;
                OnHeadFinishJourney();
            }
        }
        private void LaunchHead()
        {
            jackHero.HideHead();
            CreateHead(new SpellExecuteData { selectedDirection = selectedDirection });
        }
        private void CreateHead(SpellExecuteData spellExecuteData)
        {
            Vector3 selectedDirection = spellExecuteData.selectedDirection.normalized;
            Vector3 projectileOffsetPosition = GetProjectileOffsetPosition(selectedDirection, jackSkill2Data.launchHeadPositionOffset);
            Vector3 spawnPosition = spellOwner.Transform.Position + projectileOffsetPosition;
            Quaternion projectileRotation = MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection);
            IProjectileData projectileData = AContentProvider.Instance.GetProjectileData(jackSkill2Data.headProjectileID);


            IArenaProjectile instance = AGameController.Instance.CreateProjectile(projectileData.EntityLogicController, spawnPosition, projectileRotation);
            if (instance == null) return;
            instance.LoadProjectileData(projectileData);
            instance.onDie += OnProjectileDie;
            instance.EntityCollider.ColliderDetector.onTriggerEnter += OnProjectileTriggerHit;
            instance.Initialize(spawnPosition, projectileRotation);
            // Here the head flies on its own at headFlySpeed for headFlyLifeTime.
            instance.SetCurrentLifeTime(jackSkill2Data.headFlyLifeTime);
            instance.SetCurrentSpeed(jackSkill2Data.headFlySpeed);

            // The cast requires a JackSkill2Head; any other projectile type throws
            // InvalidCastException.
            jackHead = (JackSkill2Head)instance;
            // Assigned with =, replacing any earlier handler on this head.
            jackHead.onFinishJourney = OnHeadFinishJourney;

            AGameController.Instance.AddEntityToManager(instance);
            instance.SetActivated(true);
        }
        private void OnHeadFinishJourney()
        {
            isHeadTurningBackToNeck = true;
            isAttachingToTarget = false;
            attachingTarget = null;
            // The attach state is cleared first so the timer and OnCharacterDie can't start a
            // second return.
            jackHead.TurnBackToNeck();
        }
        private void OnProjectileTriggerHit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            // Once attached or returning, further hits are ignored, so one entity at most is
            // caught per throw.
            if (isHeadTurningBackToNeck || isAttachingToTarget)
            {
                return;
            }
            if (!collider.TryGetComponent<IEntityColliderDetector>(out IEntityColliderDetector entityDetector)) { return; }
            if (!entityDetector.GetActor().TryGetComponent<IArenaEntity>(out IArenaEntity entity)) { return; }
            //check character state
            if (!ValidateTarget(entity)) { return; }
            //should apply effects
            collisionDetector.GetActor().TryGetComponent<IArenaProjectile>(out IArenaProjectile projectile);
            ApplyEffect(entity, projectile);
        }
        private void ApplyEffect(IArenaEntity entity, IArenaProjectile projectile)
        {
            IArenaBuffData buffData = AContentProvider.Instance.GetBuffData(jackSkill2Data.applyBuffId);
            // The buff's Duration, counted in milliseconds by UpdateAttachingTarget, sets how long
            // the head stays on.
            attachingTime = buffData.Duration;
            attachingTarget = entity;
            jackHead.AttachToTarget(entity as ArenaEntity);
            RaiseTakeBuffEvent(new TakeBuffData(spellOwner, entity, jackSkill2Data.applyBuffId));
            isAttachingToTarget = true;
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            jackHead = null;
        }
    }
}
