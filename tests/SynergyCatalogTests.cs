/*
 * Tests the synergy catalog's lookups and its requirement checks. The first test finds all 26
 * items whose names start with "ITEM_SY_" and checks that each resolves to the same SynergyDef by
 * item and by name. It then checks that HasRequiredItems turns true only once the inventory holds
 * every required item. The second test registers addon defs: a null def, a def with no name set
 * and a def with a taken name must together log three "[Synergies]" warnings, and a valid def must
 * get a generated description. That test unhooks its log listener and removes its def in finally,
 * so the catalog is left as it was for later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using R2API;
using RoR2;
using UnityEngine;
using Xunit;

namespace Synergies.Tests
{
    public class SynergyCatalogTests
    {
        [Fact]
        public void TheCatalogFindsEachSynergyAndChecksItsPairs()
        {
            Game.NewWorld();
            ItemDef[] items = ItemCatalog.allItemDefs.Where(i => i.name.StartsWith("ITEM_SY_")).ToArray();
            // Twenty-six is the expected number of synergy items, so adding or removing one means
            // changing this count.
            Assert.Equal(26, items.Length);
            foreach (ItemDef item in items)
            {
                SynergyDef def = SynergyCatalog.GetSynergyDefBySynergy(item);
                Assert.Same(item, def.SynergyItem);
                Assert.Same(def, SynergyCatalog.GetSynergyDefByName(item.name));
            }

            SynergyDef horseshoe = SynergyCatalog.GetSynergyDefByName("ITEM_SY_HORSETHREAD");
            CharacterMaster player = Game.Player();
            Game.Give(player, "Hoof");
            // Hoof alone fails and Hoof plus Feather passes, so the Horsethread def needs both.
            Assert.False(SynergyCatalog.HasRequiredItems(horseshoe, player.inventory));
            Game.Give(player, "Feather");
            Assert.True(SynergyCatalog.HasRequiredItems(horseshoe, player.inventory));
        }

        [Fact]
        public void AnAddonDefIsCheckedAndGetsItsDescription()
        {
            Game.NewWorld();
            var warnings = new List<string>();
            // Unity's log type prints as its name, so a warning logged as "[Synergies] ..." is
            // stored as "Warning [Synergies] ...".
            Application.LogCallback log = (text, stack, type) => warnings.Add(type + " " + text);
            Application.logMessageReceived += log;
            ItemDef item = ScriptableObject.CreateInstance<ItemDef>();
            item.name = "ITEM_SY_ADDON_TEST";
            item.nameToken = "ITEM_SY_ADDON_TEST_NAME";
            SynergyDef def = ScriptableObject.CreateInstance<SynergyDef>();
            def.name = item.name;
            def.SynergyItem = item;
            // Each requirement pairs an item name with a count; this one needs two Hoofs.
            def.RequiredItems.Add(Tuple.Create("Hoof", 2));
            def.RequiredItems.Add(Tuple.Create("Crowbar", 1));
            SynergyDef copy = ScriptableObject.CreateInstance<SynergyDef>();
            copy.name = "ITEM_SY_HORSETHREAD";
            try
            {
                SynergyCatalog.AddAddonSynergyDef(null);
                SynergyCatalog.AddAddonSynergyDef(ScriptableObject.CreateInstance<SynergyDef>());
                SynergyCatalog.AddAddonSynergyDef(copy);
                // The three rejected calls are expected to log three warnings between them.
                Assert.Equal(3, warnings.Count(w => w.StartsWith("Warning [Synergies] ")));
                // The copy with a taken name must not replace the built-in Horsethread def.
                Assert.NotSame(copy, SynergyCatalog.GetSynergyDefByName("ITEM_SY_HORSETHREAD"));

                SynergyCatalog.AddAddonSynergyDef(def);
                // The effect text is registered before ItemCatalog.Init runs, so the built
                // description can end with it.
                LanguageAPI.Add("ITEM_SY_ADDON_TEST_FULL_DESCRIPTION", "Test effect.");
                ItemCatalog.Init();
                string text = Language.GetString("ITEM_SY_ADDON_TEST_DESCRIPTION");
                Assert.Contains("2x</style> <color=#FFFFFFFF> Paul's Goat Hoof</color> + ", text);
                Assert.EndsWith("<color=#f6ffcc>Synergy Effect:</color> Test effect.", text);

                CharacterMaster player = Game.Player();
                Game.Give(player, "Hoof");
                Game.Give(player, "Crowbar");
                // One Hoof plus a Crowbar fails because the Hoof count is 2; a second Hoof meets
                // it.
                Assert.False(SynergyCatalog.HasRequiredItems(def, player.inventory));
                Game.Give(player, "Hoof");
                Assert.True(SynergyCatalog.HasRequiredItems(def, player.inventory));
            }
            finally
            {
                Application.logMessageReceived -= log;
                // Removing the addon by name keeps it out of the catalog for other tests.
                SynergyCatalog.SynergyDefList.Remove(def.name);
            }
        }
    }
}
