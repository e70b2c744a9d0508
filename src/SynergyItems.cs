/*
 * Registers each synergy item whose config toggle is on and builds the language tokens that
 * describe them. AddItems calls the matching Add method for every enabled toggle. Each Add method
 * fills a SynergyItemBase with a display name, a token suffix, an effect text with config numbers
 * already formatted in, and a list of (item name, quantity) requirements, then calls
 * CreateSynergyItem on it. CreateDescTokens writes two fixed use messages and hand-made texts for
 * Eyeball and Crown. It then walks SynergyCatalog and builds a description for every other synergy
 * item from its requirements and its _FULL_DESCRIPTION token, so it depends on the catalog and
 * those tokens being filled when it runs.
 */
using BepInEx.Configuration;
using RoR2;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using R2API;

namespace Synergies
{
    public partial class SynergyItemBase
    {
        /// <summary>
        /// Display name of the synergy item, e.g. "M.O.A.B." for the Bomb entry.
        /// </summary>
        public string ItemName;
        /// <summary>
        /// Upper-case suffix such as "BOMB" or "POWERCELL". It can differ from the display name, as
        /// with "HORSETHREAD" for Golden Horseshoe.
        /// </summary>
        public string ItemLangTokenName;
        /// <summary>
        /// Effect text with rich-text style tags. The Add methods concatenate config values into it
        /// at construction, so it reflects the config as read at that moment and does not follow
        /// later changes.
        /// </summary>
        public string ItemFullDesc;

        public Sprite sprite;
        /// <summary>
        /// Each tuple is (item name, required count), both read from config. Eyeball and Crown
        /// don't set this, so it stays null for those two entries.
        /// </summary>
        public List<System.Tuple<string, int>> RequiredItems;

        /// <summary>
        /// Only the Eyeball and Crown entries set this to true. Those are also the two whose
        /// description tokens CreateDescTokens writes by hand instead of through the catalog loop.
        /// </summary>
        public bool useCustomDesc = false;
    }
    /// <summary>
    /// Holds the per-synergy Add methods, the shared effect and description helpers, and the static
    /// string lists those helpers consult.
    /// </summary>
    internal class SynergyItems
    {
        /// <summary>
        /// Each toggle is read once here, and a disabled synergy's Add method never runs, so
        /// nothing for it is built. Enabled entries are created in the listed order, from Horse
        /// first to Eyeball last.
        /// </summary>
        internal static void AddItems()
        {
            //Vanilla Items
            if (Synergies.addHorse.Value) { SynergyItems.AddHorse(); }
            // Same pattern as the line above: each config boolean gates exactly one Add call.
            if (Synergies.addCell.Value) { SynergyItems.AddCell(); }
            if (Synergies.addSpore.Value) { SynergyItems.AddSpore(); }
            if (Synergies.addPearl.Value) { SynergyItems.AddPearl(); }
            if (Synergies.addFangs.Value) { SynergyItems.AddFangs(); }
            if (Synergies.addPeace.Value) { SynergyItems.AddPeace(); }
            if (Synergies.addFungies.Value) { SynergyItems.AddFungies(); }
            if (Synergies.addAdrenaline.Value) { SynergyItems.AddAdrenaline(); }
            if (Synergies.addDirk.Value) { SynergyItems.AddDirk(); }
            if (Synergies.addRemnant.Value) { SynergyItems.AddRemnant(); }
            // Corrupted Perforator's description reports its worm multipliers as raw percentages,
            // unlike most of the entries around it.
            if (Synergies.addCorrupt.Value) { SynergyItems.AddCorrupt(); }
            if (Synergies.addKDR.Value) { SynergyItems.AddKDR(); }
            if (Synergies.addBoots.Value) { SynergyItems.AddBoots(); }
            if (Synergies.addShield.Value) { SynergyItems.AddShield(); }
            if (Synergies.addMolotov.Value) { SynergyItems.AddMolotov(); }
            if (Synergies.addRelic.Value) { SynergyItems.AddRelic(); }
            if (Synergies.addCrown.Value) { SynergyItems.AddCrown(); }
            if (Synergies.addMycelium.Value) { SynergyItems.AddMycelium(); }
            if (Synergies.addTibbers.Value) { SynergyItems.AddTibbers(); }
            // Arc Reactor's damage multiplier is turned into a percentage inside AddReactor before
            // display.
            if (Synergies.addReactor.Value) { SynergyItems.AddReactor(); }
            if (Synergies.addOmar.Value) { SynergyItems.AddOmar(); }
            if (Synergies.addShard.Value) { SynergyItems.AddShard(); }
            if (Synergies.addWar.Value) { SynergyItems.AddWar(); }
            if (Synergies.addJellyfish.Value) { SynergyItems.AddJellyfish(); }
            if (Synergies.addBomb.Value) { SynergyItems.AddBomb(); }
            // Eyeball is added last. It has no requirement list, and its description comes from
            // the Eyeball branch of CreateCustomDescriptionToken.
            if (Synergies.addEyeball.Value) { SynergyItems.AddEyeball(); }
        }

