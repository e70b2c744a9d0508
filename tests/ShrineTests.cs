/*
 * Checks the synergy shrine: which defeated boss groups spawn it and where, how opening it hands
 * the pass item to players of the opener's team, when its idle sound stops, and how each safe-ward
 * move gives the local player a pass. Shrines finds the shrines by their display token,
 * DefeatBossGroup builds and kills a one-member boss group, and IdlePlaying reads the recorded
 * sound posts. Each test starts from Game.NewWorld, and the world is rebuilt between cases so
 * shrines from one case are not counted in the next.
 */
using System.Linq;
using RoR2;
using UnityEngine;
using Xunit;

namespace Synergies.Tests
{
    public class ShrineTests
    {
        private static BarrelInteraction[] Shrines()
        {
            // Filters by display token so other barrel interactions in the world are not counted.
            return Object.FindObjectsOfType<BarrelInteraction>().Where(b => b.displayNameToken == "SYNERGY_INTERACTABLE_NAME").ToArray();
        }

        // A boss group of one monster, killed.
        private static void DefeatBossGroup(string name = "TeleporterBossGroup")
        {
            // The group's name decides which shrines spawn; the default is the teleporter's boss
            // group.
            BossGroup group = new GameObject(name).AddComponent<BossGroup>();
            CharacterMaster boss = Game.Monster(new Vector3(0f, 0f, 30f));
            group.members.Add(boss);
            HealthComponent health = boss.GetBody().healthComponent;
            // Damage of ten times the full combined health kills the boss in one hit, and the
            // short step lets the defeat be handled.
            health.TakeDamage(new DamageInfo { damage = health.fullCombinedHealth * 10f, position = health.body.corePosition });
            Engine.Step(0.1f);
        }

        private static bool IdlePlaying()
        {
            // Takes the most recent IdleSynergy post and checks whether its id is still playing;
            // Last throws when no idle sound was ever posted.
            return AkSoundEngine.playing.Contains(AkSoundEngine.posted.Last(p => p.Value.Equals(SFX.IdleSynergy)).Key);
        }

        [Fact]
        public void AFallenBossGroupSpawnsAShrineByTheTeleporter()
        {
            Game.NewWorld();
            DefeatBossGroup();
            // One shrine stands 5 high and 10 units across the ground from the teleporter.
            Vector3 position = Assert.Single(Shrines()).transform.position;
            Assert.Equal(5f, position.y, 3);
            Assert.Equal(10f, Vector3.Distance(new Vector3(position.x, 0f, position.z), TeleporterInteraction.instance.transform.position), 3);
        }

        [Fact]
        public void TheBossGroupTheExpansionAndTheStageDecideTheShrines()
        {
            Game.NewWorld();
            // This encounter gives two shrines, at heights 3 and 5.
            DefeatBossGroup("BrotherEncounter, Phase 4");
            Assert.Equal(new[] { 3f, 5f }, Shrines().Select(s => s.transform.position.y).OrderBy(y => y));

            Game.NewWorld();
            DefeatBossGroup("SuperRoboBall");
            Assert.Empty(Shrines());

            Game.NewWorld();
            // With the synergy expansion disabled, a boss defeat spawns no shrine.
            Run.instance.disabledExpansions.Add(Prefabs.synergyExpansion);
            DefeatBossGroup();
            Assert.Empty(Shrines());

            // The bazaar gets one shrine by itself after a step, its name ending in " bazaar".
            Game.NewWorld("bazaar");
            Engine.Step(0.02f);
            Assert.EndsWith(" bazaar", Assert.Single(Shrines()).name);
        }

