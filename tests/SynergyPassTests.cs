/*
 * Tests the pass that SynergyBehaviour runs on a player's body. Each call to AddSynergy checks the
 * inventory against the synergy pairs, gives a synergy item whose pair is met and takes it away
 * once a requirement falls short. The tests cover the description tokens that ItemCatalog.Init
 * writes, granting only once over repeated passes, the power cell's reset of the special skill's
 * bonus stock, the Crown's need for every pair and the Eyeball's need for a void item. They also
 * cover config entries that replace a pair's item name or quantity, which are restored in finally.
 */
using System;
using RoR2;
using UnityEngine;
using Xunit;

namespace Synergies.Tests
{
    public class SynergyPassTests
    {
        /// <summary>
        /// Attaches a new SynergyBehaviour to the master's current body; the tests then drive it by
        /// calling AddSynergy directly rather than waiting for the game to call it.
        /// </summary>
        private static SynergyBehaviour Pass(CharacterMaster master)
        {
            return master.GetBody().gameObject.AddComponent<SynergyBehaviour>();
        }

        [Fact]
        public void TheCatalogStartWritesTheDescriptionTokens()
        {
            // The token is blanked first, so the assertion can pass only if ItemCatalog.Init
            // writes the description again.
            Language.SetString("ITEM_SY_HORSETHREAD_DESCRIPTION", "");
            ItemCatalog.Init();
            string nl = Environment.NewLine;
            // Each requirement is written as "<style=cIsUtility>{count}x</style>", then the item
            // name in its tier's colour tag with a leading space. Requirements are joined by " +
            // ", and the effect text follows on a new line.
            Assert.Equal("<color=#f6ffcc>Synergy:</color> <style=cIsUtility>1x</style> <color=#FFFFFFFF> Paul's Goat Hoof</color> + <style=cIsUtility>1x</style> <color=#77FF17FF> Hopoo Feather</color>" + nl
                + "<color=#f6ffcc>Synergy Effect:</color> Dash forward every <style=cIsUtility>3 seconds</style>.", Language.GetString("ITEM_SY_HORSETHREAD_DESCRIPTION"));

            string eyeball = Language.GetString("ITEM_SY_EYEBALL_DESCRIPTION");
            foreach (string name in new[] { "Visions", "Hooks", "Strides", "Essence" })
            {
                Assert.Contains("<style=cIsUtility>1x</style> <color=#307FFFFF> " + name + " of Heresy</color>", eyeball);
            }
            // After the four Heresy items, the Void Tier requirement starts on its own line,
            // before the effect line.
            Assert.EndsWith(nl + " + <style=cIsUtility>1x</style> <color=#8C72DB>Void Tier</color>" + nl + "<color=#f6ffcc>Synergy Effect:</color> Become a Tyrant.", eyeball);

            // The custom texts are kept out of the generic pass.
            Assert.StartsWith("<color=#f6ffcc>Synergy: All synergies.</color>", Language.GetString("ITEM_SY_CROWN_DESCRIPTION"));
        }

        [Fact]
        public void APassGivesAMetPairOnceAndTakesItAwayWhenOneIsShort()
        {
            Game.NewWorld();
            CharacterMaster player = Game.Player();
            Game.Give(player, "Hoof");
            Game.Give(player, "Feather");
            SynergyBehaviour pass = Pass(player);
            // The second pass must not add a second Horsethread or a second effect, but it posts
            // the chat line again, once per pass.
            pass.AddSynergy();
            pass.AddSynergy();
            Assert.Equal(1, Game.Count(player, "ITEM_SY_HORSETHREAD"));
            Assert.Single(EffectManager.spawned, e => e.Key == Prefabs.synergyEffect);
            Assert.Equal(new[] { "Commando Synergy Initialized.", "Commando Synergy Initialized." }, Chat.log);

            // With the Feather gone, the next pass takes the Horsethread back.
            player.inventory.RemoveItem(ItemCatalog.FindItemIndex("Feather"));
            pass.AddSynergy();
            Assert.Equal(0, Game.Count(player, "ITEM_SY_HORSETHREAD"));
        }

