/*
 * Casts Luna's time field, TikTik bomb and blink in match 2 and checks each result, including that
 * a second cast during cooldown has no effect. A second test runs the field's carrot at 50 frames
 * a second.
 */
using System.Linq;
using QuavoVan;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 5: Luna's three skills in match 2 (Luna at (0, 2), Jack at (-5, -2), Buck at (9, -2)).
    public class LunaTests
    {
        [Fact]
        public void TimeFieldHastesJackTikTikBombHurtsBuckBlinkMovesLunaAndEachGoesOnCooldown()
        {
            using var room = Room.Playing(2);
            var luna = Room.Hero("Player -1");
            var jack = Room.Hero("Bot 2");
            var buck = Room.Hero("Bot 3");

            room.Command("cast 1 -5 -4");
            room.Command("wait 1.5");
            Assert.Contains(jack.BuffHandler.Buffs, buff => buff.BuffData.ID == "LunaSkill1Haste");
            // Under the haste, Jack's attack speed total reads 2.
            Assert.Equal(2f, jack.Stats.GetStatTotal(CharacterStatType.AtkSpeed));
            Assert.Equal((int)BaseSpellState.Cooldown, luna.GetSpellByIndex(0).CurrentState);

            room.Command("cast 2 9 -4");
            room.Command("wait 3");
            Assert.Equal(825f, buck.Attributes.CurrentHP);
            // 825 of 1000 is 82.5%, shown rounded as 83%.
            Assert.Contains("Bot 3 at (9.0, -2.0) hp 83%", room.Command("screen"));
            room.Command("cast 2 9 -4");
            room.Command("wait 0.5");
            // A recast during cooldown leaves no bomb.
            Assert.Empty(Object.FindObjectsOfType<LunaTikTikBomb>());

            room.Command("cast 3 -5 -4");
            room.Command("wait 1");
            Assert.Contains("Player -1 at (-3.1, -0.5)", room.Command("screen"));
            room.Command("cast 3 1 0");
            room.Command("wait 1");
            // The second blink, aimed elsewhere, leaves Luna where the first one put her.
            Assert.Contains("Player -1 at (-3.1, -0.5)", room.Command("screen"));
        }

        // At 50 frames a second the carrot's arc does not end on a frame; it still lands where aimed and opens the field.
        [Fact]
        public void CarrotLandsAtAnyFrameRate()
        {
            using var room = Room.Playing(2);
            var jack = Room.Hero("Bot 2");

            room.Command("cast 1 -5 -4");
            // Runs 1.5 s in 0.02 s steps.
            room.Run(1.5f, 1f / 50f);

            Assert.Contains(jack.BuffHandler.Buffs, buff => buff.BuffData.ID == "LunaSkill1Haste");
        }
    }
}
