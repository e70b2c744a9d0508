/*
 * Plays the host's part for the tests. Its static constructor runs once per test process: it
 * points BepInEx's config folder at a fresh temp directory, attaches the Synergies plugin to a
 * manager object and starts the item catalog, in that order. NewWorld then wipes the engine and
 * the global logs and builds a run on a stage; the other helpers spawn bodies into that world,
 * hand out items and deal hits. Test parallelization is turned off because all tests share this
 * static world and the plugin's config.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using RoR2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Synergies.Tests
{
    // The host's part, as the game does it: the plugin is loaded once as BepInEx loads it, the
    // catalogs start, and each test gets a fresh world with a run on a stage.
    internal static class Game
    {
        public static readonly string ConfigFile;

        static Game()
        {
            // A new GUID per process keeps config files of earlier runs from feeding old values
            // into the plugin.
            Paths.ConfigPath = Path.Combine(Path.GetTempPath(), "synergies-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Paths.ConfigPath);
            ConfigFile = Path.Combine(Paths.ConfigPath, Synergies.ModGuid + ".cfg");
            // Paths.ConfigPath is set first so the plugin, started by this line, finds its config
            // folder in place.
            new GameObject("BepInEx_Manager").AddComponent<Synergies>();
            ItemCatalog.Init();
        }

        // A clean world: a run on a stage with a teleporter, nothing else.
        public static void NewWorld(string sceneName = "golemplains")
        {
            Engine.Reset();
            Chat.log.Clear();
            EffectManager.spawned.Clear();
            LocalUserManager.ClearUsers();
            new GameObject("Run").AddComponent<Run>();
            SceneDef scene = ScriptableObject.CreateInstance<SceneDef>();
            scene.baseSceneName = sceneName;
            GameObject stage = new GameObject("Stage");
            // The stage stays inactive until its sceneDef is set, so code that runs when it
            // becomes active already sees the scene.
            stage.SetActive(false);
            stage.AddComponent<Stage>().sceneDef = scene;
            stage.SetActive(true);
            // The bazaar stage is given no teleporter.
            if (sceneName != "bazaar")
            {
                new GameObject("Teleporter").AddComponent<TeleporterInteraction>();
            }
        }

        public static CharacterMaster Player(string bodyName = "CommandoBody", Vector3 position = default(Vector3))
        {
            GameObject master = new GameObject("PlayerMaster", typeof(Inventory), typeof(PlayerCharacterMasterController));
            CharacterMaster characterMaster = master.AddComponent<CharacterMaster>();
            characterMaster.teamIndex = TeamIndex.Player;
            // A name missing from BodyCatalog falls back to loading the prefab by its resource
            // path.
            characterMaster.bodyPrefab = BodyCatalog.FindBodyPrefab(bodyName) ?? LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/" + bodyName);
            characterMaster.SpawnBody(position, Quaternion.identity);
            return characterMaster;
        }

        public static CharacterMaster Monster(Vector3 position, TeamIndex team = TeamIndex.Monster)
        {
            // Each monster is its own copy of the master prefab, so its team can be set without
            // touching the prefab.
            GameObject master = UnityEngine.Object.Instantiate(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterMasters/CommandoMonsterMaster"));
            CharacterMaster characterMaster = master.GetComponent<CharacterMaster>();
            characterMaster.teamIndex = team;
            characterMaster.SpawnBody(position, Quaternion.identity);
            return characterMaster;
        }

        // A fresh world with a player holding the item.
        public static CharacterBody Holder(string itemName, int count = 1)
        {
            NewWorld();
            CharacterMaster master = Player();
            Give(master, itemName, count);
            return master.GetBody();
        }

        // A hit as the game's attacks deal it: damage, then the on-hit event.
        public static void Hit(CharacterBody attacker, CharacterBody victim, float damage, float procCoefficient = 1f, ProcChainMask chain = default(ProcChainMask))
        {
            GlobalEventManager.DealHit(victim.healthComponent, new DamageInfo { attacker = attacker.gameObject, damage = damage, procCoefficient = procCoefficient, procChainMask = chain, position = victim.corePosition });
        }

        public static void Give(CharacterMaster master, string itemName, int count = 1)
        {
            ItemIndex index = ItemCatalog.FindItemIndex(itemName);
            // An unknown name fails the test here instead of quietly giving nothing.
            Assert.NotEqual(ItemIndex.None, index);
            master.inventory.GiveItem(index, count);
        }

        public static int Count(CharacterMaster master, string itemName)
        {
            return master.inventory.GetItemCount(ItemCatalog.FindItemIndex(itemName));
        }
    }
}
