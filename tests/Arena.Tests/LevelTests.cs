/*
 * Plays match 1's level props through commands and events. A crate broken by two attacks drops an
 * attack power-up, whose pickup is counted and raises ATK, and which is dropped again on death.
 * The other tests check that loaded graphics keep their rotation, the healing point heals once
 * then waits, a bush hides the hero until it attacks, the dead zone shrinks and hurts only those
 * outside, and walls stop bullets and movement.
 */
using System.Linq;
using QuavoVan;
using QuavoVan.CoreGameplay;
using UnityEngine;
using Xunit;

namespace Arena.Tests
{
    // Issue 5: the level's props (crates and power-ups, healing point, bush, dead zone, boundaries), match 1.
    public class LevelTests
    {
        [Fact]
        public void BrokenCrateDropsAPowerUpThatRaisesTheCounterAndAttack()
        {
            using var room = Room.Playing(1);
            var hero = Room.Hero("Player -1");
            // The crate is picked by its exact placed position.
            var crate = Object.FindObjectsOfType<LevelCrateProp>().Single(c => c.transform.position == new Vector3(-6f, 0f, 10f));
            var blocker = (BoxCollider)((LevelPropColliderController)crate.EntityCollider).PropCollider;
            Assert.Equal((new Vector3(1.5f, 1.5f, 1.5f), new Vector3(0f, 0.75f, 0f)), (blocker.size, blocker.center)); // the crate's data
            room.Command("move 0 1");
            room.Command("wait 1.5");
            room.Command("stop");

            room.Command("attack -6 2");
            room.Command("wait 1");
            // One attack leaves the crate at 100 HP.
            Assert.Equal(100f, crate.CurrentHP);
            room.Command("attack -6 2");
            room.Command("wait 1");
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // crate was destroyed.
            Assert.True(crate == null);
            var powerUp = Object.FindObjectsOfType<PowerUpEntity>().Single();
            Assert.Equal("PowerUpAtk", powerUp.PowerUpData.ID);
            Assert.Contains("Attack Up at (-6.0, 10.0)", room.Command("screen"));

            room.Command("move -6 2");
            // The same null check detects the pickup; walking toward (-6, 2) must reach the
            // power-up within 3 s.
            Assert.True(room.RunUntil(() => powerUp == null, 3f));
            room.Command("stop");
            Assert.Matches("Player -1 .* power-ups 1", room.Command("screen"));
            // The pickup raises the hero's attack total from 100 to 120.
            Assert.Equal(120f, hero.Stats.GetStatTotal(CharacterStatType.ATK));

            var headUI = hero.GetComponentInChildren<CharacterHeadUI>();
            // Death comes from posting an EntityTakeDamage event of 2000, not from calling
            // TakeDamage.
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityTakeDamage, new TakeDamageData(Room.Hero("Bot 2"), hero, 2000f));
            room.Run(0.1f);
            Assert.True(hero.IsDead());
            Assert.Equal("PowerUpAtk", Object.FindObjectsOfType<PowerUpEntity>().Single().PowerUpData.ID); // dropped once, and no longer counted
            // The head UI counter reads 0 after the death.
            Assert.Equal("0", headUI.textPowerUpCollected.text);
        }

        [Fact]
        public void LoadedGraphicsTakeTheRotationOffsetAndTheAnimator()
        {
            using var room = Room.Playing(1);
            // A power-up is created through the CreatePowerUp event, so one exists to load a
            // graphic on.
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.CreatePowerUp, new CreatePowerUpEventData("PowerUpHp", new Vector3(0f, 0f, -6f)));
            room.Run(0.1f);
            var hero = Room.Hero("Bot 2");
            var crate = Object.FindObjectsOfType<LevelCrateProp>().First();
            var powerUp = Object.FindObjectsOfType<PowerUpEntity>().Single();
            var turn = Quaternion.Euler(0f, 90f, 0f);

            // Each load gets the same 90° turn about y, and its return value is discarded; the run
            // that follows lets loading finish.
            _ = hero.LoadGraphic(hero.CharacterData.ModelCode, "Hero", hero.SelectedSkinId, Vector3.zero, turn);
            _ = crate.LoadGraphic("LevelCrate", "Hero", crate.SelectedSkinId, Vector3.zero, turn);
            _ = powerUp.LoadGraphic("PowerUpHp", null, 0, Vector3.zero, turn);
            room.Run(0.1f);

