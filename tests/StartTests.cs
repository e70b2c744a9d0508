/*
 * Checks plugin start-up: every bound config entry is in the written file with its default, the
 * items, bodies and survivors are registered, and each game event and On hook has a subscriber. A
 * second test runs the example program in its own process with a prepared config file, to show a
 * synergy switched off there is not created.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using R2API;
using RoR2;
using Xunit;

namespace Synergies.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadingThePluginBindsConfigAndRegistersContent()
        {
            Game.NewWorld();
            // The config file holds every setting the plugin binds, each with its default.
            string config = File.ReadAllText(Game.ConfigFile);
            // Collects every static field of Synergies that holds a ConfigEntryBase; adding or
            // removing a setting changes the count of 166.
            var entries = typeof(Synergies).GetFields().Select(f => f.GetValue(null)).OfType<ConfigEntryBase>().ToList();
            Assert.Equal(166, entries.Count);
            foreach (ConfigEntryBase entry in entries)
            {
                Assert.Equal(entry.DefaultValue, entry.BoxedValue);
                // Each entry must appear in the file as "key = serialized value".
                Assert.Contains(entry.Definition.Key + " = " + entry.GetSerializedValue(), config);
            }
            Assert.Contains("[Golden Horseshoe]", config);
            Assert.Contains("Item 1 = Hoof", config);
            Assert.Contains("Dash Key = LeftAlt", config);

            Assert.NotEqual(ItemIndex.None, ItemCatalog.FindItemIndex("ITEM_SY_HORSETHREAD"));
            Assert.NotEqual(ItemIndex.None, ItemCatalog.FindItemIndex("ITEM_SY_CROWN"));
            Assert.NotEqual(ItemIndex.None, ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"));

            Assert.NotNull(BodyCatalog.FindBodyPrefab("SYBeholderBody"));
            Assert.NotNull(BodyCatalog.FindBodyPrefab("SynergiesKingBody"));
            SurvivorDef king = SurvivorCatalog.FindSurvivorDefFromBody(BodyCatalog.FindBodyPrefab("SynergiesKingBody"));
            SurvivorDef beholder = SurvivorCatalog.FindSurvivorDefFromBody(BodyCatalog.FindBodyPrefab("SYBeholderBody"));
            // The King survivor is hidden from selection and the Beholder is not.
            Assert.True(king.hidden);
            Assert.False(beholder.hidden);

            // Every hook of Hook.Hooks() has its subscriber: the game's events and the On hooks.
            const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;
            foreach (var (type, name) in new[] { (typeof(RecalculateStatsAPI), "GetStatCoefficients"), (typeof(HealthComponent), "onCharacterHealServer"),
                (typeof(DotController), "onDotInflictedServerGlobal"), (typeof(GlobalEventManager), "onCharacterDeathGlobal"), (typeof(Stage), "onStageStartGlobal"),
                (typeof(EquipmentSlot), "onServerEquipmentActivated"), (typeof(BossGroup), "onBossGroupDefeatedServer") })
            {
                Assert.NotNull(type.GetField(name, Static).GetValue(null));
            }
            foreach (var (type, name) in new[] { (typeof(On.RoR2.CharacterBody), "OnInventoryChanged"), (typeof(On.RoR2.GlobalEventManager), "OnHitEnemy"),
                (typeof(On.RoR2.HealthComponent), "TakeDamage"), (typeof(On.RoR2.CharacterBody), "OnOutOfCombatAndDangerServer"), (typeof(On.RoR2.CharacterMaster), "OnBodyDeath"),
                (typeof(On.RoR2.UI.ItemIcon), "SetItemIndex"), (typeof(On.RoR2.UI.TooltipController), "SetTooltipProvider"), (typeof(On.RoR2.UI.HUD), "Awake"),
                (typeof(On.RoR2.UI.HUD), "Update"), (typeof(On.RoR2.UI.ItemInventoryDisplay), "UpdateDisplay"), (typeof(On.RoR2.BarrelInteraction), "OnInteractionBegin"),
                (typeof(On.RoR2.BlastAttack), "Fire"), (typeof(On.RoR2.InfiniteTowerSafeWardController), "RandomizeLocation"), (typeof(On.RoR2.ItemCatalog), "Init") })
            {
                // Each On hook class is read for a non-public static "<name>Hooks" field whose
                // private hooks list must not be empty.
                object hookList = type.GetField(name + "Hooks", Static).GetValue(null);
                Assert.NotEmpty((IList)hookList.GetType().GetField("hooks", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hookList));
            }
        }

        [Fact]
        public void ASynergySwitchedOffInTheConfigFileIsNotCreated()
        {
            // Another start, in its own process, with a player's config file that turns one off.
            string config = Path.Combine(Path.GetTempPath(), "synergies-off-" + Guid.NewGuid().ToString("N"), "BepInEx", "config");
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, Synergies.ModGuid + ".cfg"), "[Golden Horseshoe]\nEnable = false\n");
            // The working directory is the folder above BepInEx, two levels up from the config
            // folder, so the program finds the prepared file there.
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(Example.Program).Assembly.Location + "\" Hoof Feather Mushroom RepeatHeal")
            {
                WorkingDirectory = Path.GetDirectoryName(Path.GetDirectoryName(config)),
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                // Standard output is read to the end before waiting, so a full pipe cannot block
                // the child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                // The switched-off synergy is missing from the output while another synergy is
                // still listed.
                Assert.DoesNotContain("Golden Horseshoe", output);
                Assert.Contains("Reinvigorating Spore", output);
            }
            // After the run the file still holds the player's false value; start-up did not
            // overwrite it.
            Assert.Contains("Enable = false", File.ReadAllText(Path.Combine(config, Synergies.ModGuid + ".cfg")));
        }
    }
}
