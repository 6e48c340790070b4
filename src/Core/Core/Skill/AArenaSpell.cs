/*
 * Networked base for spells. When a client's copy starts, it asks the server for the spell id and
 * owner, then loads the spell data, owner and indicator from the reply. Subclasses supply state,
 * cooldown and cast rules through the abstract members. This class stores the direction and target
 * passed to Execute, and adds or removes movement and rotation lock modifiers on the owner as the
 * spell data requires. It also runs physics overlap queries that map colliders to arena entities,
 * and filters targets by team and the spell's target flags. Owner changes made on the server are
 * sent to observers by RPC.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FishNet.Connection;
using FishNet.Object;

namespace QuavoVan.CoreGameplay
{
    public abstract class AArenaSpell : NetworkBehaviour, IArenaSpell, IUpdatable
    {
        public IArenaSpellData SpellData
        {
            get { return spellData; }
        }

        protected IArenaSpellData spellData;

        public IArenaCharacter SpellOwner
        {
            get { return spellOwner; }
        }

        /// <summary>
        /// Stored as the concrete ArenaCharacter; DoSetSpellOwner casts its argument, so any other
        /// IArenaCharacter becomes null here.
        /// </summary>
        [SerializeField] protected ArenaCharacter spellOwner;
        protected Vector3 selectedDirection;
        protected Vector3 selectedPosition;
        protected IArenaEntity selectedTarget;
        
        /// <summary>
        /// Created once in DoCreateSpellIndicator and reused on later calls.
        /// </summary>
        protected ISpellIndicator spellIndicator;

        public bool IsActive { get; protected set; }

        // ReSharper disable once EventNeverSubscribedTo.Global
        public event SpellStateEvent onChangeState;

        public override void OnStartClient()
        {
            base.OnStartClient();
            // Each client sends its own connection, so the server can answer only that client
            // through the TargetRpc below.
            this.ServerRpcRequestSyncData(base.LocalConnection);
        }

        /// <summary>
        /// RequireOwnership false lets clients that do not own this object send the request.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        void ServerRpcRequestSyncData(NetworkConnection connection)
        {
            ServerSyncData(connection);
        }

        /// <summary>
        /// Virtual so subclasses can send their own data to the requesting connection.
        /// </summary>
        protected virtual void ServerSyncData(NetworkConnection connection)
        {
            TargetRpcSyncData(connection, CreateArenaSpellData());
        }

        [TargetRpc]
        void TargetRpcSyncData(NetworkConnection connection, BaseArenaSpellSyncData data)
        {
            ApplySyncSpellData(data);
        }
        
        public virtual void SetActive(bool value)
        {
            IsActive = value;
        }

        /// <summary>
        /// The order matters: IndicatorId comes from the spell data, so the data must load first.
        /// The owner is set before the indicator is created so DoCreateSpellIndicator can attach
        /// the indicator to the owner's transform; at that point DoSetSpellOwner finds no indicator
        /// and attaches nothing.
        /// </summary>
        protected virtual void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            this.spellData = AContentProvider.Instance.GetSpellData(data.spellId);
            LoadAdditionalData(this.spellData.AdditionalData);
            this.DoSetSpellOwner(data.spellOwner);
            DoCreateSpellIndicator(SpellData.IndicatorId);
        }
        
        /// <summary>
        /// Returns with no indicator when the id has no data or the factory returns null. A second
        /// call reuses the existing indicator and sets its data again. Every indicator that gets
        /// set up ends hidden.
        /// </summary>
        protected virtual void DoCreateSpellIndicator(string indicatorId)
        {
            var indicatorData = AContentProvider.Instance.GetIndicatorData(indicatorId);
            if (indicatorData == null)
            {
                return;
            }

            if (this.spellIndicator == null)
            {
                spellIndicator = AGameController.Instance.CreateSpellIndicator(indicatorData.LogicController);
            }

            if (spellIndicator == null)
            {
                return;
            }
            
            this.spellIndicator.SetData(indicatorData, this);
            if (SpellOwner != null)
            {
                this.spellIndicator.AssignTransform(SpellOwner.Transform.GetTransform());
            }
            this.spellIndicator.Hide();
        }
        
        /// <summary>
        /// Reads SpellData.ID, so the server must have loaded spell data before any client asks for
        /// sync.
        /// </summary>
        protected BaseArenaSpellSyncData CreateArenaSpellData()
        {
            return new BaseArenaSpellSyncData()
            {
                spellId = SpellData.ID,
                spellOwner = this.spellOwner,
            };
        }

        /// <summary>
        /// Sets the data directly, without the owner or indicator setup done by ApplySyncSpellData.
        /// </summary>
        public virtual void LoadSpellData(IArenaSpellData spellData)
        {
            this.spellData = spellData;
            LoadAdditionalData(this.spellData.AdditionalData);
        }
        
        public virtual void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalData)
        {
            
        }

        /// <summary>
        /// Only forwards to SetState; subclasses raise onChangeState themselves through
        /// RaiseStateChanged.
        /// </summary>
        public virtual void ChangeState(int nextState)
        {
            SetState(nextState);
        }

        protected void RaiseStateChanged(int state)
        {
            this.onChangeState?.Invoke(state);
        }
        
        public virtual void Execute(Vector3 selectedDirection, IArenaEntity selectedTarget = null)
        {
            ProcessExecuteData(selectedDirection, selectedTarget);
        }

        /// <summary>
        /// A zero input, such as (0,0,0), falls back to the owner's current facing. The target is
        /// stored in both cases.
        /// </summary>
        protected virtual void ProcessExecuteData(Vector3 inputDirection,
            IArenaEntity inputTarget = null)
        {
            this.selectedTarget = inputTarget;
            if (inputDirection.sqrMagnitude == 0)
            {
                this.selectedDirection = this.SpellOwner.Transform.FaceDirection;
                return;
            }

            this.selectedDirection = inputDirection;
        }

        public virtual ISpellIndicator GetIndicator()
        {
            return spellIndicator;
        }
        
        public virtual void Interrupt()
        {
            
        }
        
        public virtual void FixedRefresh(float fixedDelta)
        {
            
        }

        public virtual void LateRefresh(float lateDelta)
        {
            
        }

        public virtual void Refresh(float delta)
        {
            
        }

        /// <summary>
        /// On the server this also sends the owner to observers. Called on a client, it changes
        /// only the local copy.
        /// </summary>
        public virtual void SetSpellOwner(IArenaCharacter character)
        {
            DoSetSpellOwner(character);
            if (base.IsServer)
            {
                ClientRpcSetSpellOwner(this.spellOwner);
            }
        }

        protected virtual void DoSetSpellOwner(IArenaCharacter character)
        {
            this.spellOwner = character as ArenaCharacter;
            if (SpellOwner != null && this.spellIndicator != null)
            {
                this.spellIndicator.AssignTransform(SpellOwner.Transform.GetTransform());
            }
        }

        [ObserversRpc]
        void ClientRpcSetSpellOwner(ArenaCharacter spellOwner)
        {
            DoSetSpellOwner(spellOwner);
        }
        
        public abstract int CurrentState { get; }
        public abstract int CurrentCoolDown { get; }
        public abstract int CurrentChannelTime { get;}

        public abstract bool CanCancel();

        public abstract bool CanCast();

        public abstract int GetCooldown();

        public abstract void SetState(int state);

        public abstract void SetCooldown(int cooldown);

        /// <summary>
        /// The lock and unlock helpers work in pairs. Each lock adds its status modifier only when
        /// the spell data forbids moving or rotating, and the matching unlock removes it under the
        /// same test. Calls must therefore be paired, and the spell data must stay the same between
        /// them. Movement locks also stop any current movement. With no spell data, both do
        /// nothing.
        /// </summary>
        protected void CheckAndLockCastMovement()
        {
            if (this.SpellData == null)
            {
                return;
            }
            
            if (!SpellData.CanMoveOnCasting)
            {
                this.SpellOwner.AddStatusModifier(Const.LOCK_MOVEMENT_STATUS);
                this.SpellOwner.StopMovement();
            }
        }

        protected void CheckAndUnlockCastMovement()
        {
            if (this.SpellData == null)
            {
                return;
            }
            if (!SpellData.CanMoveOnCasting)
            {
                this.SpellOwner.RemoveStatusModifier(Const.LOCK_MOVEMENT_STATUS);
            }
        }

        protected void CheckAndLockChannelMovement()
        {
            if (this.SpellData == null)
            {
                return;
            }
            
            if (!SpellData.CanMoveOnChannelling)
            {
                this.SpellOwner.AddStatusModifier(Const.LOCK_MOVEMENT_STATUS);
                this.SpellOwner.StopMovement();
            }
        }

        protected void CheckAndUnlockChannelMovement()
        {
            if (this.SpellData == null)
            {
                return;
            }
            
            if (!SpellData.CanMoveOnChannelling)
            {
                this.SpellOwner.RemoveStatusModifier(Const.LOCK_MOVEMENT_STATUS);
            }
        }

        protected void CheckAndLockCastRotation()
        {
            if (this.SpellData == null)
            {
                return;
            }
            
            if (!SpellData.CanRotateOnCasting)
            {
                this.SpellOwner.AddStatusModifier(Const.LOCK_ROTATION_STATUS);
            }
        }

        protected void CheckAndUnlockCastRotation()
        {
            if (this.SpellData == null)
            {
                return;
            }
            if (!SpellData.CanRotateOnCasting)
            {
                this.SpellOwner.RemoveStatusModifier(Const.LOCK_ROTATION_STATUS);
            }
        }

        protected void CheckAndLockChannelRotation()
        {
            if (this.SpellData == null)
            {
                return;
            }
            
            if (!SpellData.CanRotateOnChanneling)
            {
                this.SpellOwner.AddStatusModifier(Const.LOCK_ROTATION_STATUS);
            }
        }

        protected void CheckAndUnlockChannelRotation()
        {
            if (this.SpellData == null)
            {
                return;
            }
            
            if (!SpellData.CanRotateOnChanneling)
            {
                this.SpellOwner.RemoveStatusModifier(Const.LOCK_ROTATION_STATUS);
            }
        }
        
        /// <summary>
        /// Builds an offset vector, not a world position. x goes along Cross(direction, up), y
        /// along world up and z along the direction. For direction (0,0,1) and offset (1,2,3), the
        /// result is (-1,2,3). If the direction is zero or parallel to up, the sideways part is
        /// zero.
        /// </summary>
        protected Vector3 GetProjectileOffsetPosition(Vector3 direction, Vector3 offSet)
        {
            var dirOffset = Vector3.Cross(direction.normalized, Vector3.up);
            return (offSet.x * dirOffset) + (offSet.y * Vector3.up) + (offSet.z * direction.normalized);
        }

        /// <summary>
        /// Runs lazily, so the physics query happens on first enumeration. A collider counts only
        /// if it has an IEntityColliderDetector whose actor carries an IArenaEntity. An entity with
        /// several overlapping detector colliders is yielded once for each.
        /// </summary>
        protected virtual IEnumerable<IArenaEntity> OverlapsSphere(Vector3 position, float radius)
        {
            var overlap = Physics.OverlapSphere(position, radius);
            foreach (var col in overlap)
            {
                if (col.TryGetComponent<IEntityColliderDetector>(out var detector))
                {
                    if(detector.GetActor()==null) continue;
                    if (detector.GetActor().TryGetComponent<IArenaEntity>(out var target))
                    {
                        yield return target;
                    }
                }
            }
        }

        protected virtual IEnumerable<IArenaEntity> OverlapsRect(Vector3 position, Vector3 direction, Vector3 aoeSize)
        {
            // OverlapBox takes half extents, hence the halving. LookRotation turns the box's z
            // axis to the direction, so aoeSize.z is the length along the aim.
            var overlap = Physics.OverlapBox(position, aoeSize / 2f, Quaternion.LookRotation(direction, Vector3.up));
            foreach (var col in overlap)
            {
                if (col.TryGetComponent<IEntityColliderDetector>(out var detector))
                {
                    if(detector.GetActor()==null) continue;
                    if (detector.GetActor().TryGetComponent<IArenaEntity>(out var target))
                    {
                        yield return target;
                    }
                }
            }
        }

        protected virtual IEnumerable<IArenaEntity> OverlapsCone(Vector3 position, float radius, Vector3 direction, float angle)
        {
            var overlap = Physics.OverlapSphere(position, radius);
            foreach (var col in overlap)
            {
                // Compares the angle between the aim direction and the line to the collider's
                // transform position, so angle is a half-width: 45 gives a 90-degree cone. The
                // test uses the collider's position, not its bounds.
                if (Math.Abs(Vector3.SignedAngle(col.transform.position - position, direction, Vector3.up)) > angle) continue;
                if (col.TryGetComponent<IEntityColliderDetector>(out var detector))
                {
                    if(detector.GetActor()==null) continue;
                    if (detector.GetActor().TryGetComponent<IArenaEntity>(out var target))
                    {
                        yield return target;
                    }
                }
            }
        }
        
        protected virtual IArenaEntity FindNearestEntity()
        {
            return AGameController.Instance.FindNearestEntity(this.SpellOwner.Transform.Position, CheckFindTarget);
        }

        /// <summary>
        /// Checks run in this order: the entity is not removed, it is within sight range, it is
        /// visible from a bush, a character is targetable, and then team and filter rules apply.
        /// Distances are compared squared, so a sight range of 10 is tested against 100.
        /// </summary>
        protected virtual bool CheckFindTarget(IArenaEntity entity)
        {
            if (entity.IsRemoved)
            {
                return false;
            }

            if ((entity.Transform.Position - this.SpellOwner.Transform.Position).sqrMagnitude >
                Mathf.Pow(spellOwner.GetSightRange(), 2f))
            {
                return false;
            }

            if (entity.BushVisionHandler != null && !entity.BushVisionHandler.CanSeeMe(spellOwner))
            {
                return false;
            }

            IArenaCharacter attackableEntity = entity as IArenaCharacter;
            if (attackableEntity != null && !attackableEntity.CanBeTargeted())
            {
                return false;
            }
            
            return ValidateTarget(entity);
        }
        
        /// <summary>
        /// Casts down from height 30 over 40 units at the target's XZ, against the HardBlock and
        /// SoftBlock layers. If the prop hit there is walkable, the target is kept. If the hit is
        /// not walkable, a ray from the start toward the target is tested against that collider.
        /// When it hits, the target is pulled back to the hit point minus characterRadius, and the
        /// loop checks again.
        /// </summary>
        protected virtual Vector3 ValidatePosition(Vector3 from, Vector3 to, float characterRadius)
        {
            var vector = to - from;
            float mag = vector.magnitude;
            bool isOnWalkable = false;
            LayerMask mask = 1 <<  LayerMask.NameToLayer("HardBlock") | 1 << LayerMask.NameToLayer("SoftBlock");
            var ray = new Ray(from, vector.normalized);
            Vector3 togo = to;
            while (mag > 0)
            {
                RaycastHit hit;
                if(Physics.Raycast(new Vector3(to.x,30,to.z), Vector3.down, out hit, 40, mask) && hit.collider.TryGetComponent<IStaticMapProp>(out var prop) )
                {
                    isOnWalkable = prop.Walkable;
                }
                
                if(isOnWalkable) return to;
                if (hit.collider != null)
                {
                    if (hit.collider.Raycast(ray, out var hitInfo, Vector3.Magnitude(from - to)))
                    {
                        togo = to;
                        to = hitInfo.point - vector.normalized * characterRadius;
                        // Example: from (0,0,0) to (10,0,0) with radius 0.5 and a blocker face at
                        // x=6 gives a new target of (5.5,0,0), and mag goes from 10 to 5.5.
                        mag -= Vector3.Magnitude(togo - to);
                    }
                    else
                    {
                        return to;
                    }
                }
                else
                {
                    return to;
                }
            }
            // Reached only when the pullbacks use up the whole distance; the caster then stays at
            // the start.
            return from;
        }
        
        /// <summary>
        /// These helpers post to the global gameplay dispatcher; they do not apply damage, buffs or
        /// effects here.
        /// </summary>
        protected virtual void RaiseTakeDamageEvent(TakeDamageData takeDamageData)
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityTakeDamage, takeDamageData);
        }

        public virtual void RaiseTakeBuffEvent(TakeBuffData takeBuffData)
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityTakeBuff, takeBuffData);
        }

        public virtual void RaiseShowVfx(ShowVfxData vfxData)
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.ShowGameVfx, vfxData);
        }
        
        /// <summary>
        /// Null and dead entities fail, static map props always pass, and entities of other kinds
        /// fail. For units, &amp;&amp; binds tighter than ||. A unit counts as an enemy if it is on
        /// another team, or on the Free team and is not the owner. Two Free-team units are
        /// therefore enemies to each other and never allies. Self and Ally each need their own
        /// filter flag.
        /// </summary>
        public virtual bool ValidateTarget(IArenaEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            if (entity is IArenaAttackableEntity attackableEntity)
            {
                if (attackableEntity.IsDead())
                {
                    return false;
                }
            }

            if (entity is IStaticMapProp)
            {
                return true;
            }
            
            if (entity is IArenaGameUnit unit)
            {
                //Team Process
                if (unit.Team != this.SpellOwner.Team ||
                    unit.Team == ArenaTeam.Free && unit != this.SpellOwner)
                {
                    if (SpellData.TargetFilter.HasFlag(ArenaTargetFilter.Enemy))
                    {
                        return true;
                    }
                }

                //Self Process
                if (unit == this.spellOwner && SpellData.TargetFilter.HasFlag(ArenaTargetFilter.Self))
                {
                    return true;
                }

                if (unit.Team == this.SpellOwner.Team && 
                    unit.Team != ArenaTeam.Free &&
                    SpellData.TargetFilter.HasFlag(ArenaTargetFilter.Ally))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
