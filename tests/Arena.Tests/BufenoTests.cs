/*
 * Plays Bufeno's frost breath, charge and ice shell against Jack in match 5 in one chain, driven
 * by text commands. Fixed waits between casts let each effect land before its HP, buff, status,
 * shader flag or position is read. At the end it checks that all three slots are on cooldown.
 */
using System.Linq;
using QuavoVan;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 5: Bufeno's three skills in match 5 (Bufeno at (0, 2), Jack at (-5, -2), Buck at (9, -2)).
    public class BufenoTests
    {
        [Fact]
        public void FrostBreathFreezesJackChargeHitsHimIceShellShieldsAndPushesHimAndEachGoesOnCooldown()
        {
            using var room = Room.Playing(5);
            var bufeno = Room.Hero("Player -1");
            var jack = Room.Hero("Bot 2");

            room.Command("cast 1 -5 -4");
            room.Command("wait 1");
            // Frost breath takes 175 of Jack's 1000 HP.
            Assert.Equal(825f, jack.Attributes.CurrentHP);
            Assert.Contains(jack.BuffHandler.Buffs, buff => buff.BuffData.ID == "BufenoSkill1Freeze");
            Assert.True(jack.Statuses.GetStatusValue(CharacterStatusType.Stun));
            Assert.Equal(1, jack.GetGraphicPart("Body").material.GetInt("_Freeze_Active"));

            room.Command("cast 3 -5 -4");
            room.Command("wait 1");
            // The charge takes another 175, from 825 to 650, and leaves Bufeno at (-4.2, -1.4),
            // beside Jack.
            Assert.Equal(650f, jack.Attributes.CurrentHP);
            Assert.Contains("Player -1 at (-4.2, -1.4)", room.Command("screen"));

            room.Command("cast 2");
            room.Command("wait 0.6");
            Assert.True(bufeno.BuffHandler.Buffs.Any(buff => buff.BuffData.ID == "BufenoSkill2Shield"));
            Assert.False(bufeno.Statuses.GetStatusValue(CharacterStatusType.CanTakeDamage));
            // The shell pushes Jack more than 3.5 units from Bufeno, who stood next to him after
            // the charge.
            Assert.True(Vector3.Distance(bufeno.transform.position, jack.transform.position) > 3.5f);

            for (int slot = 0; slot < 3; slot++)
            {
                Assert.Equal((int)BaseSpellState.Cooldown, bufeno.GetSpellByIndex(slot).CurrentState);
            }
        }
    }
}
