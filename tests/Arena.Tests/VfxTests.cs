/*
 * Checks visual effects in a playing room. These are the hit flash, seen through the
 * _Fresnel_Active material flag, a dash effect that follows a model bone, and buff effects that
 * must unhook from the hero's death event once they end.
 */
using System.Linq;
using System.Reflection;
using QuavoVan;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 14: the hit flash and the vfx handlers on heroes in a running room.
    public class VfxTests
    {
        [Fact]
        public void HitFlashesTheHeroForItsWholeTimeOnAHost()
        {
            using var room = Room.Playing(1);
            var body = Room.Hero("Bot 2").GetGraphicPart("Body");

            room.Command("attack");
            // The flag turns on within 2 seconds, is still on 0.05 seconds later and is off after
            // 0.2 more, with no cancellation in the log.
            Assert.True(room.RunUntil(() => body.material.GetInt("_Fresnel_Active") == 1, 2f));
            room.Run(0.05f);
            Assert.Equal(1, body.material.GetInt("_Fresnel_Active"));
            room.Command("wait 0.2");
            Assert.Equal(0, body.material.GetInt("_Fresnel_Active"));
            Assert.DoesNotContain("OperationCanceledException", room.Log);
        }

        [Fact]
        public void DashVfxFollowsBucksBodyBone()
        {
            using var room = Room.Playing(4);
            var buck = Room.Hero("Player -1");

            // Skill 2 is cast toward (-5, -4); its effect must sit at the Body bone's height, to
            // one decimal.
            room.Command("cast 2 -5 -4");
            Assert.True(room.RunUntil(() => Object.FindObjectsOfType<FollowVfxHandler_Local>().Any(), 1f));
            room.Run(0.1f);
            var dash = Object.FindObjectsOfType<FollowVfxHandler_Local>().Single();
            Assert.Equal(buck.FindModelBone("Body").position.y, dash.GraphicHolder.position.y, 1);
        }

        [Fact]
        public void VfxEndingBeforeItsHeroDiesLeavesNoDieListener()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var bot = Room.Hero("Bot 2");
            var onUnitDie = typeof(ArenaCharacter).GetField("onUnitDie", BindingFlags.Instance | BindingFlags.NonPublic);

            // Each buff brings one vfx handler, so four are found.
            foreach (var buff in new[] { "CommonSlow", "CommonBurn", "CommonStun", "CommonHeal" })
            {
                bot.TakeBuff(buff, player, bot);
            }
            room.Run(0.1f);
            Assert.Equal(4, Object.FindObjectsOfType<MonoBehaviour>().OfType<IArenaVfxHandler>().Count());
            Assert.True(room.RunUntil(() => !bot.BuffHandler.Buffs.Any(), 5f));
            room.Run(0.1f);
            // Once every buff has ended, onUnitDie is read through reflection, and none of its
            // listeners may be a vfx handler.
            var listeners = ((System.Delegate)onUnitDie.GetValue(bot)).GetInvocationList();
            Assert.DoesNotContain(listeners, listener => listener.Target is IArenaVfxHandler);

            // Damage equal to the current HP kills the bot, and the log must show no failed
            // despawn.
            bot.TakeDamage(player, bot.Attributes.CurrentHP);
            room.Run(0.1f);
            Assert.True(bot.IsDead());
            Assert.DoesNotContain("Cannot despawn", room.Log);
        }
    }
}
