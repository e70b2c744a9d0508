using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
            string config = File.ReadAllText(Game.ConfigFile);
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
            Assert.True(king.hidden);
            Assert.False(beholder.hidden);
        }

        [Fact]
        public void ASynergySwitchedOffInTheConfigFileIsNotCreated()
        {
            // Another start, in its own process, with a player's config file that turns one off.
            string config = Path.Combine(Path.GetTempPath(), "synergies-off-" + Guid.NewGuid().ToString("N"), "BepInEx", "config");
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, Synergies.ModGuid + ".cfg"), "[Golden Horseshoe]\nEnable = false\n");
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(Example.Program).Assembly.Location + "\" Hoof Feather Mushroom RepeatHeal")
            {
                WorkingDirectory = Path.GetDirectoryName(Path.GetDirectoryName(config)),
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                Assert.DoesNotContain("Golden Horseshoe", output);
                Assert.Contains("Reinvigorating Spore", output);
            }
            Assert.Contains("Enable = false", File.ReadAllText(Path.Combine(config, Synergies.ModGuid + ".cfg")));
        }
    }
}
