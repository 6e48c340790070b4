/*
 * Base class for skills owned by a JackHero. It adds a lock flag that CanCast checks, caches the
 * owner as a JackHero, and listens for character deaths only while the skill is active.
 */
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay {
	public class BaseJackSkill : HeroActiveSpell {
		protected JackHero jackHero;
		public bool IsLocked { get; protected set; }

		public virtual bool AbleToRecast()
		{
			return false;
		}
		
		public override void SetActive(bool value)
		{
			base.SetActive(value);
			if (value)
			{
				CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.CharacterDie, OnCharacterDie);
			}
			else
			{
				CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.CharacterDie, OnCharacterDie);
			}
		}

		protected virtual void OnCharacterDie(object obj)
		{
			CharacterDieData characterDieData = (CharacterDieData)obj;
			IArenaEntity killedEntity = characterDieData.victim;
			if (SpellOwner == null)
			{
				return;
			}
		}
		
		protected override void DoSetSpellOwner(IArenaCharacter character)
		{
			base.DoSetSpellOwner(character);
			if (character != null)
			{
				// This cast requires the owner to be a JackHero. Any other non-null character
				// throws InvalidCastException.
				jackHero = (JackHero)character;
			}
		}

		public virtual void Lock()
		{
			IsLocked = true;
		}

		public virtual void Unlock()
		{
			IsLocked = false;
		}

		/// <summary>
		/// A locked skill can't be cast even when the base checks pass. Lock and Unlock do nothing
		/// except set this flag.
		/// </summary>
		public override bool CanCast()
		{
			return base.CanCast() && !IsLocked;
		}
	}
	
}
