/*
 * Gives Common buffs straight to heroes in a running match 1 room, as skills would on the server
 * side. Time is stepped with Run or RunUntil to watch each buff's stat, status, HP and shader
 * changes start and end. Vfx finds the live handler objects, so each test can check that a buff's
 * visual sits on the right bone and is gone when the buff ends. The last test plays match 6 for
 * the bow, and each test opens its own room and disposes it through using.
 */
using System.Linq;
using QuavoVan;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 5: the Common buffs on heroes in a running room, given on the server side as skills give them:
    // stack logic, ticks, expiry and each effect's result, with the vfx each one shows.
    public class BuffTests
    {
        // The live vfx handlers of exactly this class that show the vfx data `id`.
        private static T[] Vfx<T>(string id) where T : Component, IArenaVfxHandler
        {
            // The exact type comparison leaves out handlers of derived types, and the
            // null-conditional skips handlers that have no vfx data.
            return Object.FindObjectsOfType<T>().Where(h => h.GetType() == typeof(T) && h.VfxData?.ID == id).ToArray();
        }

        /// <summary>
        /// Reads the move speed total, so every active modifier is included.
        /// </summary>
        private static float Speed(ArenaHero hero) => hero.Stats.GetStatTotal(CharacterStatType.MoveSpeed);

        [Fact]
        public void SlowStacksToItsMaxResetsItsDurationAndEndsWithItsModifiers()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var bot = Room.Hero("Bot 2");
            float speed = Speed(bot);

            bot.TakeBuff("CommonSlow", player, bot);
            room.Run(0.1f);
            // One stack takes 30% off: speed × 0.7.
            Assert.Equal(speed * 0.7f, Speed(bot), 3);
            var follow = Assert.Single(Vfx<FollowVfxHandler>("CommonSlow"));
            Assert.Equal(bot.FindModelBone("Body").position, follow.GraphicHolder.position);

            room.Run(1.5f);
            // At 1.6 s the first slow is still on, and two more takes leave a single buff at 2
            // stacks, so the third take hits the stack limit.
            bot.TakeBuff("CommonSlow", player, bot);
            bot.TakeBuff("CommonSlow", player, bot);
            var slow = Assert.Single(bot.BuffHandler.Buffs);
            Assert.Equal(2, slow.StackCount);
            // Two stacks take 60% off: speed × 0.4.
            Assert.Equal(speed * 0.4f, Speed(bot), 3);

            room.Run(1.5f);
            // The slow still runs 1.5 s after the last take and 3.1 s after the first, so each
            // take restarted its duration; it must then end within one more second.
            Assert.False(slow.IsEnd);
            Assert.True(room.RunUntil(() => !bot.BuffHandler.Buffs.Any(), 1f));
            // Speed returns exactly to its start value, so every stack's modifier was removed.
            Assert.Equal(speed, Speed(bot), 3);
            Assert.Empty(Vfx<FollowVfxHandler>("CommonSlow"));
        }

        [Fact]
        public void BurnHitsOnAddAndEachSecondThenExpiresAndResetsWhenTakenAgain()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var bot = Room.Hero("Bot 2");
            var body = bot.GetGraphicPart("Body");

            bot.TakeBuff("CommonBurn", player, bot);
            room.Run(0.1f);
            // The add alone deals 50: 1000 → 950.
            Assert.Equal(950f, bot.Attributes.CurrentHP);
            Assert.Equal(1, body.material.GetInt("_Burn_Active"));
            var flame = Assert.Single(Vfx<AttachVfxHandler>("CommonBurn"));
            Assert.Same(bot.FindModelBone("Body"), flame.GraphicHolder.parent);

            room.Run(1f);
            // The tick at the first second deals another 50: 950 → 900.
            Assert.Equal(900f, bot.Attributes.CurrentHP);
            bot.TakeBuff("CommonBurn", player, bot);
            // Taking the burn again resets the single buff's elapsed time to zero and does not add
            // a second burn.
            Assert.Equal(0, Assert.Single(bot.BuffHandler.Buffs).CurrentDuration);

            Assert.True(room.RunUntil(() => !bot.BuffHandler.Buffs.Any(), 4f));
            // Going from 900 to 750 means three more 50-point hits land before the burn ends.
            Assert.Equal(750f, bot.Attributes.CurrentHP);
            Assert.Equal(0, body.material.GetInt("_Burn_Active"));
            Assert.Empty(Vfx<AttachVfxHandler>("CommonBurn"));
        }

        [Fact]
        public void StunStopsMovingAndAttackingUntilItExpires()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var gun = (RangeAttackSpell)player.GetNormalAttackSpell();
            int bullets = gun.CurrentBulletCount;

            player.TakeBuff("CommonStun", player, player);
            // The move order is given during the stun; the final position check shows it is kept
            // and carried out once the stun ends.
            room.Command("move 1 0");
            room.Command("wait 0.5");
            var start = player.transform.position;
            room.Command("attack 1 0");
            room.Command("wait 0.5");
            Assert.True(player.Statuses.GetStatusValue(CharacterStatusType.Stun));
            Assert.Equal(start, player.transform.position);
            // No bullet is spent while the hero is stunned.
            Assert.Equal(bullets, gun.CurrentBulletCount);
            var stars = Assert.Single(Vfx<AttachVfxHandler_Local>("CommonStun"));
            Assert.Same(player.FindModelBone("Head"), stars.GraphicHolder.parent);

            room.Command("wait 1");
            // The hero is still stunned at 1 s and free at 2 s, so the stun lasts somewhere
            // between the two.
            Assert.False(player.Statuses.GetStatusValue(CharacterStatusType.Stun));
            Assert.True(player.transform.position.x - start.x > 1f);
            Assert.Empty(Vfx<AttachVfxHandler_Local>("CommonStun"));
        }

        [Fact]
        public void RootStopsMovingButNotAttacking()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var gun = (RangeAttackSpell)player.GetNormalAttackSpell();
            int bullets = gun.CurrentBulletCount;

            player.TakeBuff("CommonRoot", player, player);
            room.Command("move 1 0");
            room.Command("wait 0.5");
            var start = player.transform.position;
            room.Command("attack 1 0");
            room.Command("wait 0.5");
            Assert.Equal(start, player.transform.position);
            // A rooted hero still attacks, spending one bullet.
            Assert.Equal(bullets - 1, gun.CurrentBulletCount);
            Assert.Single(Vfx<DefaultVfxHandler>("CommonRoot"));

            room.Command("wait 1");
            Assert.True(player.transform.position.x - start.x > 1f);
            Assert.Empty(Vfx<DefaultVfxHandler>("CommonRoot"));
        }

        [Fact]
        public void HealsAddUpKnockbackPushesKnockUpLiftsAndFreezeStops()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var bot = Room.Hero("Bot 2");

            // Starting at 500 leaves room for both heals to show: 500 + 2 × 150 = 800.
            bot.Attributes.SetCurrentHp(500f);
            bot.TakeBuff("CommonHeal", player, bot);
            bot.TakeBuff("CommonHeal", player, bot);
            room.Run(0.1f);
            Assert.Equal(800f, bot.Attributes.CurrentHP);
            // The two heals stay as two separate buffs, each with its own vfx, and are not merged
            // into one stacked buff.
            Assert.Equal(2, bot.BuffHandler.Buffs.Count());
            Assert.Equal(2, Vfx<FollowVfxHandler_Local>("CommonHeal").Length);
            Assert.True(room.RunUntil(() => !bot.BuffHandler.Buffs.Any(), 1.5f));
            var noHeal = new CharacterStatusModifier(CharacterStatusType.CanTakeHeal, false);
            bot.AddStatusModifier(noHeal);
            bot.TakeBuff("CommonHeal", player, bot);
            room.Run(0.1f);
            // With CanTakeHeal false the third heal adds nothing, so HP stays at 800.
            Assert.Equal(800f, bot.Attributes.CurrentHP);
            // The same modifier instance is removed, so the bot is back in its normal state for
            // the steps that follow.
            bot.RemoveStatusModifier(noHeal);
            Assert.True(room.RunUntil(() => !bot.BuffHandler.Buffs.Any(), 1.5f));

            var start = bot.transform.position;
            // The extra argument sets the push direction, +x here.
            bot.TakeBuff("CommonKnockback", player, bot, Vector3.right);
            room.Run(0.1f);
            Assert.Single(Vfx<DefaultVfxHandler_Local>("CommonKnockback"));
            room.Run(0.5f);
            // After 0.6 s the bot has moved 2.5 to 3.5 units along +x, and movement is no longer
            // locked.
            Assert.InRange(bot.transform.position.x - start.x, 2.5f, 3.5f);
            Assert.False(bot.Statuses.GetStatusValue(CharacterStatusType.LockMovement));
            Assert.Empty(Vfx<DefaultVfxHandler_Local>("CommonKnockback"));

            bot.TakeBuff("CommonKnockUp", player, bot);
            room.Run(0.5f);
            Assert.True(bot.Statuses.GetStatusValue(CharacterStatusType.Stun));
            // Only the model holder is lifted, not the hero's transform; the failure message shows
            // its local position.
            Assert.True(bot.GraphicHolder.localPosition.y > 1.5f, bot.GraphicHolder.localPosition.ToString());
            room.Run(0.6f);
            Assert.False(bot.Statuses.GetStatusValue(CharacterStatusType.Stun));
            Assert.Equal(0f, bot.GraphicHolder.localPosition.y);

            bot.TakeBuff("CommonFreeze", player, bot);
            room.Run(0.1f);
            Assert.True(bot.Statuses.GetStatusValue(CharacterStatusType.Stun));
            Assert.Equal(1, bot.GetGraphicPart("Body").material.GetInt("_Freeze_Active"));
            room.Run(1.5f);
            Assert.False(bot.Statuses.GetStatusValue(CharacterStatusType.Stun));
            Assert.Equal(0, bot.GetGraphicPart("Body").material.GetInt("_Freeze_Active"));
        }

        // A damage effect's percent part scales with the attack of the buff's source (Jack, 100), not its target's (Luna, 150).
        [Fact]
        public void PercentDamageScalesWithTheSourcesAttack()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var bot = Room.Hero("Bot 2");

            bot.TakeBuff("CommonSlow", player, bot);
            // The slow only carries the effect here: the DamageEffect, built with 0 and 100, is
            // fired by hand at the OnAdd moment on that buff.
            new DamageEffect(0f, 100f).OnTrigger(BuffMoment.OnAdd, Assert.Single(bot.BuffHandler.Buffs));
            room.Run(0.1f);
            // 1000 − 100 = 900; if the target's attack were used, the result would be 850.
            Assert.Equal(900f, bot.Attributes.CurrentHP);
        }

        // At 120 frames a second (8.33 ms each) the burn still ticks each second and ends after its 3.5 s.
        [Fact]
        public void BurnKeepsItsTimeAtAHighFrameRate()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var bot = Room.Hero("Bot 2");

            bot.TakeBuff("CommonBurn", player, bot);
            // 1.02 s covers the hit on add and the tick at one second: 1000 → 900.
            room.Run(1.02f, 1f / 120f);
            Assert.Equal(900f, bot.Attributes.CurrentHP);
            // 3.52 s in total passes the burn's duration.
            room.Run(2.5f, 1f / 120f);
            Assert.Empty(bot.BuffHandler.Buffs);
        }

        // The normal-attack kinds: melee (Sword), gun (Pistol) and shotgun (Shotgun) play in match 1; the Bow's plain
        // ranged attack plays in match 6, where the local FireFox holds it.
        [Fact]
        public void BowShootsAnArrowThatSpendsABulletAndHits()
        {
            using var room = Room.Playing(6);
            var bow = Room.Hero("Player -1").GetNormalAttackSpell();
            // The bow is the exact RangeAttackSpell type, not a subclass.
            Assert.Equal(typeof(RangeAttackSpell), bow.GetType());
            var bot = Room.Hero("Bot 2");
            int bullets = ((RangeAttackSpell)bow).CurrentBulletCount;

            room.Command("attack -5 -4");
            room.Command("wait 0.3");
            // Within 0.3 s the shot has spent one bullet, and a single BowArrow bullet is in
            // flight.
            Assert.Equal(bullets - 1, ((RangeAttackSpell)bow).CurrentBulletCount);
            Assert.Equal("BowArrow", Assert.Single(Object.FindObjectsOfType<BaseWeaponBullet>()).ProjectileData.ID);
            room.Command("wait 0.5");
            // The arrow deals 150 to the bot.
            Assert.Equal(850f, bot.Attributes.CurrentHP);
        }
    }
}
