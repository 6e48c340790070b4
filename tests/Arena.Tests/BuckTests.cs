/*
 * Plays match 4 through console commands in one scripted sequence: Buck's knife fan and its damage
 * on Jack, the attack buff, the leap's landing spot, damage, stun and lift, the cooldowns of all
 * three skills, and then the basic attack's bullet fan. The checks build on one another in order;
 * for example, the leap's 325 damage is checked against the 900 HP left after the knives.
 */
using System.Linq;
using QuavoVan;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 5: Buck's three skills in play (match 4: Buck is the local player, Jack is bot 2 at (-5, -2)).
    public class BuckTests
    {
        [Fact]
        public void KnivesHitJackFrenzyRaisesAttackLeapLandsOnJackAndKnocksHimAirborne()
        {
            using var room = Room.Playing(4);
            var buck = Room.Hero("Player -1");
            var jack = Room.Hero("Bot 2");
            // The angles of the flying projectiles of that data from the aim (-5, -4), in whole degrees.
            float[] Spread(string projectileId) => Object.FindObjectsOfType<BaseWeaponBullet>().Where(b => b.ProjectileData.ID == projectileId)
                .Select(b => Mathf.Round(Vector3.SignedAngle(new Vector3(-5f, 0f, -4f), b.transform.forward, Vector3.up))).OrderBy(a => a).ToArray();

            room.Command("cast 3 -5 -4");
            room.Command("wait 0.2");
            // Sampled while the knives are still flying: three knives 10 degrees apart around the
            // aim.
            Assert.Equal(new[] { -10f, 0f, 10f }, Spread("BuckSkill3Knife"));
            room.Command("wait 0.6");
            // 100 off Jack's HP, matching the damage number shown at his position.
            Assert.Equal(900f, jack.Attributes.CurrentHP);
            Assert.Contains("number: 100 at (-5.0, -2.0)", room.Command("screen"));

            room.Command("cast 1");
            room.Command("wait 0.3");
            Assert.Equal(225f, buck.Stats.GetStatTotal(CharacterStatType.ATK));

            room.Command("cast 2 -5 -4");
            room.Command("wait 0.75");
            // Buck lands about 1.4 units from Jack at (-5, -2), within 0.2 of the expected spot.
            Assert.True(Vector3.Distance(buck.transform.position, new Vector3(-3.9f, 0f, -1.1f)) < 0.2f, buck.transform.position.ToString());
            Assert.Equal(900f - 325f, jack.Attributes.CurrentHP);
            Assert.True(jack.Statuses.GetStatusValue(CharacterStatusType.Stun));
            Assert.True(jack.GraphicHolder.localPosition.y > 0.1f, jack.GraphicHolder.localPosition.ToString());

            for (int i = 0; i < 3; i++)
            {
                Assert.Equal((int)BaseSpellState.Cooldown, buck.GetSpellByIndex(i).CurrentState);
            }

            room.Command("wait 1");
            room.Command("attack -5 -4");
            room.Command("wait 0.2");
            // Five bullets 8 degrees apart around the aim.
            Assert.Equal(new[] { -16f, -8f, 0f, 8f, 16f }, Spread("Bullet"));
        }
    }
}
