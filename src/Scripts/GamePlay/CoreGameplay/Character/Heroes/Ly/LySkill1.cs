/*
 * Throws the hero's sword forward, damages valid targets it touches, then pulls it back to the
 * owner. TriggerCast hides the held sword and spawns a sword projectile, and FinishCast moves the
 * spell into channeling instead of ending it. When the projectile reports the end of its journey,
 * ChannelingUpdate lerps it from where it stopped back to the owner over swordGoBackDuration. It
 * then shows the held sword, removes the projectile and finishes the channel. While the spell is
 * active, it listens for the owner's death and removes the sword if that happens.
 */
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LySkill1 : HeroActiveSpell
    {
        protected LySkill1Data lySkill1Data;
        /// <summary>
        /// The live sword projectile; OnProjectileDie clears it.
        /// </summary>
        protected LySwordProjectile lySword;
        /// <summary>
        /// Set when the sword turns back; until then ChannelingUpdate does nothing.
        /// </summary>
        protected bool isSwordTurnBackToHand;
        /// <summary>
        /// Elapsed return time in milliseconds, clamped to swordGoBackDuration.
        /// </summary>
        protected int moveSwordToHandTime;

        private LyHero lyHero;
        /// <summary>
        /// Where the sword was when it turned back; this is the start of the return lerp.
        /// </summary>
        private Vector3 swordMoveBackInitPosition;

        protected override void DoSetSpellOwner(IArenaCharacter character)
        {
            base.DoSetSpellOwner(character);
            if (character != null)
            {
                // lyHero stays null if the owner is not a LyHero.
                lyHero = character as LyHero;
            }
        }


        public override void SetActive(bool value)
        {
            base.SetActive(value);
            // Registering on activation and removing on deactivation ties the death listener to
            // the active period.
            if (value)
            {
                CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.CharacterDie, OnCharacterDie);
            }
            else
            {
                CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.CharacterDie, OnCharacterDie);
            }
        }

        private void OnCharacterDie(object obj)
        {
            var dieData = (CharacterDieData)obj;
            // Deaths of other characters are ignored.
            if (dieData.victim != SpellOwner)
            {
                return;
            }
            InterruptSkill();
        }

        private void InterruptSkill()
        {
            // Nothing to remove once the sword has already died.
            if(lySword == null)
            {
                return;
            }

            lySword.SetRemoved();
        }


        public override void LoadSpellData(IArenaSpellData spellData)
        {
            lySkill1Data = spellData as LySkill1Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            lySkill1Data = spellData as LySkill1Data;
        }

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            if (inputTarget == null)
            {
                inputTarget = FindNearestEntity();
            }

            // A zero input aims at the target, or falls back to the facing direction. The offset
            // to the target is not normalized here; CreateSword normalizes it.
            if (inputDirection.sqrMagnitude == 0 && inputTarget != null)
            {
                inputDirection = inputTarget.Transform.Position - SpellOwner.Transform.Position;
            }
            else if(inputDirection.sqrMagnitude == 0)
            {
                inputDirection = SpellOwner.Transform.FaceDirection;
            }

            selectedDirection = inputDirection;
        }

        protected override void ChangeToCasting()
        {
            // Return state is reset at the start of every cast.
            isSwordTurnBackToHand = false;
            moveSwordToHandTime = 0;
            SpellOwner.SetRotation(Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            base.ChangeToCasting();
        }

        protected override void TriggerCast()
        {
            base.TriggerCast();
            LaunchSword();
        }

        protected override void FinishCast()
        {
            // Unlocks movement and rotation but switches to Channeling instead of calling the base
            // finish, so the spell stays busy until the sword is back.
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            ChangeState((int)BaseSpellState.Channeling);
        }


        protected override void ChannelingUpdate(float delta)
        {
            if (isSwordTurnBackToHand)
            {
                UpdateMoveSwordToHand(delta);
            }
        }

        private void UpdateMoveSwordToHand(float delta)
        {
            // delta is in seconds, so it is converted to milliseconds and clamped. With a 500 ms
            // duration and a 16 ms frame, the first step gives 16 and a fraction of 0.032.
            moveSwordToHandTime = (int)Mathf.Min(moveSwordToHandTime + delta * TimeHelper.MILLISECONDS_PER_SECOND, lySkill1Data.swordGoBackDuration);
            var percentage = moveSwordToHandTime / (float)lySkill1Data.swordGoBackDuration;

            // The lerp end is the owner's current position each frame, so the sword follows an
            // owner who moves.
            lySword.SetPosition(Vector3.Lerp(swordMoveBackInitPosition, SpellOwner.Transform.Position, percentage));
            lySword.SetRotation(Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(lySword.Transform.Position - SpellOwner.Transform.Position));

            // The Min clamp makes this equality reachable exactly when the duration is used up.
            if (moveSwordToHandTime == lySkill1Data.swordGoBackDuration)
            {
                lyHero.ShowSword(true);
                lySword.SetRemoved();
                FinishChannel();
            }
        }

        private void LaunchSword()
        {
            // The held sword stays hidden while the projectile exists and is shown again when the
            // return completes.
            lyHero.ShowSword(false);
            CreateSword(new SpellExecuteData()
            {
                selectedDirection = selectedDirection,
            });
        }

        private void CreateSword(SpellExecuteData spellExecuteData)
        {
            var direction = spellExecuteData.selectedDirection.normalized;
            var offsetPosition = GetProjectileOffsetPosition(direction, lySkill1Data.swordPositionOffset);
            var startPosition = SpellOwner.Transform.Position + offsetPosition;
            var startRotation = Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(direction);

            var data = AContentProvider.Instance.GetProjectileData(lySkill1Data.swordProjectileId);

            var projectile = AGameController.Instance.CreateProjectile(data.EntityLogicController, startPosition, startRotation);
            if (projectile == null)
            {
                return;
            }

            projectile.LoadProjectileData(data);
            // Death clears lySword, and trigger enters are routed through OnProjectileTriggerHit.
            projectile.onDie += OnProjectileDie;
            projectile.EntityCollider.ColliderDetector.onTriggerEnter += OnProjectileTriggerHit;
            projectile.Initialize(startPosition, startRotation);
            projectile.SetCurrentLifeTime(lySkill1Data.swordFlyLifeTime);
            projectile.SetCurrentSpeed(lySkill1Data.swordFlySpeed);
            lySword = projectile as LySwordProjectile;

            // The projectile calls back here when its outward flight ends, which starts the
            // return.
            lySword.onFinishJourney = OnSwordFinishJourney;

            AGameController.Instance.AddEntityToManager(projectile);
            projectile.SetActivated(true);
        }

        private void OnSwordFinishJourney()
        {
            // The start point is captured after TurnBackToHand, and the flag is set last so
            // ChannelingUpdate begins moving the sword from there.
            lySword.TurnBackToHand();
            this.swordMoveBackInitPosition = lySword.Transform.Position;
            this.isSwordTurnBackToHand = true;
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            lySword = null;
        }

        private void OnProjectileTriggerHit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            // Walks from the hit collider to its detector, then to the actor's IArenaEntity; any
            // missing link means no hit.
            if (!collider.TryGetComponent(out IEntityColliderDetector colliderDetector))
            {
                return;
            }

            if (!colliderDetector.GetActor().TryGetComponent(out IArenaEntity entity))
            {
                return;
            }

            if (!ValidateTarget(entity))
            {
                return;
            }

            //get projectile attacking
            collisionDetector.GetActor().TryGetComponent(out IArenaProjectile attackingProjectile);

            ApplyEffect(entity, attackingProjectile);
        }

        private void ApplyEffect(IArenaEntity entity, IArenaProjectile projectile)
        {
            // Flat damage plus ATK times DamageScale percent, applied once per accepted trigger
            // hit.
            var damage = SpellData.FlatDamage + SpellOwner.Stats.GetStatTotal(CharacterStatType.ATK) * (SpellData.DamageScale / 100f);
            ApplyDamage(damage, entity);
        }
    }

}
