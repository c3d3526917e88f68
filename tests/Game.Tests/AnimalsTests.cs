/*
 * Exercises the game's animals end to end: each test boots the game, creates animals through
 * AnimalsSpawnZone objects or the island's zones prefab, advances simulated time with Frames.Step
 * and TestGame.Run, then checks the animals' types, health, behaviour states and effects on the
 * player. The class is also an EventBus subscriber whose ReceiveMessage records every dead life
 * form in _deaths. Only the boar test subscribes it, to the death topic alone, and it unsubscribes
 * before asserting. Errors logged while the game runs are gathered in a list and asserted empty,
 * with the joined messages as the failure text.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Models;
using UnityEngine;
using Xunit;
using static Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior;
using static Assets.Scripts.Controllers.Characters.Behaviours.PredatorBehaviour;

namespace Game.Tests
{
    public class AnimalsTests : ISubscriber
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so this list starts empty in every
        /// test.
        /// </summary>
        private readonly List<BasicLifeForm> _deaths = new List<BasicLifeForm>();

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Every message is cast to LifeFormDeathMessage, so a message of any other type would
            // throw here; subscribe this class only to Topic.OnLifeFormDeath.
            _deaths.Add(((LifeFormDeathMessage)baseMessage).BasicLifeform);
        }

        /// <summary>
        /// A zone of one animal far from the island's own, initialised as the level does it.
        /// </summary>
        private static BasicLifeForm Spawn(GameManager gameManager, AnimalType type, Vector3 position, float radius)
        {
            // The count, radius and distance are set before Init because the animal is taken from
            // the zone's children straight after Init; a count of 1 makes GetComponentInChildren
            // return that one animal.
            var zone = new GameObject("Zone").AddComponent<AnimalsSpawnZone>();
            zone.transform.position = position;
            zone.AnimalType = type;
            zone.AnimalsCount = 1;
            zone.Radius = radius;
            zone.TrackPlayerDistance = 50;
            zone.Init(gameManager);
            // Gives null if Init produced no BasicLifeForm, which would fail the caller later.
            return zone.GetComponentInChildren<BasicLifeForm>();
        }

        private static void PlacePlayer(GameManager gameManager, Vector3 position)
        {
            gameManager.LevelManager.Player.transform.position = position;
        }

        [Fact]
        public void TheIslandsZonesSpawnAnimalsFromTheirTemplatesThatLiveAndRoam()
        {
            var errors = new List<string>();
            TestGame.Start(null, 0);
            // Scenes are not written: the island's zones object is put where the scene holds it,
            // away from the respawn point.
            var zones = Resources.Load<GameObject>("Prefabs/World/AnimalsSpawnZones");
            // DontDestroyOnLoad keeps the copy alive through scene loads, since
            // SceneManager.FinishLoad destroys root objects not kept on load.
            Object.DontDestroyOnLoad(Object.Instantiate(zones, new Vector3(300f, 0f, 300f), Quaternion.identity));
            // The hook is attached after Start, so only errors raised during the fourteen
            // simulated seconds below are collected.
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error)
                {
                    errors.Add(condition + stackTrace);
                }
            };
            TestGame.Run(4);
            // Positions are taken after four seconds, when the zones have spawned, and compared
            // with those ten seconds later.
            var animals = Object.FindObjectsOfType<BasicLifeForm>();
            var spawnPoints = animals.Select(animal => animal.transform.position).ToArray();

            TestGame.Run(10);

            Assert.True(errors.Count == 0, string.Join("\n----\n", errors));
            // OrderBy sorts by the enum's underlying value, so the expected list of seven holds
            // only if 公猪, 兔子 and 狼 are declared in this order: two, three and two of each.
            Assert.Equal(new[] {AnimalType.公猪, AnimalType.公猪, AnimalType.兔子, AnimalType.兔子, AnimalType.兔子, AnimalType.狼, AnimalType.狼},
                animals.Select(animal => animal.Type).OrderBy(type => type));
            // Each animal must be alive and carry exactly one DeadReward entry.
            Assert.All(animals, animal => Assert.True(animal.Health > 0 && animal.DeadReward.Count == 1));
            Assert.Equal(2, animals.OfType<PredatorAnimal>().Count());
            // Vector3 equality through IEquatable compares components exactly, so the sequences
            // differ as soon as any one animal has moved at all.
            Assert.NotEqual(spawnPoints, animals.Select(animal => animal.transform.position));
        }

        [Fact]
        public void BearsDeerFoxesAndZombiesSpawnFromTheirTemplatesTheHuntersAsPredators()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);

            // Zone i sits at x = 500 + 50·i, giving x of 500, 550, 600 and 650 at z = 500, each
            // with radius 10, so their animals stay apart.
            var animals = new[] {AnimalType.熊, AnimalType.鹿, AnimalType.狐狸, AnimalType.僵尸}
                .Select((type, i) => Spawn(gameManager, type, new Vector3(500f + 50f * i, 0f, 500f), 10f)).ToArray();
            TestGame.Run(1);

            Assert.True(errors.Count == 0, string.Join("\n----\n", errors));
            // Expected values follow the spawn order: 熊, 鹿, 狐狸, 僵尸.
            Assert.Equal(new[] {250f, 60f, 40f, 100f}, animals.Select(animal => animal.MaxHealth));
            Assert.Equal(new[] {true, false, true, true}, animals.Select(animal => animal is PredatorAnimal));
        }

        [Fact]
        public void ARabbitFleesWhenThePlayerNearsAndCalmsDownWhenHeLeaves()
        {
            var gameManager = BootTests.Boot(new List<string>());
            var rabbit = Spawn(gameManager, AnimalType.兔子, new Vector3(500f, 0f, 500f), 20f);
            TestGame.Run(1);
            // After one calm second, with the player far off, the rabbit must not be running.
            Assert.IsNotType<BaseRunState>(rabbit.Behaviour.CurrentState);

            PlacePlayer(gameManager, rabbit.transform.position + new Vector3(3f, 0f, 0f));
            // Steps of 0.1 s for about one second, stopping early once the rabbit runs; if it
            // never does, the loop simply ends and the IsType assertion below fails.
            for (var time = 0f; time < 1f && !(rabbit.Behaviour.CurrentState is BaseRunState); time += 0.1f)
            {
                Frames.Step(0.1f);
            }
            // The position is taken once running has begun, so one further step must move the
            // rabbit away from it.
            var fleeFrom = rabbit.transform.position;
            Frames.Step(0.1f);

            Assert.IsType<BaseRunState>(rabbit.Behaviour.CurrentState);
            Assert.NotEqual(fleeFrom, rabbit.transform.position);

            // The player goes 45 units along z from the zone centre and the rabbit gets seven
            // seconds to calm down.
            PlacePlayer(gameManager, new Vector3(500f, 0f, 545f));
            TestGame.Run(7);

            Assert.IsNotType<BaseRunState>(rabbit.Behaviour.CurrentState);
        }

        [Fact]
        public void AWolfChasesThePlayerStrikesAtItsRateAndStopsWhenItCalmsDown()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            // The cast throws if the spawned 狼 is not a PredatorAnimal; a radius of 0 with the
            // player 12 units along z gives a known starting gap.
            var wolf = (PredatorAnimal)Spawn(gameManager, AnimalType.狼, new Vector3(500f, 0f, 500f), 0f);
            PlacePlayer(gameManager, new Vector3(500f, 0f, 512f));
            var health = gameManager.LevelManager.Player.PlayerStatsController.Health;
            var start = health.CurrentValue;

            // Steps for up to ten simulated seconds until the wolf reaches the attack state.
            for (var time = 0f; time < 10f && !(wolf.Behaviour.CurrentState is PredatorAttackState); time += 0.1f)
            {
                Frames.Step(0.1f);
            }
            // One step after entering the attack state must deal exactly one DamagePerSec, and the
            // following four seconds exactly two more.
            Frames.Step(0.1f);
            var afterFirstStrike = health.CurrentValue;
            TestGame.Run(4);

            Assert.IsType<PredatorAttackState>(wolf.Behaviour.CurrentState);
            // A squared distance of at most 10 means the wolf ends within about 3.16 units of the
            // player's spot.
            Assert.True((wolf.transform.position - new Vector3(500f, 0f, 512f)).sqrMagnitude <= 10f);
            Assert.Equal(start - wolf.DamagePerSec, afterFirstStrike);
            Assert.Equal(afterFirstStrike - 2 * wolf.DamagePerSec, health.CurrentValue);

            // Calm in the attack state: it goes to walk and strikes no more in that update.
            wolf.MaxWorry = 0f;
            wolf.CurrentWorry = 0f;
            wolf.DamageTimer = 0f;
            // Health is read just before the single step, so any strike during it would show as a
            // difference.
            var beforeCalm = health.CurrentValue;
            Frames.Step(0.1f);

            Assert.IsType<PredatorWalkState>(wolf.Behaviour.CurrentState);
            Assert.Equal(beforeCalm, health.CurrentValue);
            Assert.True(errors.Count == 0, string.Join("\n----\n", errors));
        }

        [Fact]
        public void AKilledBoarLeavesItsLootRaisesTheDeathMessageAndCountsForTheHunter()
        {
            var errors = new List<string>();
            var gameManager = BootTests.Boot(errors);
            var boar = Spawn(gameManager, AnimalType.公猪, new Vector3(500f, 0f, 500f), 0f);
            var ratings = gameManager.LevelManager.Player.PlayerStatsController.Ratings;
            var hunted = ratings.PlayerHunted;
            // Subscribes before the kill and unsubscribes before any assertion, so a failing
            // assertion cannot leave this instance subscribed.
            EventBus.Instance.Subscribe(Topic.OnLifeFormDeath, this);
            var hitable = boar.GetComponent<IHitable>();
            var knife = FactoryManager.ItemBasePool.GetItem("knife");

            // Hits until HP reaches zero or below; the loop relies on every knife hit lowering HP.
            while (hitable.GetHp() > 0)
            {
                hitable.Hit(knife, 1f);
            }
            Frames.Step(0.1f);
            // A further hit on the dead boar, followed by a step, checks that it raises no second
            // death message: _deaths must hold the boar exactly once.
            hitable.Hit(knife, 1f);
            Frames.Step(0.1f);
            EventBus.Instance.Unsubscribe(Topic.OnLifeFormDeath, this);

            Assert.IsType<BaseDeadState>(boar.Behaviour.CurrentState);
            Assert.Equal(new[] {boar}, _deaths);
            var loot = boar.GetComponent<InventoryBox>().GetInventoryList()[0];
            // The boar's first inventory must hold between 2 and 4 raw_meat, both ends included.
            Assert.InRange(loot.GetAmountResourceByName("raw_meat"), 2, 4);
            // PlayerHunted was read before the kill, so one boar must add exactly 3 to it.
            Assert.Equal(hunted + 3, ratings.PlayerHunted);
            Assert.True(errors.Count == 0, string.Join("\n----\n", errors));
        }
    }
}
