/*
 * Casts Jack's three skills at Luna in match 1 and checks HP, buffs, stun, the damage numbers on
 * screen and each slot's cooldown. A second test moves Buck into the holding head to show it bites
 * only one enemy.
 */
using System.Linq;
using QuavoVan;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 5: Jack O'Lantern's three skills in match 1 (Jack at (0, 2), Luna is bot 2 at (-5, -2)).
    public class JackTests
    {
        [Fact]
        public void HeadOrbitHitsLunaHeadBiteStunsHerFireballsBurnHerAndEachGoesOnCooldown()
        {
            using var room = Room.Playing(1);
            var jack = Room.Hero("Player -1");
            var luna = Room.Hero("Bot 2");

            room.Command("cast 1");
            room.Command("wait 0.5");
            Assert.Single(Object.FindObjectsOfType<JackSkill2Head>());
            room.Command("wait 1.5");
            // The first orbit hit deals 130: 1000 → 870.
            Assert.Equal(870f, luna.Attributes.CurrentHP);
            Assert.Contains("number: 130 at (-5.0, -2.0)", room.Command("screen"));
            room.Command("wait 3");
            // A second 130 hit lands by 5 s: 740.
            Assert.Equal(740f, luna.Attributes.CurrentHP);
            Assert.Equal((int)BaseSpellState.Cooldown, jack.GetSpellByIndex(0).CurrentState);
            room.Command("cast 1");
            room.Command("wait 0.5");
            // A cast during cooldown spawns no head.
            Assert.Empty(Object.FindObjectsOfType<JackSkill2Head>());

            room.Command("cast 2 -5 -4");
            room.Command("wait 1");
            // The bite deals 150: 740 → 590.
            Assert.Equal(590f, luna.Attributes.CurrentHP);
            Assert.True(luna.Statuses.GetStatusValue(CharacterStatusType.Stun));
            Assert.Contains(luna.BuffHandler.Buffs, buff => buff.BuffData.ID == "JackSkill2Bite");
            Assert.Contains("number: 150 at (-5.0, -2.0)", room.Command("screen"));
            room.Command("wait 2");
            Assert.Equal((int)BaseSpellState.Cooldown, jack.GetSpellByIndex(1).CurrentState);

            room.Command("cast 3");
            room.Command("wait 1.2");
            Assert.NotEmpty(Object.FindObjectsOfType<ParabolaProjectile>());
            room.Command("wait 1.1");
            // The fireballs deal 30: 590 → 560.
            Assert.Equal(560f, luna.Attributes.CurrentHP);
            Assert.Contains(luna.BuffHandler.Buffs, buff => buff.BuffData.ID == "JackSkill3Burn");
            Assert.Contains("number: 30 at (-5.0, -2.0)", room.Command("screen"));
            room.Command("wait 1");
            Assert.Equal((int)BaseSpellState.Cooldown, jack.GetSpellByIndex(2).CurrentState);
        }

        // While the head holds on to Luna, Buck stepping into it is not bitten too.
        [Fact]
        public void HeldHeadBitesNoSecondEnemy()
        {
            using var room = Room.Playing(1);
            var luna = Room.Hero("Bot 2");
            var buck = Room.Hero("Bot 3");

            room.Command("cast 2 -5 -4");
            // Waits until a buff is on Luna, so the head is already holding her before Buck moves.
            Assert.True(room.RunUntil(() => luna.BuffHandler.Buffs.Any(), 1f));
            var head = Object.FindObjectsOfType<JackSkill2Head>().Single().transform.position;
            // Buck is placed at the head's x and z, at ground height.
            buck.SetPosition(new Vector3(head.x, 0f, head.z));
            room.Run(0.5f);
            // Buck keeps his full HP and gets no buff.
            Assert.Equal(1000f, buck.Attributes.CurrentHP);
            Assert.Empty(buck.BuffHandler.Buffs);
        }
    }
}
