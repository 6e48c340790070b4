/*
 * Plays Ly's plain attack and three skills in match 3: a blade out and back, a guard shield with
 * its wind-up, and a frenzy that raises attack speed. Each step checks HP, virtual HP, spell state
 * or cooldown.
 */
using System.Linq;
using QuavoVan;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 5: Ly in match 3 (Ly at (0, 2), Luna at (-5, -2), Buck at (9, -2)).
    public class LyTests
    {
        [Fact]
        public void AttackUpCloseHitsLuna()
        {
            using var room = Room.Playing(3);
            var luna = Room.Hero("Bot 2");

            room.Command("move -5 -4");
            // Walking about 1.3 s toward Luna brings Ly within reach for a plain attack.
            room.Command("wait 1.3");
            room.Command("stop");
            room.Command("attack");
            room.Command("wait 0.6");

            // One close attack deals 150.
            Assert.Equal(850f, luna.Attributes.CurrentHP);
            Assert.Contains("number: 150 at (-5.0, -2.0)", room.Command("screen"));
        }

        // A hit in the guard's wind-up, before the shield is up, does not cut the guard short.
        [Fact]
        public void GuardRisesAfterAHitInItsWindUp()
        {
            using var room = Room.Playing(3);
            var ly = Room.Hero("Player -1");
            var guard = ly.GetSpellByIndex(1);

            room.Command("cast 2");
            // Waits for the guard's Casting state, its wind-up, before the hit lands.
            Assert.True(room.RunUntil(() => guard.CurrentState == (int)BaseSpellState.Casting, 0.5f));
            ly.TakeDamage(Room.Hero("Bot 2"), 50f);
            room.Run(0.3f);
            Assert.Equal(300f, ly.Attributes.CurrentVirtualHP);
            // 0.3 s later the 300-point shield is up and the guard is Channeling.
            Assert.Equal((int)BaseSpellState.Channeling, guard.CurrentState);
        }

        [Fact]
        public void BladeCutsLunaOutAndBackGuardShieldsLyFrenzySlashesFromAfarAndEachGoesOnCooldown()
        {
            using var room = Room.Playing(3);
            var ly = Room.Hero("Player -1");
            var luna = Room.Hero("Bot 2");

            room.Command("cast 1 -5 -4");
            room.Command("wait 0.3");
            Assert.Single(Object.FindObjectsOfType<LySwordProjectile>());
            room.Command("wait 1.2");
            // The blade hits going out and again coming back: 2 × 175.
            Assert.Equal(1000f - 2 * 175f, luna.Attributes.CurrentHP);
            Assert.Empty(Object.FindObjectsOfType<LySwordProjectile>());
            Assert.Equal((int)BaseSpellState.Cooldown, ly.GetSpellByIndex(0).CurrentState);

            room.Command("cast 2");
            room.Command("wait 0.3");
            Assert.Equal(300f, ly.Attributes.CurrentVirtualHP);
            // 77% is consistent with 1000 HP over 1000 + 300, with the shield counted.
            Assert.Contains("Player -1 at (0.0, 2.0) hp 77%", room.Command("screen"));

            room.Command("cast 3");
            room.Command("wait 0.3");
            // Frenzy raises the attack speed total to 2.
            Assert.Equal(2f, ly.Stats.GetStatTotal(CharacterStatType.AtkSpeed));
            room.Command("attack -5 -4");
            room.Command("wait 0.8");
            // An attack from Ly's spot, away from Luna, deals 200 more: 650 → 450.
            Assert.Equal(650f - 200f, luna.Attributes.CurrentHP);

            room.Command("wait 5");
            // After 5 s the shield and frenzy have ended: virtual HP is 0 and attack speed is back
            // to 1.
            Assert.Equal(0f, ly.Attributes.CurrentVirtualHP);
            Assert.Equal(1f, ly.Stats.GetStatTotal(CharacterStatType.AtkSpeed));
            Assert.Equal((int)BaseSpellState.Cooldown, ly.GetSpellByIndex(1).CurrentState);
            Assert.Equal((int)BaseSpellState.Cooldown, ly.GetSpellByIndex(2).CurrentState);
        }
    }
}
