/*
 * Loads gameplay config assets by id from Unity Resources folders, one folder per kind of content,
 * and casts each loaded ScriptableObject to the interface the caller asked for. Every getter
 * builds its path as folder + "/" + id, so id "abc" for a character resolves to
 * "CoreGameplay/Configs/CharacterDatas/abc". A lookup that fails is logged as an error and returns
 * null instead of throwing, so callers must handle null. This class keeps no cache of its own, so
 * each call goes through Resources.Load again.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay {
	public class CoreGamePlayContentProvider : AContentProvider {
		/// <summary>
		/// Paths are relative to a Resources folder and must not end with a slash, because the
		/// getters add one before the id.
		/// </summary>
		private const string CHARACTER_DATA_LOAD_PATH = "CoreGameplay/Configs/CharacterDatas";
		private const string EQUIPMENT_DATA_LOAD_PATH = "CoreGameplay/Configs/EquipmentDatas";
		private const string PROJECTILE_DATA_LOAD_PATH = "CoreGameplay/Configs/ProjectileDatas";
		/// <summary>
		/// Map prop data is read from the LevelPropDatas folder, so the constant name and the
		/// folder name differ.
		/// </summary>
		private const string MAP_PROP_DATA_LOAD_PATH = "CoreGameplay/Configs/LevelPropDatas";
		private const string BUFF_DATA_LOAD_PATH = "CoreGameplay/Configs/BuffDatas";
		private const string SPELL_DATA_LOAD_PATH = "CoreGameplay/Configs/SpellDatas";
		private const string VFX_DATA_LOAD_PATH = "CoreGameplay/Configs/VfxDatas";
		private const string POWER_UP_ENTITY_DATA_LOAD_PATH = "CoreGameplay/Configs/PowerUpEntityDatas";
		private const string SPELL_INDICATOR_DATA_LOAD_PATH = "CoreGameplay/Configs/SpellIndicatorDatas";

		public override IArenaCharacterData GetCharacterData(string id) {
			// The as cast yields null in two cases: no asset exists at the path, or the asset
			// exists but does not implement IArenaCharacterData. The error below is logged for
			// both.
			var data = Resources.Load<ScriptableObject>($"{CHARACTER_DATA_LOAD_PATH}/{id}") as IArenaCharacterData;
			if (data is null) {
				Debug.LogError($"Cannot find data for character [{id}]");
			}

			// On failure the null is returned after logging, and it is up to the caller to check
			// for it.
			return data;
		}

		public override IEquipmentData GetEquipmentData(string id) {
			var data = Resources.Load<ScriptableObject>($"{EQUIPMENT_DATA_LOAD_PATH}/{id}") as IEquipmentData;
			if (data is null) {
				Debug.LogError($"Cannot find data for equipment [{id}]");
			}

			return data;
		}

		public override IProjectileData GetProjectileData(string id) {
			var data = Resources.Load<ScriptableObject>($"{PROJECTILE_DATA_LOAD_PATH}/{id}") as IProjectileData;
			if (data is null) {
				Debug.LogError($"Cannot find data for projectile [{id}]");
			}

			return data;
		}

		public override IArenaSpellData GetSpellData(string id) {
			var data = Resources.Load<ScriptableObject>($"{SPELL_DATA_LOAD_PATH}/{id}") as IArenaSpellData;
			if (data is null) {
				Debug.LogError($"Cannot find data for spell [{id}]");
			}

			return data;
		}

		public override IArenaBuffData GetBuffData(string id) {
			var data = Resources.Load<ScriptableObject>($"{BUFF_DATA_LOAD_PATH}/{id}") as IArenaBuffData;
			if (data is null) {
				Debug.LogError($"Cannot find data for buff [{id}]");
			}

			return data;
		}

		public override IMapPropData GetMapPropData(string id) {
			var data = Resources.Load<ScriptableObject>($"{MAP_PROP_DATA_LOAD_PATH}/{id}") as IMapPropData;
			if (data is null) {
				Debug.LogError($"Cannot find data for map prop [{id}]");
			}

			return data;
		}

		public override IArenaVfxData GetVfxData(string id) {
			var data = Resources.Load<ScriptableObject>($"{VFX_DATA_LOAD_PATH}/{id}") as IArenaVfxData;
			if (data is null) {
				Debug.LogError($"Cannot find data for vfx [{id}]");
			}

			return data;
		}

		public override IPowerUpEntityData GetPowerUpEntityData(string id) {
			var data = Resources.Load<ScriptableObject>($"{POWER_UP_ENTITY_DATA_LOAD_PATH}/{id}") as IPowerUpEntityData;
			if (data is null) {
				Debug.LogError($"Cannot find data for power up entity [{id}]");
			}

			return data;
		}

		/// <summary>
		/// The method is called GetIndicatorData, but it reads from the SpellIndicatorDatas folder
		/// like the other spell indicator members.
		/// </summary>
		public override ISpellIndicatorData GetIndicatorData(string id) {
			var data = Resources.Load<ScriptableObject>($"{SPELL_INDICATOR_DATA_LOAD_PATH}/{id}") as ISpellIndicatorData;
			if (data is null) {
				Debug.LogError($"Cannot find data for spell indicator [{id}]");
			}

			return data;
		}
	}
}