        //Play synergy particle-effect
        internal static protected void PlaySynergyEffect(CharacterBody body)
        {
            // The effect is positioned at the body's core point and turned to match the body's
            // facing.
            EffectData effectData = new EffectData();
            effectData.origin = body.corePosition;
            effectData.rotation = body.transform.rotation;

            // Passing true as the last argument asks EffectManager to transmit the effect over the
            // network so other clients also see it, rather than only spawning it locally.
            EffectManager.SpawnEffect(Prefabs.synergyEffect, effectData, true);
        }

        /// <summary>
        /// Builds a description of the form "Synergy: &lt;n&gt;x &lt;item&gt; + &lt;m&gt;x
        /// &lt;item&gt;", a line break, then "Synergy Effect: &lt;text&gt;". Each item appears as a
        /// utility-styled count followed by its localized name, coloured with the hex value
        /// Utils.GetItemColor returns.
        /// </summary>
        internal static protected void CreateCustomDescriptionToken(string itemDescriptionToken, int itemSynergyQuantity1, int itemSynergyQuantity2, string itemSynergyName1, string itemSynergyName2, string itemDescription)
        {
            // Matched by exact token string. Only the Eyeball token takes the four-item branch;
            // any other token takes the two-item branch.
            if (itemDescriptionToken == "ITEM_SY_EYEBALL_DESCRIPTION")
            {
                // In this branch the two name parameters and itemSynergyQuantity2 are ignored. The
                // four item names come from the eyeball config entries instead.
                string itemSynergyName3 = Synergies.eyeballSynergy1.Value;
                string itemSynergyName4 = Synergies.eyeballSynergy2.Value;
                string itemSynergyName5 = Synergies.eyeballSynergy3.Value;
                string itemSynergyName6 = Synergies.eyeballSynergy4.Value;

                // Every one of the four items is prefixed with itemSynergyQuantity1. With the
                // value 1 passed from CreateDescTokens, each shows as "1x". A fixed "1x Void Tier"
                // line in a hard-coded purple follows before the effect line.
                LanguageAPI.Add(itemDescriptionToken, "<color=#f6ffcc>Synergy:</color> <style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> " +
                    "<color=#" + Utils.GetItemColor(itemSynergyName3) + "> " + Language.GetString(Utils.GetItemDef(itemSynergyName3).nameToken) + "</color> + " +
                    "<style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> " +
                    "<color=#" + Utils.GetItemColor(itemSynergyName4) + "> " + Language.GetString(Utils.GetItemDef(itemSynergyName4).nameToken) + "</color> + " +
                    "<style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> " +
                    "<color=#" + Utils.GetItemColor(itemSynergyName5) + "> " + Language.GetString(Utils.GetItemDef(itemSynergyName5).nameToken) + "</color> + " +
                    "<style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> " +
                    "<color=#" + Utils.GetItemColor(itemSynergyName6) + "> " + Language.GetString(Utils.GetItemDef(itemSynergyName6).nameToken) + "</color>" + System.Environment.NewLine +
                    " + <style=cIsUtility>1x</style> <color=#8C72DB>Void Tier</color>" + System.Environment.NewLine +
                    "<color=#f6ffcc>Synergy Effect:</color> " + itemDescription);
            }
            else
            {
                // For example, quantities 2 and 1 with items A and B give "Synergy: 2x A + 1x B",
                // then a newline, then "Synergy Effect: " followed by the given text.
                LanguageAPI.Add(itemDescriptionToken, "<color=#f6ffcc>Synergy:</color> <style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> " +
                    "<color=#" + Utils.GetItemColor(itemSynergyName1) + "> " + Language.GetString(Utils.GetItemDef(itemSynergyName1).nameToken) + "</color> + " +
                    "<style=cIsUtility>" + itemSynergyQuantity2.ToString() + "x</style> " +
                    "<color=#" + Utils.GetItemColor(itemSynergyName2) + "> " + Language.GetString(Utils.GetItemDef(itemSynergyName2).nameToken) + "</color>" + System.Environment.NewLine +
                    "<color=#f6ffcc>Synergy Effect:</color> " + itemDescription);
            }
        }

