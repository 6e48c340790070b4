/*
 * Hero spells cache their owner as IArenaHero in heroOwner. The field is null when the owner isn't
 * a hero.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class HeroActiveSpell : BaseArenaActiveSpell
    {
        protected IArenaHero heroOwner;

        protected override void DoSetSpellOwner(IArenaCharacter character)
        {
            base.DoSetSpellOwner(character);
            heroOwner = spellOwner as IArenaHero;
        }
    }
}
