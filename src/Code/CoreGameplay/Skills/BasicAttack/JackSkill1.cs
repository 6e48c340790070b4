/*
 * Sends the hero's head out as a projectile that circles the hero while the spell channels and
 * damages valid targets it touches. TriggerCast hides the body's head and spawns the head
 * projectile. Each channel update then places the head on a ring whose radius and angular speed
 * SwitchOrbitRadius tweens, and recasting during the orbit moves it to the next ring.
 * FinishChannel sets isFinishSkill, after which updates pull the head home and, after
 * goToNeckDuration milliseconds, remove it, unlock skills and enter Cooldown.
 */
using DG.Tweening;
using Helper.Logger;
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class JackSkill1 : BaseJackSkill
    {
        protected JackSkill1Data jackSkill1Data;
        protected IArenaProjectile jackHead;

        /// <summary>
        /// Only z is written, holding the tweened radius, so the head sits that far from the hero
        /// in the direction currentOrbitAngle gives around the Y axis.
        /// </summary>
        private Vector3 orbitRotationDirection = Vector3.zero;
        /// <summary>
        /// -1 means no ring is chosen yet, which makes the first switch tween from zero.
        /// </summary>
        private int currentOrbitIndex = 0;
        private Tweener changeRadiusTween;
        private Tweener changeSpeedTween;

        private bool isFinishSkill;
        private float currentOrbitRadius;
        private float currentOrbitSpeed;
        private float currentOrbitAngle;
        private int moveHeadToBodyTime;

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            jackSkill1Data = spellData as JackSkill1Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            jackSkill1Data = spellData as JackSkill1Data;
        }
        public override bool AbleToRecast()
        {
            return currentState == (int)BaseSpellState.Channeling && !isFinishSkill;
        }
        public override void Execute(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            // While the orbit is active a recast only advances the ring; base.Execute is not
            // reached, so no new cast starts.
            if (currentState == (int)BaseSpellState.Channeling && !isFinishSkill)
            {
                SwitchOrbitRadius();
                return;
            }
            base.Execute(inputDirection, inputTarget);
        }
        public override bool CanCast()
        {
            return (currentState == (int)BaseSpellState.Idle
            || (currentState == (int)BaseSpellState.Channeling && !isFinishSkill))
            && !this.IsLocked;
        }
        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            // Input is ignored: the head always launches from the hero's position along its
            // facing, with no target.
            selectedDirection = spellOwner.Transform.FaceDirection;
            selectedPosition = spellOwner.Transform.Position;
            selectedTarget = null;
        }
        protected override void ChangeToCasting()
        {
            // Reset so the SwitchOrbitRadius call in LaunchHead grows the orbit from 0 to the
            // first ring.
            currentOrbitIndex = -1;
            isFinishSkill = false;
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
            // Base FinishCast isn't called; movement and rotation come back and the spell goes
            // straight to Channeling while the head orbits.
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            ChangeState((int)BaseSpellState.Channeling);
        }
        protected override void ChangeToChanneling()
        {
            base.ChangeToChanneling();
        }
        protected override void ChannelingUpdate(float delta)
        {
            // Once the return has begun, only the move home runs; the base channel update and the
            // orbit are skipped.
            if (isFinishSkill)
            {
                UpdateMoveHeadToBody(delta);
                return;
            }
            base.ChannelingUpdate(delta);
            UpdateJackHead(delta);
        }
        private void UpdateMoveHeadToBody(float delta)
        {
            // Frame seconds become milliseconds, and the sum is truncated to int.
            moveHeadToBodyTime = (int)Mathf.Min(moveHeadToBodyTime + delta * TimeHelper.MILLISECONDS_PER_SECOND, jackSkill1Data.goToNeckDuration);
            // Lerping from the head's current position covers a growing share of the remaining gap
            // each frame and lands on the body when the ratio reaches 1; with a duration of 500
            // and 100 ms elapsed the ratio is 0.2. The clamp above makes the equality check below
            // exact.
            jackHead.SetPosition(Vector3.Lerp(jackHead.Transform.Position, spellOwner.Transform.Position, (float)moveHeadToBodyTime / (float)jackSkill1Data.goToNeckDuration));
            jackHead.SetRotation(spellOwner.Transform.Rotation);
            if (moveHeadToBodyTime == jackSkill1Data.goToNeckDuration)
            {
                spellOwner.SetCastingSpell(null);
                jackHero.ShowHead();
                jackHead.SetRemoved();
                jackHero.UnlockSkills();
                ChangeState((int)BaseSpellState.Cooldown);
            }
        }
        /// <summary>
        /// Base FinishChannel isn't called, so the state stays Channeling during the return and
        /// changes to Cooldown in UpdateMoveHeadToBody. isFinishSkill also makes AbleToRecast and
        /// CanCast refuse recasts.
        /// </summary>
        protected override void FinishChannel()
        {
            moveHeadToBodyTime = 0;
            isFinishSkill = true;
            PlayFinishChannelAnimation();
            CheckAndUnlockChannelMovement();
            CheckAndUnlockChannelRotation();
        }
        private void UpdateJackHead(float delta)
        {
            if (jackHead == null)
            {
                return;
            }

            // The step is speed times seconds, reduced modulo 360, added to the running angle; a
            // tweened speed of 180 (180000 in data) moves the head 18 degrees in a 0.1 s frame.
            currentOrbitAngle += currentOrbitSpeed * delta % 360;
            jackHead.SetPosition(spellOwner.Transform.Position + Quaternion.Euler(0f, currentOrbitAngle, 0f) * orbitRotationDirection);
            jackHead.SetRotation(Quaternion.LookRotation(spellOwner.Transform.Position - jackHead.Transform.Position, Vector3.up));
        }
        private void LaunchHead()
        {
            jackHero.HideHead();
            CreateHead(new SpellExecuteData { selectedDirection = selectedDirection, selectedTarget = selectedTarget });
            SwitchOrbitRadius();
        }
        private void CreateHead(SpellExecuteData spellExecuteData)
        {
            Vector3 selectedDirection = spellExecuteData.selectedDirection;
            Vector3 projectileOffsetPosition = GetProjectileOffsetPosition(selectedDirection, jackSkill1Data.launchHeadPositionOffset);
            Vector3 spawnPosition = spellOwner.Transform.Position + projectileOffsetPosition;
            Quaternion projectileRotation = MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection);
            IProjectileData projectileData = AContentProvider.Instance.GetProjectileData(jackSkill1Data.headProjectileID);

            IArenaProjectile instance = AGameController.Instance.CreateProjectile(projectileData.EntityLogicController, spawnPosition, projectileRotation);
            if (instance == null) return;
            instance.LoadProjectileData(projectileData);
            instance.onDie += OnProjectileDie;

            instance.EntityCollider.ColliderDetector.onTriggerEnter += OnProjectileTriggerHit;
            instance.Initialize(spawnPosition, projectileRotation);
            // Lifetime and speed are set to -1; the head's position is set every frame by
            // UpdateJackHead instead.
            instance.SetCurrentLifeTime(-1);
            instance.SetCurrentSpeed(-1);
            AGameController.Instance.AddEntityToManager(instance);
            instance.SetActivated(true);

            jackHead = instance;
        }
        private void OnProjectileTriggerHit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            if (!collider.TryGetComponent<IEntityColliderDetector>(out IEntityColliderDetector entityDetector)) { return; }
            // The collider must lead through its detector's actor to an IArenaEntity; each new
            // trigger entry deals damage again.
            if (!entityDetector.GetActor().TryGetComponent<IArenaEntity>(out IArenaEntity entity)) { return; }
            //check character state
            if (!ValidateTarget(entity)) { return; }
            //should apply effects
            ApplyEffect(entity, jackHead);
        }
        private void ApplyEffect(IArenaEntity entity, IArenaProjectile projectile)
        {
            // Attackable entities that can't take damage get neither VFX nor damage; entities that
            // aren't attackable still reach ApplyDamage.
            if (entity is IArenaAttackableEntity attackableEntity && !attackableEntity.CanTakeDamage()) { return; }
            float statTotal = spellOwner.Stats.GetStatTotal(CharacterStatType.ATK);
            // FlatDamage 50, ATK 200 and DamageScale 200 give 50 + 200 × 2 = 450.
            float realDamage = SpellData.FlatDamage + statTotal * (SpellData.DamageScale / 100);
            ShowHitVfx(projectile.Transform.Position);
            ApplyDamage(realDamage, entity);
        }

        private void ShowHitVfx(Vector3 position)
        {
            RaiseShowVfx(new ShowVfxData(jackSkill1Data.hitVfxId, position, Quaternion.identity));
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            jackHead = null;
        }
        private void SwitchOrbitRadius()
        {
            float oldDistance = currentOrbitIndex == -1 ? 0 : jackSkill1Data.orbitDistances[currentOrbitIndex];
            float oldSpeed = currentOrbitIndex == -1 ? 0 : jackSkill1Data.orbitSpeeds[currentOrbitIndex];
            currentOrbitIndex++;
            // The wrap uses orbitDistances.Length, so orbitSpeeds needs at least as many entries.
            if (currentOrbitIndex >= jackSkill1Data.orbitDistances.Length)
            {
                currentOrbitIndex = 0;
            }
            if (changeRadiusTween != null && changeRadiusTween.IsPlaying())
            {
                changeRadiusTween.Kill();
            }
            // Duration is in milliseconds and values are divided by 1000: orbitDistances {2000,
            // 4000} give radii 2, then 4, then 2 again on the next recast. A tween still playing
            // is killed first so two tweens never write the radius at once.
            changeRadiusTween = DOVirtual.Float(oldDistance, jackSkill1Data.orbitDistances[currentOrbitIndex], jackSkill1Data.changeOrbitDuration / 1000f, value =>
            {
                currentOrbitRadius = value / 1000;
                orbitRotationDirection.z = currentOrbitRadius;
            });
            if (changeSpeedTween != null && changeSpeedTween.IsPlaying())
            {
                changeSpeedTween.Kill();
            }
            changeSpeedTween = DOVirtual.Float(oldSpeed, jackSkill1Data.orbitSpeeds[currentOrbitIndex], jackSkill1Data.changeOrbitDuration / 1000f, (value) =>
            {
                currentOrbitSpeed = value / 1000;
            });
        }

        public override void Interrupt()
        {
            base.Interrupt();
            // Interrupted before the cast frame fired, the spell restores movement and rotation
            // and goes straight to Cooldown.
            if (currentState == (int)BaseSpellState.Casting && !castFrameTriggered)
            {
                CheckAndUnlockCastMovement();
                CheckAndUnlockCastRotation();
                ChangeState((int)BaseSpellState.Cooldown);
            }
        }
    }
}