        //Create description token
        internal static protected void CreateDescTokens()
        {
            //Add generic synergy catalog description pickup tokens
            LanguageAPI.Add("SYNERGY_INTERACTABLE_USE_MESSAGE", "<color=#f6ffcc>{0} Synergy Initialized.</color>");
            // Unlike the token registered just above it, this variant has no {0} placeholder, so
            // it carries no name to insert.
            LanguageAPI.Add("SYNERGY_INTERACTABLE_USE_MESSAGE_2P", "<color=#f6ffcc>Synergy Initialized.</color>");

            //Add Eyeball custom description token
            CreateCustomDescriptionToken("ITEM_SY_EYEBALL_DESCRIPTION", 1, 1, "", "", "Become a Tyrant.");


            //Add Crown custom description token
            LanguageAPI.Add("ITEM_SY_CROWN_DESCRIPTION", "<color=#f6ffcc>Synergy: All synergies.</color>" + System.Environment.NewLine +
                        "<color=#f6ffcc>Synergy Effect:</color> <color=red>Become King of Nothing.</color>");

            //Generic Item Synergies

            //Create Dictionary of synergies
            Dictionary<string, SynergyDef> list = SynergyCatalog.GetSynergyDefList();
            // j indexes the dictionary's values through ElementAt on each access, so every step
            // walks the value sequence from the start. Entries are visited in the dictionary's
            // enumeration order.
            for (int j = 0; j < list.Count; j++)
            {
                // Definitions that are null, or that have no SynergyItem, get no description
                // token.
                if (list.Values.ElementAt(j) != null && list.Values.ElementAt(j).SynergyItem != null)
                {
                    // An item is skipped when any ignore-list string contains its nameToken as a
                    // substring. A longer ignore entry that merely includes the token therefore
                    // also excludes it.
                    if (descIgnoreList.FirstOrDefault(stringToCheck => stringToCheck.Contains(list.Values.ElementAt(j).SynergyItem.nameToken)) == null)
                    {
                        //Create string array of existing synergy items
                        List<string> synList = new List<string>();
                        // One fragment is built per requirement, in list order. The fragments are
                        // later joined with " + ", so two requirements read "2x A + 1x B".
                        for (int i = 0; i < list.Values.ElementAt(j).RequiredItems.Count; i++)
                        {
                            // Item2 is the count and Item1 the item name. The name is resolved
                            // both for its colour and for its localized display name through the
                            // item def's nameToken.
                            string synTokenName = "<style=cIsUtility>" + list.Values.ElementAt(j).RequiredItems[i].Item2 + "x</style> " +
                                "<color=#" + Utils.GetItemColor(list.Values.ElementAt(j).RequiredItems[i].Item1) + "> " +
                                Language.GetString(Utils.GetItemDef(list.Values.ElementAt(j).RequiredItems[i].Item1).nameToken) + "</color>";
                            synList.Add(synTokenName);
                        }


                        //Item Description Token
                        string itemDescriptionToken = "";

                        //Copy of item synergy token
                        string itemNameToken = "";

                        //Replace tokens so item description token can be created
                        if (list.Values.ElementAt(j).SynergyItem.name.Contains("ITEM_SY_ADDON_"))
                        {
                            // Items whose internal name contains "ITEM_SY_ADDON_" keep that prefix
                            // for their tokens. For example, "ITEM_SY_ADDON_FOO" yields the suffix
                            // "FOO" and the token "ITEM_SY_ADDON_FOO_DESCRIPTION". Replace removes
                            // every occurrence of the prefix, not only the leading one.
                            itemNameToken = string.Copy(list.Values.ElementAt(j).SynergyItem.name).Replace("ITEM_SY_ADDON_", "");
                            itemDescriptionToken = "ITEM_SY_ADDON_";
                        }
                        else
                        {
                            // Other items have "ITEM_SY_" stripped and put back as the prefix. For
                            // example, "ITEM_SY_BOMB" gives "ITEM_SY_BOMB_DESCRIPTION", whose
                            // effect line is the current text of "ITEM_SY_BOMB_FULL_DESCRIPTION".
                            // This check uses the def's name, while the ignore check above uses
                            // its nameToken.
                            itemNameToken = string.Copy(list.Values.ElementAt(j).SynergyItem.name).Replace("ITEM_SY_", "");
                            itemDescriptionToken = "ITEM_SY_";
                        }

                        //Create the description token with the modded synergy inserted
                        LanguageAPI.Add(itemDescriptionToken + itemNameToken + "_DESCRIPTION", "<color=#f6ffcc>Synergy:</color> " + string.Join(" + ", synList)
                            + System.Environment.NewLine + "<color=#f6ffcc>Synergy Effect:</color> " + Language.GetString(itemDescriptionToken + itemNameToken + "_FULL_DESCRIPTION"));
                    }
                }
            }           
        }