        [Fact]
        public void LosingThePowerCellSetsTheSpecialsBonusStockToZero()
        {
            Game.NewWorld();
            CharacterMaster player = Game.Player();
            GenericSkill special = player.GetBody().skillLocator.special;
            int baseStock = special.maxStock;
            SynergyBehaviour pass = Pass(player);

            // A body that never held a cell keeps its bonus.
            special.SetBonusStockFromBody(2);
            pass.AddSynergy();
            Assert.Equal(baseStock + 2, special.maxStock);

            // These two items together grant ITEM_SY_POWERCELL.
            Game.Give(player, "SecondarySkillMagazine");
            Game.Give(player, "EquipmentMagazine");
            pass.AddSynergy();
            Assert.Equal(1, Game.Count(player, "ITEM_SY_POWERCELL"));
            player.inventory.RemoveItem(ItemCatalog.FindItemIndex("EquipmentMagazine"));
            pass.AddSynergy();
            Assert.Equal(0, Game.Count(player, "ITEM_SY_POWERCELL"));
            // Losing the cell sets the bonus to zero, so maxStock falls back to baseStock and the
            // earlier +2 is dropped as well.
            Assert.Equal(baseStock, special.maxStock);
        }

        [Fact]
        public void EveryPairGivesTheCrownAndLosingOneTakesItAway()
        {
            Game.NewWorld();
            CharacterMaster player = Game.Player();
            // Gives every required item of every pair in its required count, so all pairs are met
            // at once.
            foreach (string name in Items.synergyList)
            {
                foreach (var required in SynergyCatalog.GetSynergyDefByName(name).RequiredItems)
                {
                    Game.Give(player, required.Item1, required.Item2);
                }
            }
            SynergyBehaviour pass = Pass(player);
            // The pairs after the Crown's block count from the next pass.
            pass.AddSynergy();
            pass.AddSynergy();
            Assert.Equal(1, Game.Count(player, "ITEM_SY_CROWN"));

            // Taking two Hoofs away leaves a pair short, so the next pass removes the Crown.
            player.inventory.RemoveItem(ItemCatalog.FindItemIndex("Hoof"), 2);
            pass.AddSynergy();
            Assert.Equal(0, Game.Count(player, "ITEM_SY_CROWN"));
        }

        [Fact]
        public void TheEyeballNeedsTheFourItemsAndAVoidItemAcquiredAnyTime()
        {
            Game.NewWorld();
            CharacterMaster player = Game.Player();
            // The void item is given before the four lunar items, so it isn't the last item
            // acquired when the pass runs.
            Game.Give(player, "BleedOnHitVoid");
            foreach (string name in new[] { "LunarPrimaryReplacement", "LunarSecondaryReplacement", "LunarUtilityReplacement", "LunarSpecialReplacement" })
            {
                Game.Give(player, name);
            }
            SynergyBehaviour pass = Pass(player);
            pass.AddSynergy();
            Assert.Equal(1, Game.Count(player, "ITEM_SY_EYEBALL"));
            // The Eyeball, now the last item acquired, doesn't hide the void item.
            pass.AddSynergy();
            Assert.Equal(1, Game.Count(player, "ITEM_SY_EYEBALL"));

            // Without the void item the Eyeball is removed, even though all four lunar items
            // remain.
            player.inventory.RemoveItem(ItemCatalog.FindItemIndex("BleedOnHitVoid"));
            pass.AddSynergy();
            Assert.Equal(0, Game.Count(player, "ITEM_SY_EYEBALL"));
        }

        [Fact]
        public void ConfiguredNamesAndQuantitiesSetThePairsAndAPassWithoutInventoryDoesNothing()
        {
            Game.NewWorld();
            CharacterMaster player = Game.Player();
            Game.Give(player, "Hoof");
            Game.Give(player, "Feather");
            SynergyBehaviour pass = Pass(player);
            try
            {
                // A name the catalog doesn't know counts 0.
                Synergies.horseSynergy1.Value = "NoSuchItem";
                pass.AddSynergy();
                Assert.Equal(0, Game.Count(player, "ITEM_SY_HORSETHREAD"));
                // A quantity of 0 is always met.
                Synergies.horseSyn1Quantity.Value = 0;
                pass.AddSynergy();
                Assert.Equal(1, Game.Count(player, "ITEM_SY_HORSETHREAD"));
            }
            finally
            {
                // The config entries are static, so they are put back even if an assertion fails,
                // keeping other tests on the default pair.
                Synergies.horseSynergy1.Value = "Hoof";
                Synergies.horseSyn1Quantity.Value = 1;
            }

            // The log is cleared first, so the empty check covers only the next pass.
            Chat.log.Clear();
            // A CommandoBody made straight from its prefab, not through Game.Player, gets a pass;
            // the empty chat log shows the pass ran without doing anything.
            UnityEngine.Object.Instantiate(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody")).AddComponent<SynergyBehaviour>().AddSynergy();
            Assert.Empty(Chat.log);
        }
    }
}
