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
            Assert.Contains("[War Plans]", config);

            Assert.NotEqual(ItemIndex.None, ItemCatalog.FindItemIndex("ITEM_SY_HORSETHREAD"));
            Assert.NotEqual(ItemIndex.None, ItemCatalog.FindItemIndex("ITEM_SY_CROWN"));
            Assert.NotEqual(ItemIndex.None, ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"));
            Assert.Equal(ItemIndex.None, ItemCatalog.FindItemIndex("ITEM_SY_WAR"));

            Assert.NotNull(BodyCatalog.FindBodyPrefab("SYBeholderBody"));
            Assert.NotNull(BodyCatalog.FindBodyPrefab("SynergiesKingBody"));
            SurvivorDef king = SurvivorCatalog.FindSurvivorDefFromBody(BodyCatalog.FindBodyPrefab("SynergiesKingBody"));
            SurvivorDef beholder = SurvivorCatalog.FindSurvivorDefFromBody(BodyCatalog.FindBodyPrefab("SYBeholderBody"));
            Assert.True(king.hidden);
            Assert.False(beholder.hidden);
        }
    }
}