            Assert.Equal(new[] { turn, turn, turn }, new[] { hero.Model, crate.Model, powerUp.Model }.Select(model => model.transform.localRotation));
            // The crate's model gets the animator controller named by the second argument.
            Assert.Equal("Hero", crate.Model.GetComponent<Animator>()?.runtimeAnimatorController?.name);
        }

        [Fact]
        public void HealingPointHealsThenCoolsDown()
        {
            using var room = Room.Playing(1);
            var hero = Room.Hero("Player -1");
            room.Command("move 0 1");
            room.Command("wait 5.5"); // at the north boundary, outside the shrinking zone
            // The hero has lost HP outside the zone, so there is room for a heal.
            Assert.True(hero.Attributes.CurrentHP < 1000f);

            room.Command("move 6 -9.5");
            // Walks toward the healing point at (6, 0, 10) until within 3 units of it.
            Assert.True(room.RunUntil(() => Vector3.Distance(hero.transform.position, new Vector3(6f, 0f, 10f)) < 3f, 5f));
            var hurt = hero.Attributes.CurrentHP;
            Assert.True(room.RunUntil(() => hero.Attributes.CurrentHP > hurt, 1f));
            room.Command("stop");
            Assert.Equal(hurt + 250f, hero.Attributes.CurrentHP); // 10% of 1000 HP, times 2.5 (HealingModify is at least 1.5)

            room.Command("wait 2");
            // Two more seconds in range add nothing, because the point is cooling down.
            Assert.Equal(hurt + 250f, hero.Attributes.CurrentHP);
        }

        [Fact]
        public void HeroInABushIsHiddenFromOthersUntilItAttacks()
        {
            using var room = Room.Playing(1);
            var vision = Room.Hero("Player -1").BushVisionHandler;
            var bot = Room.Hero("Bot 2");
            Assert.True(vision.CanSeeMe(bot));

            room.Command("move -3 1");
            // About 3.2 s of walking reaches the bush.
            room.Command("wait 3.2");
            room.Command("stop");
            Assert.True(vision.IsInBush);
            Assert.False(vision.CanSeeMe(bot));

            room.Command("attack 1 0");
            room.Command("wait 0.2");
            // An attack reveals the hero at once; 1.5 s later it is hidden again.
            Assert.True(vision.CanSeeMe(bot));
            room.Command("wait 1.5");
            Assert.False(vision.CanSeeMe(bot));
        }

        [Fact]
        public void DeadZoneShrinksAndHurtsOnlyThoseOutside()
        {
            using var room = Room.Playing(1);
            var safeZone = Object.FindObjectsOfType<DeadZoneEntity>().Single().GetComponent<BoxCollider>();
            // The zone starts 40 units wide.
            Assert.Equal(40f, safeZone.size.x);

            room.Command("move -1 0");
            // The player walks west out of the zone while the bots stay inside.
            room.Command("wait 7");

            // After 7 s the zone has shrunk by at least 4 units.
            Assert.True(safeZone.size.x <= 36f, safeZone.size.ToString());
            Assert.True(Room.Hero("Player -1").Attributes.CurrentHP < 1000f);
            Assert.Equal(1000f, Room.Hero("Bot 2").Attributes.CurrentHP);
            Assert.Equal(1000f, Room.Hero("Bot 3").Attributes.CurrentHP);
        }

        [Fact]
        public void BoundariesStopMovementAndBullets()
        {
            using var room = Room.Playing(1);
            var hero = Room.Hero("Player -1");
            room.Command("move -1 0");
            room.Command("wait 3.5");

            room.Command("attack -1 0");
            var farthest = 0f;
            Assert.True(room.RunUntil(() =>
            {
                var bullets = Object.FindObjectsOfType<BaseWeaponBullet>();
                // Appending the running minimum keeps the sequence non-empty, so Min never runs on
                // an empty array once every bullet is gone.
                farthest = bullets.Select(bullet => bullet.transform.position.x).Append(farthest).Min();
                // The loop ends only after some bullet was seen west of x = 0 and none remain.
                return farthest < 0f && bullets.Length == 0;
            }, 1f));
            Assert.InRange(farthest, -20.5f, -18f); // the west wall's inner face is at x = -20; unstopped it would reach -22

            room.Command("move -1 0");
            room.Command("wait 2");
            // The hero stops between -19.6 and -19.3, just inside the wall face at -20.
            Assert.InRange(hero.transform.position.x, -19.6f, -19.3f);
        }
    }
}
