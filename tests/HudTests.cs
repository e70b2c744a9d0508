/*
 * Checks the synergy item bar the plugin adds to the game's HUD. Hud builds a world with a player
 * holding two vanilla items, points a simple HUD at that player and returns the parent of both
 * item bars; the tests then look the bar up by name and step the engine so its visibility and
 * icons update. The first test checks placement, icons and the tooltip style given to synergy
 * items only, the second when the bar shows.
 */
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Synergies.Tests
{
    public class HudTests
    {
        // A HUD following a player with Hoof and Feather; returns the item bars' root.
        private static Transform Hud(out CharacterMaster player)
        {
            Game.NewWorld();
            player = Game.Player();
            Game.Give(player, "Hoof");
            Game.Give(player, "Feather");
            HUD hud = Object.Instantiate(LegacyResourcesAPI.Load<GameObject>("Prefabs/HUDSimple")).GetComponent<HUD>();
            hud.targetMaster = player;
            return hud.mainContainer.transform.Find("MainUIArea/SpringCanvas/TopCenterCluster/ItemInventoryDisplayRoot");
        }

        [Fact]
        public void TheSynergyBarShowsTheSynergyItemsBelowTheItemBarWithStyledTooltips()
        {
            Transform root = Hud(out CharacterMaster player);
            Transform bar = root.Find("SynergyInventoryDisplay");
            // An offset of −115 in y puts the bar below the vanilla item bar.
            Assert.Equal(new Vector3(0f, -115f, 0f), bar.localPosition);
            Assert.Equal(new Color32(246, 255, 204, 50), (Color32)bar.GetComponent<Image>().color);
            player.GetBody().gameObject.AddComponent<SynergyBehaviour>().AddSynergy();
            Game.Give(player, "ITEM_SY_HORSETHREAD");
            Engine.Step(0.02f);
            Assert.True(bar.gameObject.activeSelf);
            ItemIcon icon = Assert.Single(bar.GetComponent<ItemInventoryDisplay>().itemIcons);
            Assert.Equal(ItemCatalog.FindItemIndex("ITEM_SY_HORSETHREAD"), icon.itemIndex);
            Assert.Equal(2, icon.itemCount);
            // Hoof was given first, so it is taken as a vanilla item's icon to compare against.
            ItemIcon hoof = root.Find("ItemInventoryDisplay").GetComponent<ItemInventoryDisplay>().itemIcons[0];

            TooltipController tooltip = Object.Instantiate(LegacyResourcesAPI.Load<GameObject>("Prefabs/UI/Tooltip")).GetComponent<TooltipController>();
            Transform panel = tooltip.transform.Find("TooltipOffset/Panel");
            HGTextMeshProUGUI label = panel.Find("TitleRect/TitleLabel").GetComponent<HGTextMeshProUGUI>();
            // A vanilla item's tooltip is left as the game styles it.
            tooltip.SetTooltipProvider(hoof.tooltipProvider);
            Assert.NotEqual(33f, label.fontSize);
            // The same tooltip object is reused, so switching providers must restyle it, not just
            // style it once.
            tooltip.SetTooltipProvider(icon.tooltipProvider);
            Assert.Equal(Color.white, label.color);
            Assert.Equal("acknowtt SDF", label.font.name);
            Assert.Equal(Prefabs.tmpMat, label.fontMaterial);
            Assert.Equal(33f, label.fontSize);
            Assert.Equal("tooltipTitle", panel.Find("TitleRect").GetComponent<Image>().sprite.name);
            Assert.Equal(new Color32(246, 255, 204, 255), (Color32)panel.Find("Outline").GetComponent<Image>().color);
        }

        [Fact]
        public void TheBarHidesWithoutASynergyAndWithTheTabOptionWhileTheScoreboardIsClosed()
        {
            Transform root = Hud(out CharacterMaster player);
            GameObject bar = root.Find("SynergyInventoryDisplay").gameObject;
            Engine.Step(0.02f);
            Assert.False(bar.activeSelf);

            player.GetBody().gameObject.AddComponent<SynergyBehaviour>().AddSynergy();
            // The option is static config shared by every test, hence the reset in finally.
            Synergies.enableTabInventory.Value = true;
            try
            {
                Engine.Step(0.02f);
                Assert.False(bar.activeSelf);
                // Two levels up from the bars' root is SpringCanvas, where the scoreboard panel
                // lives; opening it shows the bar despite the tab option.
                root.parent.parent.Find("ScoreboardPanel").gameObject.SetActive(true);
                Engine.Step(0.02f);
                Assert.True(bar.activeSelf);
            }
            finally
            {
                Synergies.enableTabInventory.Value = false;
            }
        }
    }
}
