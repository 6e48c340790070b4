/*
 * Plays Fire Fox's three skills against Luna in match 6 in one chain. HP, buffs and positions are
 * read after each skill, and at the end three cooldown timers are counted in the screen text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 5: Fire Fox (match 6, Luna at (-5, -2)): fire bomb, blazing dash with its burning trail, flame burst.
    public class FireFoxTests
    {
        private static bool HasBuff(ArenaHero hero, string id)
        {
            return hero.BuffHandler.Buffs.Any(buff => buff.BuffData.ID == id && !buff.IsEnd);
        }

        [Fact]
        public void BombDashAndBurstReachTheirEffectsThenCoolDown()
        {
            using var room = Room.Playing(6);
            var fox = Room.Hero("Player -1");
            var luna = Room.Hero("Bot 2");

            room.Command("cast 3 -5 -4");
            room.Command("wait 1.5");
            // The slot 3 cast takes 225 of Luna's 1000 HP.
            Assert.Equal(775f, luna.Attributes.CurrentHP);

            room.Command("cast 1 -5 -4");
            room.Command("wait 1");
            Assert.True(fox.transform.position.x < -3.5f, fox.transform.position.ToString());
            // The room log is used as the failure message.
            Assert.True(HasBuff(luna, "FireFoxSkill1Burn"), room.Log);
            Assert.True(luna.Attributes.CurrentHP < 775f);

            float hp = luna.Attributes.CurrentHP;
            room.Command("cast 2");
            room.Command("wait 0.8");
            Assert.True(HasBuff(fox, "FireFoxSkill2Haste"));
            // Slot 2 hastes the fox, deals at least 175 more, and pushes Luna past x = -6, west of
            // her start at -5.
            Assert.True(luna.Attributes.CurrentHP <= hp - 175f, $"{hp} -> {luna.Attributes.CurrentHP}");
            Assert.True(luna.transform.position.x < -6f, luna.transform.position.ToString());

            // The pattern counts cooldown texts whose first digit is 1 to 6, one per skill slot.
            Assert.Equal(3, Regex.Matches(room.Command("screen"), "TextCooldown: [1-6]").Count);
        }
    }
}
