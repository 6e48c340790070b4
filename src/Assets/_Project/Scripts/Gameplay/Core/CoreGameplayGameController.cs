/*
 * Turns creation requests for spells, characters, equipment, projectiles, buffs, map props, vfx
 * and spell indicators into calls on serialized creator components, and characters, projectiles
 * and map props all go through entityCreator. Through the core gameplay event dispatcher it
 * applies damage, heal and buff events to their targets. On the server it also sends an observers
 * RPC that posts floating text events. AddEntityToManager hooks each attackable entity's death
 * callback so that a death is posted again as a CharacterDie event, which this controller also
 * listens for. Listeners are attached and detached through the base RegisterListeners and
 * RemoveListeners overrides.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay {
	public abstract class CoreGameplayGameController : AGameController {
		[SerializeField] private ASpellCreator spellCreator;
		[SerializeField] private AEntityCreator entityCreator;
		[SerializeField] private AEquipmentCreator equipmentCreator;
		[SerializeField] private ABuffCreator buffCreator;
		[SerializeField] private AVfxCreator vfxCreator;
		[SerializeField] private ASpellIndicatorCreator spellIndicatorCreator;

		/// <summary>
		/// Records each hit that lands (source, target, amount) before the target takes it; missed
		/// hits and hits on targets that cannot take damage are not logged.
		/// </summary>
		protected DamageLogger damageLogger = new();
		protected ArenaHero localHero;

		/// <summary>
		/// Base listeners are registered first. A subclass override must call base, or the core
		/// gameplay handlers are never attached.
		/// </summary>
		protected override void RegisterListeners() {
			base.RegisterListeners();
			CoreGameplayRegisterListeners();
		}

		protected override void RemoveListeners() {
			base.RemoveListeners();
			CoreGameplayRemoveListeners();
		}

		/// <summary>
		/// Each ID registered here is removed in CoreGameplayRemoveListeners with the same handler,
		/// so adding an event here also needs a matching removal there.
		/// </summary>
		protected void CoreGameplayRegisterListeners() {
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.CreatePowerUp, OnCreatePowerUp);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.CharacterDie, OnCharacterDie);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.EntityTakeDamage, OnEntityTakeDamage);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.EntityTakeHeal, OnEntityTakeHeal);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.EntityTakeBuff, OnEntityTakeBuff);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.EntityBushVisionChange, OnEntityBushVisionChange);
		}

		protected void CoreGameplayRemoveListeners() {
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.CharacterDie, OnCharacterDie);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.EntityTakeDamage, OnEntityTakeDamage);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.EntityTakeHeal, OnEntityTakeHeal);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.EntityTakeBuff, OnEntityTakeBuff);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.CreatePowerUp, OnCreatePowerUp);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.EntityBushVisionChange, OnEntityBushVisionChange);
		}

		/// <summary>
		/// Spells and buffs take no placement from callers, so their creators always receive
		/// Vector3.zero and Quaternion.identity.
		/// </summary>
		public override IArenaSpell CreateSpell(string spellController) {
			return spellCreator.CreateSpell(spellController, Vector3.zero, Quaternion.identity);
		}
		public override IArenaCharacter CreateCharacter(string characterController, Vector3 position, Quaternion rotation) {
			return entityCreator.CreateCharacter(characterController, position, rotation);
		}
		public override IEquipment CreateEquipment(string equipmentController, Vector3 position, Quaternion rotation) {
			return equipmentCreator.CreateEquipment(equipmentController, position,rotation);
		}
		public override IArenaProjectile CreateProjectile(string projectileController, Vector3 position, Quaternion rotation) {
			return entityCreator.CreateProjectile(projectileController, position, rotation);
		}
		public override IArenaBuff CreateBuff(string buffController) {
			return buffCreator.CreateBuff(buffController, Vector3.zero, Quaternion.identity);
		}
		public override IDynamicMapProp CreateMapProp(string propController, Vector3 position, Quaternion rotation) {
			return entityCreator.CreateMapProp(propController, position, rotation);
		}

		public override IArenaVfxHandler CreateVfx(string vfxController, bool useNetwork, Vector3 position, Quaternion rotation) {
			return vfxCreator.CreateVfxHandle(vfxController, useNetwork, position, rotation);
		}

		public override ISpellIndicator CreateSpellIndicator(string indicatorPath) {
			return spellIndicatorCreator.CreateSpellIndicator(indicatorPath);
		}

		/// <summary>
		/// These empty hooks are the handlers for the registered events; subclasses override them
		/// to react.
		/// </summary>
		protected virtual void OnEntityBushVisionChange(object obj) { }
		protected virtual void OnCreatePowerUp(object obj) { }
		protected virtual void OnCharacterDie(object obj) { }
		protected virtual void OnEntityTakeDamage(object obj) {
			// The as cast means a payload of any other type is ignored instead of throwing.
			var damageData = obj as TakeDamageData;
			if (damageData is null) return;
			var target = damageData.target as IArenaAttackableEntity;
			if (target is not null) {
				// Damage is applied only when the hit is not missed and the target currently
				// accepts damage, and it is logged before TakeDamage runs.
				if (damageData.isMissed is false && target.CanTakeDamage()) {
					damageLogger.Log(damageData.from, damageData.target, damageData.damage);
					target.TakeDamage(damageData.from, damageData.damage);
				}

				// CanTakeDamage is checked again after TakeDamage, so the text depends on the
				// target's state after the hit. A missed hit still shows text, flagged as missed,
				// when damage is at least 1, while damage of 0.5 shows nothing.
				if (IsServer && target.CanTakeDamage() && damageData.damage >= 1) {
					ClientRpcShowTextDamage(damageData.target.Transform.Position, damageData.damage, damageData.isCrit, damageData.isMissed);
				}
			}
		}

		/// <summary>
		/// Called on the server and run on observing clients, so every observer posts its own local
		/// text event.
		/// </summary>
		[ObserversRpc]
		private void ClientRpcShowTextDamage(Vector3 position, float damage, bool isCrit, bool isMissed) {
			DoShowTextDamage(position, damage, isCrit, isMissed);
		}

		protected virtual void DoShowTextDamage(Vector3 position, float damage, bool isCrit, bool isMissed) {
			// The int cast truncates, so 12.9 damage is shown as "12".
			var text = new WorldEventDamageTextData(position, ((int)damage).ToString(), isCrit, isMissed);
			CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.TextServiceShowDamage, text);
		}

		protected virtual void OnEntityTakeHeal(object obj) {
			// A direct cast: a null payload returns below, but a payload of another type throws
			// InvalidCastException.
			var healData = (TakeHealData)obj;
			if (healData is null) return;
			// Heal text is sent before the heal is applied and without any CanTakeDamage check, so
			// it shows the requested amount even when the target is not attackable.
			if (IsServer && healData.healAmount >= 1) {
                ClientRpcShowTextHeal(healData.target.Transform.Position, healData.healAmount);
            }

			var target = healData.target as IArenaAttackableEntity;
			if (target is not null) {
				target.TakeHeal(healData.from, healData.healAmount);
			}
		}

		[ObserversRpc]
		private void ClientRpcShowTextHeal(Vector3 position, float healAmount) {
			DoShowTextHeal(position, healAmount);
		}

		/// <summary>
		/// The amount is truncated the same way as damage, so 7.6 is shown as "7".
		/// </summary>
		private void DoShowTextHeal(Vector3 position, float healAmount) {
			var text = new WorldEventTextData(position, ((int)healAmount).ToString());
			CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.TextServiceShowHeal, text);
		}

		protected virtual void OnEntityTakeBuff(object obj) {
			var takeBuffData = (TakeBuffData)obj;
			// Targets that are not buffable are skipped silently. The target is both the receiver
			// and the target argument passed to TakeBuff.
			var buffTarget = takeBuffData.target as IBuffableEntity;
			if (buffTarget is null) return;
			buffTarget.TakeBuff(takeBuffData.buffId, takeBuffData.from, takeBuffData.target, takeBuffData.additionalTakeBuffData);
		}

		/// <summary>
		/// Only attackable entities are hooked. Each call adds another subscription, so adding the
		/// same entity twice would post its death twice.
		/// </summary>
		public override void AddEntityToManager(IArenaEntity arenaEntity) {
			var dieableEntity = arenaEntity as IArenaAttackableEntity;
			if (dieableEntity is not null) {
				dieableEntity.onUnitDie += OnEntityDie;
			}
		}

		/// <summary>
		/// Sends the death through the dispatcher, where this controller's own registered
		/// OnCharacterDie listener receives it together with any other listeners.
		/// </summary>
		protected virtual void OnEntityDie(IArenaEntity suspect, IArenaEntity victim) {
			CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.CharacterDie, new CharacterDieData(suspect, victim));
		}
	}
}