        /// <summary>
        /// Shared static list of synergy strings. It is not read or written anywhere in this
        /// class's shown methods.
        /// </summary>
        static protected internal List<string> synergyList = new List<string>();

        //List of addons
        static protected internal List<string> synergyAddonList = new List<string>();

        /// <summary>
        /// Consulted only by CreateDescTokens. A catalog item whose nameToken occurs inside any
        /// string here keeps whatever description it already has.
        /// </summary>
        static protected internal List<string> descIgnoreList = new List<string>();

        #region Synergies
        /// <summary>
        /// Eye of the Beholder
        /// </summary>
        static protected internal void AddEyeball()
        {
            // No requirement list is given. The "Synergy:" line for this item is built from the
            // four eyeball config names in CreateCustomDescriptionToken. The effect text here
            // matches the text passed there.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Eye of the Beholder",
                ItemLangTokenName = "EYEBALL",
                ItemFullDesc = "Become a Tyrant.",

                //Custom Desc
                useCustomDesc = true,
            };

            // CreateSynergyItem receives the fully populated definition. It is called last so that
            // every field, including config-derived text, is already set.
            item.CreateSynergyItem();
        }

        /// <summary>
        /// Mother of All Bombs
        /// </summary>
        static protected internal void AddBomb()
        {
            // The radius value is inserted as written in config. A bombRadius of 5 reads "+5
            // radius".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "M.O.A.B.",
                ItemLangTokenName = "BOMB",
                ItemFullDesc = "While under the effects of a <style=cIsHealing>Warbanner</style>, blast attacks gain <style=cIsDamage>+" + Synergies.bombRadius.Value.ToString() + " radius</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.bombSynergy1.Value, Synergies.bombSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.bombSynergy2.Value, Synergies.bombSyn2Quantity.Value),
                },
            };

            // Each Add method ends the same way: building the object first, then handing it on in
            // one call.
            item.CreateSynergyItem();
        }

        /// <summary>
        /// Moon Jellie
        /// </summary>
        static protected internal void AddJellyfish()
        {
            // Both requirement pairs come from config, so the two items and their counts can be
            // changed without touching this code. The description has no numeric config values.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Moon Jellie",
                ItemLangTokenName = "JELLYFISH",
                ItemFullDesc = "Activating your Equipment summons a <style=cIsDamage>Moon Jellie</style> with a <style=cIsDamage>random aspect</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.jellyfishSynergy1.Value, Synergies.jellyfishSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.jellyfishSynergy2.Value, Synergies.jellyfishSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// War Plans
        /// </summary>
        static protected internal void AddWar()
        {
            // Like the Jellyfish entry, the effect text has no config numbers. Only the required
            // items and counts come from config.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "War Plans",
                ItemLangTokenName = "WAR",
                ItemFullDesc = "Activating your Equipment <style=cIsUtility>resets all skill cooldowns</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.warSynergy1.Value, Synergies.warSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.warSynergy2.Value, Synergies.warSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Pridwen's Shard
        /// </summary>
        static protected internal void AddShard()
        {
            // shardDelay is shown as a number of seconds exactly as configured. This text has no
            // closing full stop, unlike its neighbours.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Pridwen's Shard",
                ItemLangTokenName = "SHARD",
                ItemFullDesc = "Gain a <style=cIsHealing>temporary barrier</style> for each nearby enemy" +
                    " every <style=cIsUtility>" + Synergies.shardDelay.Value.ToString() + " seconds</style>",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.shardSynergy1.Value, Synergies.shardSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.shardSynergy2.Value, Synergies.shardSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Omar's Wallet
        /// </summary>
        static protected internal void AddOmar()
        {
            // omarMoneyMultiplier is a fraction scaled to a percentage for display. A value of 0.5
            // reads "50%".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Omar's Wallet",
                ItemLangTokenName = "OMAR",
                ItemFullDesc = "Dealing damage to enemies that are <style=cIsDamage>marked for death</style>" +
                    " grants gold for up to <style=cIsDamage>" + (Synergies.omarMoneyMultiplier.Value * 100).ToString() + "%</style> of the"
                    + " damage dealt.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.omarSynergy1.Value, Synergies.omarSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.omarSynergy2.Value, Synergies.omarSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Arc Reactor
        /// </summary>
        static protected internal void AddReactor()
        {
            // reactorDamageMult is scaled by 100. A value of 2 reads "200% damage".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Arc Reactor",
                ItemLangTokenName = "REACTOR",
                ItemFullDesc = "When a <style=cIsHealing>shield</style> breaks, detonate for <style=cIsDamage>" + (Synergies.reactorDamageMult.Value * 100).ToString() + "% damage</style>." +
                    " Enemies hit have their shields <style=cIsDamage>broken</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.reactorSynergy1.Value, Synergies.reactorSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.reactorSynergy2.Value, Synergies.reactorSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Lost Tibbers
        /// </summary>
        static protected internal void AddTibbers()
        {
            // tibbersRevChance is shown as a percentage without scaling. A config value of 10
            // reads "10% chance".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Lost Tibbers",
                ItemLangTokenName = "TIBBERS",
                ItemFullDesc = "<style=cIsDamage>" + Synergies.tibbersRevChance.Value.ToString() + "% chance</style> to <style=cIsHealing>ressurect</style> on fatal death.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.tibbersSynergy1.Value, Synergies.tibbersSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.tibbersSynergy2.Value, Synergies.tibbersSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Myceleium
        /// </summary>
        static protected internal void AddMycelium()
        {
            // The one-second standing delay is fixed text. Duration is shown as configured, and
            // myceliumDamageMult is scaled by 100, so 0.25 reads "25%".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Crystalized Mycelium",
                ItemLangTokenName = "MYCELIUM",
                ItemFullDesc = "After standing still for <style=cIsUtility>1</style> second, create a DOT zone" +
                    " on your location for <style=cIsUtility>" + Synergies.myceliumDuration.Value.ToString() + " seconds</style>" +
                    " that deals <style=cIsDamage>" + (Synergies.myceliumDamageMult.Value * 100).ToString() + "%</style> damage.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.myceliumSynergy1.Value, Synergies.myceliumSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.myceliumSynergy2.Value, Synergies.myceliumSyn2Quantity.Value),
                },

            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Crown
        /// </summary>
        static protected internal void AddCrown()
        {
            // Neither a full description nor requirements are set. Its description token is
            // registered by hand in CreateDescTokens as applying to all synergies.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Faded Crown",
                ItemLangTokenName = "CROWN",

                //Custom Desc
                useCustomDesc = true,
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Observer's Relic
        /// </summary>
        static protected internal void AddRelic()
        {
            // The text has no config values. The two required items and their counts are the only
            // configurable parts.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Observer's Relic",
                ItemLangTokenName = "RELIC",
                ItemFullDesc = "All <style=cIsHealing>healing</style> received" +
                    " <style=cIsHealing>recharges regenerating shields</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.relicSynergy1.Value, Synergies.relicSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.relicSynergy2.Value, Synergies.relicSyn2Quantity.Value),
                },

            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Molotov
        /// </summary>
        static protected internal void AddMolotov()
        {
            // molotovChance is shown unscaled as a percentage, molotovDamageMult is multiplied by
            // 100, and molotovDuration is shown in seconds. For example, 10, 0.5 and 3 give "10%
            // chance", "50% damage" and "3 seconds".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Molotov",
                ItemLangTokenName = "MOLOTOV",
                ItemFullDesc = "<style=cIsDamage>" + Synergies.molotovChance.Value.ToString() +
                    "%</style> chance on hit to <style=cIsDamage>burn</style> for" +
                    " <style=cIsDamage>" + (Synergies.molotovDamageMult.Value * 100).ToString() + "% damage</style> for" +
                    " <style=cIsUtility>" + Synergies.molotovDuration.Value.ToString() + " seconds</style>." +
                    " Burning enemies leave a trail of fire.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.molotovSynergy1.Value, Synergies.molotovSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.molotovSynergy2.Value, Synergies.molotovSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Spiked Shield
        /// </summary>
        static protected internal void AddShield()
        {
            // shieldDamageMult is scaled by 100. A value of 0.3 reads "30%" of the damage
            // received.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Spiked Shield",
                ItemLangTokenName = "SHIELD",
                ItemFullDesc = "Taking damage while you have a <style=cIsDamage>barrier</style>," +
                    " retaliate for <style=cIsDamage>" + (Synergies.shieldDamageMult.Value * 100).ToString() + "%</style> of the" +
                    " damage received. Scales with total barrier percentage.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.shieldSynergy1.Value, Synergies.shieldSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.shieldSynergy2.Value, Synergies.shieldSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Blazing Boots
        /// </summary>
        static protected internal void AddBoots()
        {
            // bootsDamageMult is scaled by 100, so 1.5 reads "150% damage". The space before the
            // closing style tag is part of the displayed text.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Blazing Boots",
                ItemLangTokenName = "BOOTS",
                ItemFullDesc = "Sprinting leaves a trail of fire that deals <style=cIsDamage>" +
                    (Synergies.bootsDamageMult.Value * 100).ToString() + "% damage </style> per second." +
                    " Damage scales with <style=cIsUtility>movement speed</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.bootsSynergy1.Value, Synergies.bootsSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.bootsSynergy2.Value, Synergies.bootsSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Kill-Death Ratio V1
        /// </summary>
        static protected internal void AddKDR()
        {
            // The description spans two lines joined by Environment.NewLine. The second line
            // defines the Charge state, and kdrDamageMult is scaled by 100 there.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "KDR-V1",
                ItemLangTokenName = "KDR",
                ItemFullDesc = "Sprinting out of combat grants <style=cIsUtility>Charge</style>." + System.Environment.NewLine +
                "<style=cIsDamage>Stunning </style><style=cIsUtility>Charge:</style> ram an enemy to deal <style=cIsDamage>"
                    + (Synergies.kdrDamageMult.Value * 100).ToString() + "% damage</style>. Damage scales with <style=cIsUtility>movement speed</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.kdrSynergy1.Value, Synergies.kdrSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.kdrSynergy2.Value, Synergies.kdrSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Corrupted Perforator
        /// </summary>
        static protected internal void AddCorrupt()
        {
            // Unlike most entries, the three worm values are printed without multiplying by 100,
            // so a config value of 50 reads "50% damage". The 30-second interval is fixed text,
            // not a config value.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Corrupted Perforator",
                ItemLangTokenName = "CORRUPT",
                ItemFullDesc = "Every 30 seconds, <style=cIsUtility>summon a Malachite Magma Worm</style>" +
                    " with bonus <style=cIsDamage>" + (Synergies.corruptWormDamageMult.Value).ToString() + "% damage</style>" +
                    ", <style=cIsHealing>" + (Synergies.corruptWormHealthMult.Value).ToString() + "% health</style> and" +
                    " <style=cIsDamage>" + (Synergies.corruptWormSize.Value).ToString() + "% size</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.corruptSynergy1.Value, Synergies.corruptSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.corruptSynergy2.Value, Synergies.corruptSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Soul of a Sacrificed Remnant
        /// </summary>
        static protected internal void AddRemnant()
        {
            // No config numbers appear in this description. Only the requirement pairs are
            // configurable.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Soul of a Sacrificed Remnant",
                ItemLangTokenName = "REMNANT",
                ItemFullDesc = "<style=cIsDamage>Kills reset</style> <style=cIsUtility>equipment cooldown</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.remnantSynergy1.Value, Synergies.remnantSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.remnantSynergy2.Value, Synergies.remnantSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Serrated Dirk
        /// </summary>
        static protected internal void AddDirk()
        {
            // dirkDamageMult is scaled by 100. A value of 0.5 reads "an additional 50% damage".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Serrated Dirk",
                ItemLangTokenName = "DIRK",
                ItemFullDesc = "<style=cIsDamage>Bleeds</style> have their full damage applied instantly with an additional" +
                    " <style=cIsDamage>" + (Synergies.dirkDamageMult.Value * 100).ToString() + "% damage</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.dirkSynergy1.Value, Synergies.dirkSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.dirkSynergy2.Value, Synergies.dirkSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Adrenaline Shot
        /// </summary>
        static protected internal void AddAdrenaline()
        {
            //Create the Adrenaline buff
            Synergies.adrenalineBuff = ScriptableObject.CreateInstance<BuffDef>();
            // The buff is created and registered before the item definition. It exists only when
            // the Adrenaline toggle is on, because this method runs only in that case.
            Synergies.adrenalineBuff.name = "Adrenaline";
            // The icon is generated from one colour, 149/205/229 out of 255, passed for all four
            // colour slots. The same colour is used as the buff colour on the next line.
            Synergies.adrenalineBuff.iconSprite = LoadoutAPI.CreateSkinIcon(new Color(149f / 255f, 205f / 255f, 229f / 255f), new Color(149f / 255f, 205f / 255f, 229f / 255f), new Color(149f / 255f, 205f / 255f, 229f / 255f), new Color(149f / 255f, 205f / 255f, 229f / 255f));
            Synergies.adrenalineBuff.buffColor = new Color(149f / 255f, 205f / 255f, 229f / 255f);
            // Non-stacking: applying the buff again does not raise a stack count.
            Synergies.adrenalineBuff.canStack = false;
            Synergies.adrenalineBuff.isDebuff = false;
            Synergies.adrenalineBuff.eliteDef = null;

            // The buff is registered with R2API's content system here. It is kept in the static
            // Synergies.adrenalineBuff field so other code can refer to it.
            ContentAddition.AddBuffDef(Synergies.adrenalineBuff);

            // adrenalineProcChance is shown unscaled as a percentage and adrenalineDuration in
            // seconds. A second line explains what the Adrenaline state does.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Adrenaline Shot",
                ItemLangTokenName = "ADRENALINE",
                ItemFullDesc = "<style=cIsDamage>" + Synergies.adrenalineProcChance.Value.ToString() + "%</style> chance to gain" +
                    " <style=cIsUtility>Adrenaline</style> for <style=cIsUtility>" + Synergies.adrenalineDuration.Value.ToString() + " seconds</style> on hit." + System.Environment.NewLine +
                    "<style=cIsUtility>Adrenaline:</style> Dodge attacks while sprinting.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.adrenalineSynergy1.Value, Synergies.adrenalineSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.adrenalineSynergy2.Value, Synergies.adrenalineSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Fungal Pigments
        /// </summary>
        static protected internal void AddFungies()
        {
            // fungiesHealCap is a fraction of maximum health scaled for display. A value of 0.2
            // reads "20%".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Fungal Pigments",
                ItemLangTokenName = "FUNGIES",
                ItemFullDesc = "Healing past full grants you a" +
                    " <style=cIsHealing>temporary barrier</style> for up to" +
                    " <style=cIsUtility>" + (Synergies.fungiesHealCap.Value * 100).ToString() + "%</style> of your maximum health.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.fungiesSynergy1.Value, Synergies.fungiesSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.fungiesSynergy2.Value, Synergies.fungiesSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Peace Flag
        /// </summary>
        static protected internal void AddPeace()
        {
            // peaceHealMult is printed as a flat health amount, not a percentage. A value of 50
            // reads "50 health".
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Peace Flag",
                ItemLangTokenName = "PEACEFLAG",
                ItemFullDesc = "Leaving combat <style=cIsHealing>heals</style> you for" +
                    " <style=cIsHealing>" + Synergies.peaceHealMult.Value.ToString() + " health</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.peaceSynergy1.Value, Synergies.peaceSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.peaceSynergy2.Value, Synergies.peaceSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Golden Horseshoe
        /// </summary>
        static protected internal void AddHorse()
        {
            //Text
            SynergyItemBase item = new SynergyItemBase
            {
                ItemName = "Golden Horseshoe",
                ItemLangTokenName = "HORSETHREAD",
                ItemFullDesc = "Dash forward every <style=cIsUtility>" +
                    Synergies.horseDashCD.Value.ToString() + " seconds</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.horseSynergy1.Value, Synergies.horseSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.horseSynergy2.Value, Synergies.horseSyn2Quantity.Value),
                },
            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Power Cell
        /// </summary>
        static protected internal void AddCell()
        {
            // cellCharge is the same config value that BonusSpecialStockBehaviour multiplies by
            // the held item count to set bonus special charges. The "+N charge" shown here is the
            // per-item amount.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Power Cell",
                ItemLangTokenName = "POWERCELL",
                ItemFullDesc = "Add <style=cIsUtility>+" + Synergies.cellCharge.Value.ToString() + "</style> charge of" +
                    " your <style=cIsUtility>Special skill</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.cellSynergy1.Value, Synergies.cellSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.cellSynergy2.Value, Synergies.cellSyn2Quantity.Value),
                },

            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Reinvigorating Spore
        /// </summary>
        static protected internal void AddSpore()
        {
            // sporeArmorMult is printed unscaled as flat armor. A value of 20 reads "+20 armor".
            // The one-second wait is fixed text.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Reinvigorating Spore",
                ItemLangTokenName = "REINVSPORE",
                ItemFullDesc = "While standing still for <style=cIsHealing>1</style> second," +
                    " gain <style=cIsHealing>+" + Synergies.sporeArmorMult.Value.ToString() + " armor</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.sporeSynergy1.Value, Synergies.sporeSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.sporeSynergy2.Value, Synergies.sporeSyn2Quantity.Value),
                },

            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Famished Fangs
        /// </summary>
        static protected internal void AddFangs()
        {
            // fangsLifeStealMult is scaled by 100. A value of 0.05 reads "5%" of damage dealt.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Famished Fangs",
                ItemLangTokenName = "FAMISHFANGS",
                ItemFullDesc = "Dealing damage <style=cIsHealing>heals</style> you for" +
                    " <style=cIsHealing>" + (Synergies.fangsLifeStealMult.Value * 100).ToString() + "%</style>" +
                    " of the damage dealt.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.fangsSynergy1.Value, Synergies.fangsSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.fangsSynergy2.Value, Synergies.fangsSyn2Quantity.Value),
                },

            };

            item.CreateSynergyItem();
        }

        /// <summary>
        /// Iridescent Pearl
        /// </summary>
        static protected internal void AddPearl()
        {
            // The absolute value is taken before scaling, so a configured -0.25 and 0.25 both read
            // "25%". The displayed reduction is never negative.
            SynergyItemBase item = new SynergyItemBase
            {
                //Text
                ItemName = "Iridescent Pearl",
                ItemLangTokenName = "IRIPEARL",
                ItemFullDesc = "All skill cooldowns are reduced by" +
                    " <style=cIsUtility>" + (System.Math.Abs(Synergies.pearlCD.Value) * 100).ToString() + "%</style>.",

                //Item Set
                RequiredItems = new List<System.Tuple<string, int>>
                {
                    //Item 1
                    System.Tuple.Create(Synergies.pearlSynergy1.Value, Synergies.pearlSyn1Quantity.Value),

                    //Item 2
                    System.Tuple.Create(Synergies.pearlSynergy2.Value, Synergies.pearlSyn2Quantity.Value),
                },

            };

            item.CreateSynergyItem();
        }
        #endregion
    }
}
