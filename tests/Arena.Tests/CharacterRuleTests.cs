/*
 * Checks the character rules: stat totals with percent bonuses and limits, And/Or statuses, and
 * the event dispatcher. Life steal and the damage and death events are checked in a running room.
 */
using QuavoVan;
using QuavoVan.CoreGameplay;
using Xunit;

namespace Arena.Tests
{
    public class CharacterRuleTests
    {
        [Fact]
        public void StatTotalScalesByPercentAndStaysWithinLimits()
        {
            // The 200 passed here is the ceiling that the second check hits.
            var attack = new CharacterStat(100f, 0f, 200f, StatCalculatingType.Normal);
            attack.AddModifier(0f, 10f, 50f);
            // (100 + 10) × 1.5 = 165.
            Assert.Equal(165f, attack.GetTotal());

            attack.AddModifier(0f, 100f, 0f);
            // (100 + 110) × 1.5 = 315, held at the 200 limit.
            Assert.Equal(200f, attack.GetTotal());

            // One removal with the summed amounts takes away both modifiers, so the total falls
            // back to 100.
            attack.RemoveModifier(0f, 110f, 50f);
            Assert.Equal(100f, attack.GetTotal());

            var slow = new CharacterStat(1f, 0.5f, 5f, StatCalculatingType.Normal);
            slow.AddModifier(0f, 0f, -90f);
            // 1 × (1 − 0.9) = 0.1, raised to the 0.5 floor.
            Assert.Equal(0.5f, slow.GetTotal());
        }

        [Fact]
        public void TimeReduceStatAddsItsPercentBonus()
        {
            var reload = new CharacterStat(1f, 0.1f, 2f, StatCalculatingType.TimeReduce);
            reload.AddModifier(0f, 0f, 25f);
            // The percent bonus raises this total as well: 1 × 1.25.
            Assert.Equal(1.25f, reload.GetTotal());
        }

        [Fact]
        public void LifeStealStartsAtZeroAndTakesItsModifiers()
        {
            using var room = Room.Playing(1);
            var hero = Room.Hero("Player -1");
            Assert.Equal(0f, hero.Stats.GetStatTotal(CharacterStatType.LifeSteal));

            hero.AddStatModifiers(new[] { new CharacterStatModifier { stat = CharacterStatType.LifeSteal, flatBonus = 0.2f } });
            // The flat bonus adds straight onto the zero start.
            Assert.Equal(0.2f, hero.Stats.GetStatTotal(CharacterStatType.LifeSteal));
        }

        // The host is the server and a client at once: a hit and a death reach the hero's listeners once each.
        [Fact]
        public void HitAndDeathReachTheListenersOnceOnTheHost()
        {
            using var room = Room.Playing(1);
            var player = Room.Hero("Player -1");
            var bot = Room.Hero("Bot 2");
            int hits = 0, deaths = 0;
            bot.onUnitTakeDamage += (entity, damage) => hits++;
            bot.onUnitDie += (suspect, victim) => deaths++;

            // 400 leaves the bot alive; the next 600 brings the damage to 1000, its full HP, and
            // causes one death.
            bot.TakeDamage(player, 400f);
            Assert.Equal(1, hits);
            bot.TakeDamage(player, 600f);
            Assert.Equal((2, 1), (hits, deaths));
        }

        [Fact]
        public void StatusAndNeedsEveryModifierOrNeedsAny()
        {
            var canMove = new CharacterStatus(true, CharacterStatusLogic.And);
            Assert.True(canMove.GetValue());
            // Under And, one false modifier makes the value false; removing it by the same value
            // restores the default.
            canMove.AddModifier(false);
            Assert.False(canMove.GetValue());
            canMove.RemoveModifier(false);
            Assert.True(canMove.GetValue());

            var stunned = new CharacterStatus(false, CharacterStatusLogic.Or);
            // Under Or, a false modifier changes nothing, and a single true one is enough.
            stunned.AddModifier(false);
            Assert.False(stunned.GetValue());
            stunned.AddModifier(true);
            Assert.True(stunned.GetValue());
        }

        [Fact]
        public void DispatcherDeliversToRegisteredListenersOnly()
        {
            var dispatcher = new EventDispatcherT<NetworkEventID>();
            object received = null;
            int calls = 0;
            void Listener(object data) { received = data; calls++; }

            dispatcher.RegisterListener(NetworkEventID.UserActionInput, Listener);
            // An event posted under another ID does not reach the listener.
            dispatcher.PostEvent(NetworkEventID.NetworkPlayerDisconnect, "other");
            dispatcher.PostEvent(NetworkEventID.UserActionInput, "input");
            Assert.Equal(("input", 1), (received, calls));

            dispatcher.RemoveListener(NetworkEventID.UserActionInput, Listener);
            // After removal, a post no longer calls the listener, so calls stays at 1.
            dispatcher.PostEvent(NetworkEventID.UserActionInput, "again");
            Assert.Equal(1, calls);
        }
    }
}
