/*
 * Plays matches as a player would, typing commands into a Room and checking hero positions, bullet
 * counts, screen text and the captured log. Play advances only when the engine is stepped: a
 * command returns its text and then steps for its `wait` seconds, and RunUntil steps until a
 * condition holds. Disposing each room resets the engine, so no two tests share a match.
 */
using System.Linq;
using QuavoVan.CoreGameplay;
using QuavoVan.SolePvpGameplay;
using StandIn;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 4: the windows, the controls and the start's commands.
    public class PlayTests
    {
        [Fact]
        public void CountdownThenMoveAlongXAndStop()
        {
            using var room = new Room(1);
            Assert.True(room.RunUntil(() => room.Log.Contains("[UI] open StartGameWindow"), 10f), room.Log);
            room.Run(1f);
            // One second into the countdown, the screen shows a single digit from 1 to 4.
            Assert.Matches("TextCountdown: [1-4]", room.Command("screen"));
            Assert.True(room.RunUntil(() => room.Log.Contains("[UI] open ActionPhaseWindow"), 6f), room.Log);

            var start = Room.Hero("Player -1").transform.position;
            // The direction holds through the wait until stop, so one second should carry the hero
            // more than 2 units along x while z drifts by less than 0.1.
            room.Command("move 1 0");
            room.Command("wait 1");
            var moved = Room.Hero("Player -1").transform.position;
            room.Command("stop");
            room.Command("wait 1");

            Assert.True(moved.x - start.x > 2f && Mathf.Abs(moved.z - start.z) < 0.1f, $"{start} -> {moved}");
            // A second after stop, x still matches to one decimal, so the hero stood still.
            Assert.Equal(moved.x, Room.Hero("Player -1").transform.position.x, 1);
            Assert.Contains($"Player -1 at ({moved.x:0.0}, {moved.z:0.0})", room.Command("screen"));
        }

        [Fact]
        public void AttackHitsTheBotInRangeAndRangedAttackSpendsBulletsThenReloads()
        {
            using var room = Room.Playing(1);
            var bot = Room.Hero("Bot 2");

            // With no direction given, the attack reaches Bot 2, which starts at (-5, 0, -2); its
            // 900 HP appears on screen as 900 / 10 = 90.
            room.Command("attack");
            room.Command("wait 0.6");

            Assert.Equal(900f, bot.Attributes.CurrentHP);
            Assert.Contains("number: ", room.Command("screen"));
            Assert.Contains($"Bot 2 at (-5.0, -2.0) hp {bot.Attributes.CurrentHP / 10f:0}%", room.Command("screen"));

            var spell = (RangeAttackSpell)Room.Hero("Player -1").GetNormalAttackSpell();
            room.Command("wait 1");
            int bullets = spell.CurrentBulletCount;
            // Aimed along +x from the hero's start at z = 2, so after 0.3 seconds the bullet is
            // past x = 1 and near that z.
            room.Command("attack 1 0");
            room.Command("wait 0.3");
            Assert.Equal(bullets - 1, spell.CurrentBulletCount);
            var bullet = Object.FindObjectsOfType<BaseWeaponBullet>().Last().transform.position;
            Assert.True(bullet.x > 1f && Mathf.Abs(bullet.z - 2f) < 0.5f, bullet.ToString());

            // Fires along +z until the magazine is empty; the count must then rise again within 10
            // seconds without any attack.
            while (spell.CurrentBulletCount > 0)
            {
                room.Command("wait 1");
                room.Command("attack 0 1");
                room.Command("wait 0.3");
            }

            Assert.Matches("Player -1 .* bullets 0%", room.Command("screen"));
            Assert.True(room.RunUntil(() => spell.CurrentBulletCount > 0, 10f));
        }

        [Fact]
        public void KillingABotShowsKillLogAndAliveCountAndTheLastHeroWins()
        {
            using var room = Room.Playing(1);
            var bot = Room.Hero("Bot 2");

            // The condition itself attacks, and each command's wait adds play time beyond
            // RunUntil's own frames, so the 60 seconds counts only those frames.
            Assert.True(room.RunUntil(() =>
            {
                room.Command("attack");
                room.Command("wait 0.3");
                return bot.IsDead();
            }, 60f), room.Log);

            var screen = room.Command("screen");
            Assert.Contains("TextKillLog: Player -1 killed Bot 2", screen);
            Assert.Contains("TextPetoAlive: 2", screen);

            // The last bot is left alone, yet the match still ends with the local hero winning at
            // position 1.
            Assert.True(room.RunUntil(() => room.Log.Contains("[UI] open EndGameWindow"), 120f), room.Log);
            Assert.Contains("[UI] win, position 1", room.Log);
        }

        [Fact]
        public void LocalHeroOutsideTheZoneLosesWithItsPosition()
        {
            using var room = Room.Playing(1);
            // Four seconds toward -x put the hero outside the zone, and it finishes last of three.
            room.Command("move -1 0");
            room.Command("wait 4");
            room.Command("stop");

            Assert.True(room.RunUntil(() => room.Log.Contains("[UI] open EndGameWindow"), 120f), room.Log);
            Assert.Contains("[UI] lose, position 3", room.Log);
            Assert.Contains("TextResult: lose", room.Command("screen"));
        }

        [Fact]
        public void MistypedCommandsAndMissingSkillsAreRefused()
        {
            using var room = Room.Playing(1);

            Assert.StartsWith("unknown command", room.Command("mvoe 1 0"));
            Assert.StartsWith("unknown command", room.Command("cast x"));
            Assert.Equal("the hero has no skill 4", room.Command("cast 4 1 0"));
            // Skill 3 is cast directly on the hero, bypassing the commands, and the next wait must
            // return no text.
            Room.Hero("Player -1").CastSpell(3, Vector3.right, false);
            Assert.Null(room.Command("wait 0.1"));
        }
    }
}