        [Fact]
        public void OpeningTheShrineGivesEveryPlayerOfTheTeamASynergyPass()
        {
            Game.NewWorld();
            CharacterMaster opener = Game.Player();
            CharacterMaster teammate = Game.Player();
            // The ally is on the player team but is a monster, not a player, and must get no pass.
            CharacterMaster ally = Game.Monster(Vector3.zero, TeamIndex.Player);
            foreach (CharacterMaster master in new[] { opener, teammate, ally })
            {
                // Every master gets the Hoof and Feather pair, so only team and player status
                // decide who gets the pass.
                Game.Give(master, "Hoof");
                Game.Give(master, "Feather");
            }
            DefeatBossGroup();
            BarrelInteraction shrine = Assert.Single(Shrines());
            Light light = shrine.transform.Find("Point Light").GetComponent<Light>();
            int posted = AkSoundEngine.posted.Count;

            shrine.OnInteractionBegin(opener.GetBody().GetComponent<Interactor>());
            // The light reaches 55 between 1.88 s and 1.92 s, with the gold beacon effect, while
            // no pass has been given yet.
            Engine.Step(1.88f);
            Assert.NotEqual(55f, light.intensity);
            Engine.Step(0.04f);
            Assert.Equal(55f, light.intensity);
            Assert.Contains(EffectManager.spawned, e => e.Key.name == "activategoldbeacon");
            Assert.Equal(0, Game.Count(teammate, "ITEM_SY_HORSETHREAD"));

            // By 2.32 s the opener and teammate each hold one pass, the ally none.
            Engine.Step(0.4f);
            Assert.Equal(1, Game.Count(opener, "ITEM_SY_HORSETHREAD"));
            Assert.Equal(1, Game.Count(teammate, "ITEM_SY_HORSETHREAD"));
            Assert.Equal(0, Game.Count(ally, "ITEM_SY_HORSETHREAD"));
            Assert.Equal(new[] { "Armature_onActivate" }, shrine.GetComponent<Animator>().playedStates);
            // Only posts made after opening are searched, and the activate sound appears there
            // exactly once.
            Assert.Single(AkSoundEngine.posted.Skip(posted), p => p.Value.Equals(SFX.ActivateSynergy));
        }

        [Fact]
        public void TheIdleLoopStopsOnOpeningOnAChargedTeleporterInTheBazaarAndOnDisable()
        {
            Game.NewWorld();
            CharacterMaster player = Game.Player();
            DefeatBossGroup();
            Assert.True(IdlePlaying());
            Assert.Single(Shrines()).OnInteractionBegin(player.GetBody().GetComponent<Interactor>());
            // Opening stops the idle loop within a step; the next cases stop it by charging the
            // teleporter, disabling the shrine, and being in the bazaar.
            Engine.Step(0.02f);
            Assert.False(IdlePlaying());

            Game.NewWorld();
            DefeatBossGroup();
            TeleporterInteraction.instance.isCharged = true;
            Engine.Step(0.02f);
            Assert.False(IdlePlaying());

            Game.NewWorld();
            DefeatBossGroup();
            Assert.Single(Shrines()).gameObject.SetActive(false);
            Assert.False(IdlePlaying());

            Game.NewWorld("bazaar");
            Engine.Step(0.04f);
            Assert.False(IdlePlaying());
        }

        [Fact]
        public void EachSafeWardMoveGivesTheLocalPlayerASynergyPass()
        {
            Game.NewWorld();
            CharacterMaster player = Game.Player();
            // Registers the player as a local user, since the ward's pass goes to the local
            // player.
            LocalUserManager.AddUser(player);
            Game.Give(player, "Hoof");
            Game.Give(player, "Feather");
            InfiniteTowerSafeWardController ward = new GameObject("SafeWard").AddComponent<InfiniteTowerSafeWardController>();
            // Each move of the ward runs a pass.
            ward.RandomizeLocation(RoR2Application.rng);
            Assert.Equal(1, Game.Count(player, "ITEM_SY_HORSETHREAD"));

            player.inventory.RemoveItem(ItemCatalog.FindItemIndex("Feather"));
            // Without the Feather this move's pass takes the earlier pass item away, so the count
            // drops from 1 to 0.
            ward.RandomizeLocation(RoR2Application.rng);
            Assert.Equal(0, Game.Count(player, "ITEM_SY_HORSETHREAD"));

            // With the expansion disabled, a move gives nothing even with both items held.
            Run.instance.disabledExpansions.Add(Prefabs.synergyExpansion);
            Game.Give(player, "Feather");
            ward.RandomizeLocation(RoR2Application.rng);
            Assert.Equal(0, Game.Count(player, "ITEM_SY_HORSETHREAD"));
        }
    }
}
