/*
 * Networked arena character that combines stat, status, attribute and buff controllers with a set
 * of spells, and gates actions such as moving, attacking and casting on status flags. Damage,
 * healing, buffs and death take effect only on the server. Their visible results are mirrored to
 * observers through RPCs, and type, class and team use buffered RPCs. A client that connects later
 * gets a one-off snapshot from CreateCharacterSyncData through a target RPC. LoadCharacterData
 * must run before the graphic is built, because InitializeGraphic reads CharacterData. Each tick,
 * Refresh updates spells before buffs, and LateRefresh updates buffs before spells.
 */
using FishNet;
using FishNet.Connection;
using FishNet.Object;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaCharacter : ArenaEntity, IArenaCharacter
    {
        /// <summary>
        /// Backing controller for Stats. It is serialized, so it is wired in the inspector rather
        /// than created here.
        /// </summary>
        [Space]
        [SerializeField] private ACharacterStatController statController;
        /// <summary>
        /// Backing controllers for Statuses, Attributes and BuffHandler. The Can* checks, IsDead
        /// and TakeDamage read them directly, so none of them may be left unassigned.
        /// </summary>
        [SerializeField] private ACharacterStatusController statusController;
        [SerializeField] private ACharacterAttributeController attributeController;
        [SerializeField] private ACharacterBuffHandler buffHandler;
        public int SelectedSkinId { get; protected set; }
        public ICharacterStats Stats => statController;
        public ICharacterStatuses Statuses => statusController;
        public ICharacterAttributes Attributes => attributeController;
        public ArenaTeam Team { get; protected set; }
        public AttackType AttackType { get; protected set; }
        public CharacterType CharacterType { get; protected set; }
        public CharacterClass CharacterClass { get; protected set; }
        public IArenaSpell CastingSpell => castingSpell;
        public IArenaCharacterData CharacterData { get; protected set; }
        public ICharacterBuffHandler BuffHandler => buffHandler;

        [Space]
        [SerializeField] protected CharacterHeadUI headUI;
        /// <summary>
        /// Spell currently being cast, set through SetCastingSpell. Attack, CastSpell, Die and
        /// CancelCurrentActions interrupt it. Spells are stored with an "as" cast, so a spell that
        /// does not derive from AArenaSpell is stored as null.
        /// </summary>
        protected AArenaSpell castingSpell;
        protected AArenaSpell normalAttackSpell;
        /// <summary>
        /// Active spells keyed by slot. InitializeActiveSpells uses each ID's position in its list
        /// as the slot, so with IDs [a, b, c] and no data for b, only keys 0 and 2 exist.
        /// </summary>
        protected Dictionary<int, AArenaSpell> spells = new Dictionary<int, AArenaSpell>();

        #region event handlers
        /// <summary>
        /// On the server this fires from TakeDamage. On pure clients it fires from
        /// ClientRpcTakeDamage, so a host raises it once and not twice.
        /// </summary>
        public event ArenaEntityTakeDamageAction onUnitTakeDamage;
        public event ArenaEntityTakeDamageAction onUnitTakeHeal;
        public event EntityDieAction onUnitDie;
        #endregion

        /// <summary>
        /// Defers to the base sync request only while no character data is loaded or when running
        /// as host. A client that already has CharacterData does not request it again.
        /// </summary>
        protected override void CheckAndRequestSyncData()
        {
            if(CharacterData == null || IsHost)
            {
                base.CheckAndRequestSyncData();
            }
        }

        /// <summary>
        /// Sends the current character snapshot to the single connection that asked for it.
        /// </summary>
        protected override void ServerSyncData(NetworkConnection connection)
        {
            TargetRpcSyncCharacterData(connection, CreateCharacterSyncData());
        }


        /// <summary>
        /// Applies the base entity fields before the character fields of the same snapshot.
        /// </summary>
        [TargetRpc]
        private void TargetRpcSyncCharacterData(NetworkConnection connection, CharacterSyncData data)
        {
            ApplySyncEntityData(data);
            ApplySyncCharacterData(data);
        }

        /// <summary>
        /// CharacterData must already be loaded, since its ID is read here. The spell references
        /// and the spells dictionary are placed into the snapshot as they are.
        /// </summary>
        protected CharacterSyncData CreateCharacterSyncData()
        {
            return new CharacterSyncData()
            {
                id = ID,
        
                tag = Tag,
 
                isActivated = IsActivated,
                
                team = Team,
               
                name = Name,

                characterDataId = CharacterData.ID,

                selectedSkinId = SelectedSkinId,

                castingSpell = castingSpell,

                normalAttackSpell = normalAttackSpell,

                spells = spells,
            };
        }

        /// <summary>
        /// CharacterData is resolved from its ID before InitializeGraphic and ApplyColliderData
        /// run, because both read it. On a client SetTeam only sets the local value, because its
        /// RPC is sent only when IsServer is true.
        /// </summary>
        protected void ApplySyncCharacterData(CharacterSyncData syncData)
        {
            SelectedSkinId = syncData.selectedSkinId;
            CharacterData = AContentProvider.Instance.GetCharacterData(syncData.characterDataId);

            SetTeam(syncData.team);

            InitializeGraphic();
            ApplyColliderData(CharacterData.ColliderSize);

            castingSpell = syncData.castingSpell;
            normalAttackSpell = syncData.normalAttackSpell;
            spells = syncData.spells;
        }

        /// <summary>
        /// Propagates activation to the normal attack and to every non-null slotted spell. A null
        /// spells dictionary stops the loop but leaves the base activation in place.
        /// </summary>
        public override void SetActivated(bool value)
        {
            base.SetActivated(value);

            if (normalAttackSpell != null)
            {
                normalAttackSpell.SetActive(value);
            }
            
            if (spells == null)
            {
                return;
            }
            
            foreach (var spell in spells)
            {
                if (spell.Value == null)
                {
                    continue;
                }
                
                spell.Value.SetActive(value);
            }
        }

        /// <summary>
        /// The skin ID is assigned after the data is loaded and before InitializeGraphic, which
        /// passes SelectedSkinId to LoadGraphic.
        /// </summary>
        public virtual void InitializeCharacter(IArenaCharacterData characterData, int skinId)
        {
            LoadCharacterData(characterData);
            SelectedSkinId = skinId;
            InitializeGraphic();
        }

        protected virtual void InitializeGraphic()
        {
            LoadGraphic(CharacterData.ModelCode, CharacterData.AnimatorCode, SelectedSkinId,
                CharacterData.GraphicPositionOffset, CharacterData.GraphicRotationOffset);
        }
        
        /// <summary>
        /// Positions the head UI once the model exists, since the bone lookup needs the loaded
        /// graphic.
        /// </summary>
        protected override void InitGraphic(GameObject model)
        {
            base.InitGraphic(model);
            
            InitHeadUIPosition();
        }

        /// <summary>
        /// Moves the head UI to the "Body" bone. If that bone is not found, the UI keeps its
        /// current position.
        /// </summary>
        protected virtual void InitHeadUIPosition()
        {
            if (headUI == null)
            {
                return;
            }

            var bone = boneManager.GetBone("Body");
            if (bone != null)
            {
                headUI.SetPosition(bone.position);
            }
        }
        
        public virtual void ActiveHeadUI(bool active)
        {
            if (headUI == null)
            {
                return;
            }
            
            headUI.gameObject.SetActive(active);
        }
        
        /// <summary>
        /// Order matters here. CharacterData is set before the setters and the graphic code that
        /// read it, and Stats are initialized before Attributes, which is built from Stats. On the
        /// server the type and class setters also broadcast buffered RPCs.
        /// </summary>
        public virtual void LoadCharacterData(IArenaCharacterData characterData)
        {
            CharacterData = characterData;
            ApplyColliderData(characterData.ColliderSize);

            SetAttackType(CharacterData.AttackType);
            SetCharacterType(CharacterData.CharacterType);
            SetCharacterClass(CharacterData.CharacterClass);

            LoadAdditionalData(characterData.AdditionalData);

            this.BushVisionHandler.SetUpBushVision(characterData.BushSightRange);

            Stats.Initialize(characterData.BaseStats);
            Attributes.Initialize(Stats);
            Statuses.Initialize();
        }

        /// <summary>
        /// Empty hook that subclasses override to read extra key/value data while the character
        /// data loads.
        /// </summary>
        public virtual void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalData)
        {
            
        }

        /// <summary>
        /// Creates the spell controller named by the data, binds this character as owner and loads
        /// the data into it. If no data exists for the ID, the current normal attack is left
        /// unchanged.
        /// </summary>
        protected virtual void InitializeNormalAttackSpell(string normalAttackSpellID)
        {
            IArenaSpellData normalAttackSpellData = AContentProvider.Instance.GetSpellData(normalAttackSpellID);
            if (normalAttackSpellData == null)
            {
                return;
            }

            IArenaSpell normalAttackSpell = AGameController.Instance.CreateSpell(normalAttackSpellData.SpellControllerName);
            normalAttackSpell.SetSpellOwner(this);
            normalAttackSpell.LoadSpellData(normalAttackSpellData);

            SetNormalAttackSpell(normalAttackSpell);
        }

        /// <summary>
        /// Only the active IDs are used here. passiveSpellIDs is not read by this implementation.
        /// </summary>
        protected virtual void InitializeSpells(IEnumerable<string> activeSpellIDs, IEnumerable<string> passiveSpellIDs)
        {
            InitializeActiveSpells(activeSpellIDs);
        }

        /// <summary>
        /// A null list leaves the spells dictionary as it is. An ID that has no spell data is
        /// skipped, but it still uses up its index.
        /// </summary>
        protected virtual void InitializeActiveSpells(IEnumerable<string> activeSpellIDs)
        {
            if (activeSpellIDs == null)
            {
                return;
            }

            var spellIDs = activeSpellIDs.ToList();

            for (int i = 0; i < spellIDs.Count; i++)
            {
                IArenaSpellData spellData = AContentProvider.Instance.GetSpellData(spellIDs[i]);
                if (spellData != null)
                {
                    IArenaSpell spell = AGameController.Instance.CreateSpell(spellData.SpellControllerName);
                    spell.SetSpellOwner(this);
                    spell.LoadSpellData(spellData);

                    AddSpell(i, spell);
                }
            }
        }
        /// <summary>
        /// On the server the value is also sent with BufferLast, so observers that join later
        /// receive only the most recent value. The same pattern is used for character type, class
        /// and team.
        /// </summary>
        public virtual void SetAttackType(AttackType attackType)
        {
            AttackType = attackType;

            if (IsServer)
            {
                ClientRpcSetAttackType(AttackType);
            }
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetAttackType(AttackType attackType)
        {
            AttackType = attackType;
        }

        public void SetCharacterType(CharacterType characterType)
        {
            CharacterType = characterType;

            if (IsServer)
            {
                ClientRpcSetCharacterType(CharacterType);
            }
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetCharacterType(CharacterType characterType)
        {
            CharacterType = characterType;
        }
        public void SetCharacterClass(CharacterClass characterClass)
        {
            CharacterClass = characterClass;
            if (IsServer)
            {
                ClientRpcSetCharacterClass(CharacterClass);
            }
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetCharacterClass(CharacterClass characterClass)
        {
            CharacterClass = characterClass;
        }
        public virtual void SetTeam(ArenaTeam team)
        {
            Team = team;

            if (IsServer)
            {
                ClientRpcSetTeam(team);
            }
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetTeam(ArenaTeam team)
        {
            Team = team;
        }

        /// <summary>
        /// Re-initializes only the stats. Attributes are not rebuilt from the new values here.
        /// </summary>
        public virtual void SetBaseStats(ICharacterBaseStatData baseStatData)
        {
            Stats.Initialize(baseStatData);
        }

        public override void Initialize(Vector3 position, Quaternion rotation)
        {
            base.Initialize(position, rotation);
        }

        public virtual void AddStatModifier(CharacterStatModifier modifier)
        {
            Stats.AddStatModifier(modifier);
        }

        public virtual void AddStatModifiers(IEnumerable<CharacterStatModifier> modifiers)
        {
            Debug.Log("add stats");
            Stats.AddStatModifiers(modifiers);
        }

        public virtual void RemoveStatModifier(CharacterStatModifier modifier)
        {
            Stats.RemoveStatModifier(modifier);
        }

        public virtual void RemoveStatModifiers(IEnumerable<CharacterStatModifier> modifiers)
        {
            Stats.RemoveStatModifiers(modifiers);
        }

        public virtual void AddStatusModifier(CharacterStatusModifier modifier)
        {
            Statuses.AddStatusModifier(modifier);
        }
        public virtual void RemoveStatusModifier(CharacterStatusModifier modifier)
        {
            Statuses.RemoveStatusModifier(modifier);
        }

        public virtual void AddStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers)
        {
            Statuses.AddStatusModifiers(modifiers);
        }
        public virtual void RemoveStatusModifiers(IEnumerable<CharacterStatusModifier> modifiers)
        {
            Statuses.RemoveStatusModifiers(modifiers);
        }

        /// <summary>
        /// Targeting needs the character to be alive and the CanBeTargeted status to be true. The
        /// CanTakeDamage, CanTakeHeal and CanTakeBuff checks below follow the same pattern.
        /// </summary>
        public virtual bool CanBeTargeted()
        {
            return !IsDead() && Statuses.GetStatusValue(CharacterStatusType.CanBeTargeted);
        }

        public virtual bool CanTakeDamage()
        {
            return !IsDead() && Statuses.GetStatusValue(CharacterStatusType.CanTakeDamage);
        }

        public virtual bool CanTakeHeal()
        {
            return !IsDead() && Statuses.GetStatusValue(CharacterStatusType.CanTakeHeal);
        }

        /// <summary>
        /// Death is allowed only while the character is still alive and has HP above zero.
        /// </summary>
        public virtual bool CanDie()
        {
            return !IsDead() && Attributes.CurrentHP > 0;
        }

        /// <summary>
        /// Attacking is blocked by death, stun or knockback, or by a current spell that cannot be
        /// cancelled.
        /// </summary>
        public virtual bool CanAttack()
        {
            return !IsDead() &&
                !Statuses.GetStatusValue(CharacterStatusType.Stun) &&
                !Statuses.GetStatusValue(CharacterStatusType.Knockback) &&
                (CastingSpell == null || CastingSpell.CanCancel());
        }

        public virtual bool IsDead()
        {
            return Statuses.GetStatusValue(CharacterStatusType.Died);
        }

        /// <summary>
        /// Async counterpart of IsDead that awaits the status lookup.
        /// </summary>
        public async Task<bool> IsDeadAsync()
        {
            return await Statuses.GetStatusValueAsync(CharacterStatusType.Died);
        }

        public override bool CanMove()
        {
            return !IsDead() &&
                !Statuses.GetStatusValue(CharacterStatusType.Stun) &&
                !Statuses.GetStatusValue(CharacterStatusType.Knockback) &&
                !Statuses.GetStatusValue(CharacterStatusType.LockMovement);
        }

        public override bool CanRotate()
        {
            return !IsDead() && 
                !Statuses.GetStatusValue(CharacterStatusType.Stun) &&
                !Statuses.GetStatusValue(CharacterStatusType.Knockback) &&
                !Statuses.GetStatusValue(CharacterStatusType.LockRotation);
        }

        /// <summary>
        /// Adds the CanCastSpell status and the spell's own CanCast check to the conditions used by
        /// CanAttack.
        /// </summary>
        public virtual bool CanCastSpell(IArenaSpell spell)
        {
            return !IsDead() && 
                !Statuses.GetStatusValue(CharacterStatusType.Stun) &&
                !Statuses.GetStatusValue(CharacterStatusType.Knockback) &&
                Statuses.GetStatusValue(CharacterStatusType.CanCastSpell) &&
                spell.CanCast() && 
                (CastingSpell == null || CastingSpell.CanCancel());
        }

        public virtual bool CanTakeBuff()
        {
            return !IsDead() && Statuses.GetStatusValue(CharacterStatusType.CanTakeBuff);
        }

        /// <summary>
        /// Runs only on the server. Died is set first, so listeners of onUnitDie already see IsDead
        /// as true. The suspect is cast with "as", so a suspect that is not an ArenaEntity reaches
        /// observers as null.
        /// </summary>
        public virtual void Die(IArenaEntity suspect)
        {
            if (!IsServer)
            {
                return;
            }
            AddStatusModifier(new CharacterStatusModifier(CharacterStatusType.Died, true));
            onUnitDie?.Invoke(suspect, this);

            if (castingSpell != null)
            {
                castingSpell.Interrupt();
            }

            EntityCollider.SetColliderActive(false);

            TriggerAnimator("die");

            if (IsServer)
            {
                ClientRpcDie(suspect as ArenaEntity);
            }
        }
        
        [ObserversRpc]
        private void ClientRpcDie(ArenaEntity suspect)
        {
            DoClientDie(suspect);
        }

        /// <summary>
        /// Hides the head UI on every observer, host included. The event is raised only on pure
        /// clients, because the server already raised it in Die.
        /// </summary>
        protected virtual void DoClientDie(ArenaEntity suspect)
        {
            ActiveHeadUI(false);
            if (!IsServer)
            {
                onUnitDie?.Invoke(suspect, this);
            }
        }

        /// <summary>
        /// Speed is the total MoveSpeed stat, so modifiers apply. Rotate does the same with
        /// TurnSpeed.
        /// </summary>
        public virtual void Move(Vector3 direction)
        {
            MoveDirection(direction, Stats.GetStatTotal(CharacterStatType.MoveSpeed));
        }

        public virtual void Rotate(Quaternion rotation)
        {
            RotateTo(rotation, Stats.GetStatTotal(CharacterStatType.TurnSpeed));
        }

        /// <summary>
        /// Virtual HP absorbs damage first. With virtual HP 30 and damage 50, virtual HP is set to
        /// -20 and the remaining 20 goes to HP. With damage 10, virtual HP becomes 20 and HP is
        /// untouched. The event and the RPC carry the full damage, not only the part that reached
        /// HP.
        /// </summary>
        public virtual void TakeDamage(IArenaEntity from, float damage)
        {
            if (!IsServer)
            {
                return;
            }

            var remainingDamage = damage;

            if (Attributes.CurrentVirtualHP > 0)
            {
                var virtualHp = Attributes.CurrentVirtualHP;
                Attributes.SetCurrentVirtualHp(virtualHp - damage);

                remainingDamage -= virtualHp;
            }

            if (remainingDamage > 0)
            {
                Attributes.SetCurrentHp(Attributes.CurrentHP - remainingDamage);
            }

            onUnitTakeDamage?.Invoke(this, damage);
            if (BushVisionHandler != null)
            {
                this.BushVisionHandler.TemporaryRevealedAll(Const.BUSH_ACTION_REVEAL_TIME);
            }

            // Death is triggered only when CurrentHP reads exactly zero after the update above.
            if (Attributes.CurrentHP == 0)
            {
                Die(from);
            }

            if (IsServer)
            {
                ClientRpcTakeDamage(damage);
            }
        }

        /// <summary>
        /// Hit VFX plays on every observer, including the host. The event is raised only on pure
        /// clients.
        /// </summary>
        [ObserversRpc]
        private void ClientRpcTakeDamage(float damage)
        {
            if (!IsServer)
            {
                onUnitTakeDamage?.Invoke(this, damage);
            }
            VfxVisualizer.TriggerHitVfx();
        }
        
        /// <summary>
        /// Server only, and no RPC is sent, so onUnitTakeHeal is raised only on the server. The
        /// value is applied as given. AmplifyHeal is a separate step.
        /// </summary>
        public virtual void TakeHeal(IArenaEntity from, float heal)
        {
            if (!IsServer)
            {
                return;
            }

            Attributes.SetCurrentHp(Attributes.CurrentHP + heal);

            onUnitTakeHeal?.Invoke(this, heal);
        }

        /// <summary>
        /// Server only. The buff ID and extra data are passed unchanged to the buff handler.
        /// </summary>
        public virtual void TakeBuff(string buffId, IArenaEntity source, IArenaEntity target, object additionalTakeBuffData = null)
        {
            if (!IsServer)
            {
                return;
            }
            
            BuffHandler.AddBuff(buffId, source, target, additionalTakeBuffData);
        }

        public virtual IArenaSpell GetNormalAttackSpell()
        {
            return normalAttackSpell;
        }

        /// <summary>
        /// Returns null for an empty slot, which CastSpell treats as "nothing to cast".
        /// </summary>
        public virtual IArenaSpell GetSpellByIndex(int index)
        {
            return spells.TryGetValue(index, out var value) ? value : null;
        }

        public virtual void SetCastingSpell(IArenaSpell spell)
        {
            castingSpell = spell as AArenaSpell;
        }

        /// <summary>
        /// Spells are refreshed before buffs each tick, while LateRefresh reverses this order.
        /// </summary>
        public override void Refresh(float delta)
        {
            base.Refresh(delta);

            RefreshSpells(delta);
            RefreshBuffs(delta);
        }

        public override void LateRefresh(float lateDelta)
        {
            base.LateRefresh(lateDelta);

            LateRefreshBuffs(lateDelta);
            LateRefreshSpells(lateDelta);
        }

        protected virtual void RefreshBuffs(float delta)
        {
            if (BuffHandler is null)
            {
                return;
            }

            BuffHandler.Refresh(delta);
        }

        private void LateRefreshSpells(float lateDelta)
        {
            if (normalAttackSpell != null)
            {
                normalAttackSpell.LateRefresh(lateDelta);
            }

            foreach (var item in spells)
            {
                if (item.Value != null)
                {
                    item.Value.LateRefresh(lateDelta);
                }
            }
        }

        protected virtual void LateRefreshBuffs(float delta)
        {
            if (BuffHandler is null)
            {
                return;
            }

            BuffHandler.LateRefresh(delta);
        }

        protected virtual void RefreshSpells(float delta)
        {
            if (normalAttackSpell != null)
            {
                normalAttackSpell.Refresh(delta);
            }

            foreach (var item in spells)
            {
                if (item.Value != null)
                {
                    item.Value.Refresh(delta);
                }
            }
        }

        /// <summary>
        /// CanAttack already requires any current spell to be cancellable, so the interrupt below
        /// only hits such spells. The spell runs with a null target, and the action then reveals
        /// the character in bushes for a time.
        /// </summary>
        public virtual void Attack(Vector3 direction, bool useAutoTarget)
        {
            if (!CanAttack())
            {
                return;
            }
            
            var spell = GetNormalAttackSpell();
            if (spell == null || !spell.CanCast())
            {
                return;
            }

            if (CastingSpell != null)
            {
                CastingSpell.Interrupt();
            }

            IArenaEntity target = null;

            spell.Execute(direction, target);

            if (BushVisionHandler != null)
            {
                this.BushVisionHandler.TemporaryRevealedAll(Const.BUSH_ACTION_REVEAL_TIME);
            }
        }

        /// <summary>
        /// Mirrors Attack for a slotted spell. It is gated by CanCastSpell and also interrupts the
        /// current spell, runs with a null target and reveals the character.
        /// </summary>
        public virtual void CastSpell(int spellIndex, Vector3 selectDirection, bool useAutoTarget)
        {
            IArenaSpell spell = GetSpellByIndex(spellIndex);

            if (spell == null || !CanCastSpell(spell))
            {
                return;
            }

            if (CastingSpell != null)
            {
                CastingSpell.Interrupt();
            }

            IArenaEntity target = null;

            spell.Execute(selectDirection, target);

            if (BushVisionHandler != null)
            {
                this.BushVisionHandler.TemporaryRevealedAll(Const.BUSH_ACTION_REVEAL_TIME);
            }
        }

        /// <summary>
        /// Adds or replaces the spell in the slot, so a later spell for the same slot overwrites
        /// the earlier one.
        /// </summary>
        public virtual void AddSpell(int slot, IArenaSpell spell)
        {
            if (spells.ContainsKey(slot))
            {
                spells[slot] = spell as AArenaSpell;
            }
            else
            {
                spells.Add(slot, spell as AArenaSpell);
            }
        }

        public virtual void SetNormalAttackSpell(IArenaSpell spell)
        {
            normalAttackSpell = spell as AArenaSpell;
        }

        /// <summary>
        /// Only a cancellable current spell is interrupted. Otherwise nothing happens.
        /// </summary>
        public override void CancelCurrentActions()
        {
            if (CastingSpell != null && CastingSpell.CanCancel())
            {
                CastingSpell.Interrupt();
            }
        }

        /// <summary>
        /// Flat reduction: 100 damage against a DEF total of 30 gives 70.
        /// </summary>
        public virtual float ReduceDamage(float inputDamage)
        {
            return inputDamage - Stats.GetStatTotal(CharacterStatType.DEF);
        }

        /// <summary>
        /// HealingModify acts as a fraction: with 0.2, a heal of 100 becomes 100 * 1.2 = 120.
        /// </summary>
        public float AmplifyHeal(float inputHeal)
        {
            return inputHeal * (1 + Stats.GetStatTotal(CharacterStatType.HealingModify));
        }
        
        public virtual float GetMaxHp()
        {
            return Stats.GetStatTotal(CharacterStatType.HP);
        }

        public virtual float GetCurrentHp()
        {
            return Attributes.CurrentHP;
        }

        /// <summary>
        /// EvadeRate acts as a probability. With 0.25, the hit is evaded whenever the random roll
        /// in [0, 1] falls below 0.25.
        /// </summary>
        public virtual bool EvadeHit()
        {
            return Helper.Math.MathHelper.Random(0f, 1f) < Stats.GetStatTotal(CharacterStatType.EvadeRate);
        }

        public virtual float GetAttackDamage()
        {
            return Stats.GetStatTotal(CharacterStatType.ATK);
        }

        /// <summary>
        /// The head UI follows whether the viewer can see through the bush. Hiding the bush graphic
        /// turns the head UI back on.
        /// </summary>
        public override void ShowBushGraphic(bool canSeeThrough)
        {
            base.ShowBushGraphic(canSeeThrough);
            ActiveHeadUI(canSeeThrough);
        }

        public override void HideBushGraphic()
        {
            base.HideBushGraphic();
            ActiveHeadUI(true);
        }

        /// <summary>
        /// Both sight ranges come straight from the loaded data, so CharacterData must be set.
        /// </summary>
        public virtual float GetSightRange()
        {
            return CharacterData.SightRange;
        }

        public virtual float GetBushSightRange()
        {
            return CharacterData.BushSightRange;
        }
    }
}
