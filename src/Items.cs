/*
 * Registers the synergy items' content: a custom item tier, one rich-text description per item,
 * the item definitions themselves, and a helper that spawns a networked effect on a body.
 * CreateDescTokens feeds CreateCustomDescriptionToken. That method combines two required items
 * (quantity, tier colour, localized name) with an effect line built from Synergies config values,
 * then registers the result through LanguageAPI under a token key. Each Add method gives the same
 * key to its ItemBase as ItemFullDescription, so the keys in both places must match exactly.
 * SynergyTierDef is shared static state and stays null until CreateItemTier runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RoR2;
using R2API;


namespace Synergies
{
    public class Items
    {
        public static List<string> synergyList = new List<string>();
        public static ItemTierDef SynergyTierDef;
        /// <summary>
        /// Spawns Prefabs.synergyEffect at the body's corePosition, turned the same way as the
        /// body's transform. The true argument tells EffectManager to transmit the effect, so
        /// networked clients see it as well as the local machine.
        /// </summary>
        public static void PlaySynergyEffect(CharacterBody body)
        {
            EffectData effectData = new EffectData
            {
                origin = body.corePosition,
                rotation = body.transform.rotation
            };
            EffectManager.SpawnEffect(Prefabs.synergyEffect, effectData, true);
        }
        /// <summary>
        /// Builds the tier as a ScriptableObject and registers it with R2API's ContentAddition. The
        /// flags keep items of this tier from dropping, being scrapped or being restacked. NoTier
        /// is the base tier value, and the custom def carries the Blood colour index.
        /// </summary>
        public static void CreateItemTier()
        {
            SynergyTierDef = ScriptableObject.CreateInstance<ItemTierDef>();
            SynergyTierDef.tier = ItemTier.NoTier;
            SynergyTierDef.name = "SynergyItemTierDef";
            SynergyTierDef.bgIconTexture = null;
            SynergyTierDef.colorIndex = ColorCatalog.ColorIndex.Blood;
            SynergyTierDef.isDroppable = false;
            SynergyTierDef.canScrap = false;
            SynergyTierDef.canRestack = false;
            SynergyTierDef.pickupRules = ItemTierDef.PickupRules.Default;
            ContentAddition.AddItemTierDef(SynergyTierDef);
        }
        /// <summary>
        /// Builds a two-line rich-text description and registers it under itemDescriptionToken. The
        /// first line lists each required item as '&lt;quantity&gt;x' plus its localized name,
        /// coloured by its tier; the second line puts 'Synergy Effect:' before itemDescription. For
        /// example, quantities 2 and 3 give 'Synergy: 2x &lt;first name&gt; + 3x &lt;second
        /// name&gt;'. Names are resolved through Utils.GetItemDef and Language.GetString when this
        /// runs, so the registered text is a snapshot of those values at that moment.
        /// </summary>
        public static void CreateCustomDescriptionToken(string itemDescriptionToken, int itemSynergyQuantity1, int itemSynergyQuantity2, string itemSynergyName1, string itemSynergyName2, string itemDescription)
        {
            // The eyeball token is matched by exact string and uses a different layout. Its name
            // arguments are ignored and four configured item names are listed instead, which is
            // why its caller can pass empty names.
            if(itemDescriptionToken != "ITEM_SY_EYEBALL_DESCRIPTION")
            {
                // Utils.GetItemColor's result is pasted straight after '<color=#', so it has to be
                // bare hex digits for the colour tag to parse.
                LanguageAPI.Add(itemDescriptionToken, "<color=#f6ffcc>Synergy:</color> <style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> <color=#" + Utils.GetItemColor(itemSynergyName1) + "> " + Language.GetString(Utils.GetItemDef(itemSynergyName1).nameToken) + "</color> + <style=cIsUtility>" + itemSynergyQuantity2.ToString() + "x</style> <color=#" + Utils.GetItemColor(itemSynergyName2) + "> " + Language.GetString(Utils.GetItemDef(itemSynergyName2).nameToken) + "</color>" + Environment.NewLine + "<color=#f6ffcc>Synergy Effect:</color> " + itemDescription);
            }
            else
            {
                // These are read from the Synergies config entries when the token is built;
                // changing the config afterward leaves the registered text as it was.
                var synName1 = Synergies.eyeballSynergy1.Value;
                var synName2 = Synergies.eyeballSynergy2.Value;
                var synName3 = Synergies.eyeballSynergy3.Value;
                var synName4 = Synergies.eyeballSynergy4.Value;
                // Each of the four item entries shows itemSynergyQuantity1, which CreateDescTokens
                // passes as 1. A fixed extra line adds '1x Void Tier' in a hard-coded purple
                // before the effect line.
                LanguageAPI.Add(itemDescriptionToken, "<color=#f6ffcc>Synergy:</color> <style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> <color=#" + Utils.GetItemColor(synName1) + "> " + Language.GetString(Utils.GetItemDef(synName1).nameToken) + "</color> + <style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> <color=#" + Utils.GetItemColor(synName2) + "> " + Language.GetString(Utils.GetItemDef(synName2).nameToken) + "</color> + <style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> <color=#" + Utils.GetItemColor(synName3) + "> " + Language.GetString(Utils.GetItemDef(synName3).nameToken) + "</color> + <style=cIsUtility>" + itemSynergyQuantity1.ToString() + "x</style> <color=#" + Utils.GetItemColor(synName4) + "> " + Language.GetString(Utils.GetItemDef(synName4).nameToken) + "</color>" + Environment.NewLine + " + <style=cIsUtility>1x</style> <color=#8C72DB>Void Tier</color>" + Environment.NewLine + "<color=#f6ffcc>Synergy Effect:</color> " + itemDescription);
            }
        }
        /// <summary>
        /// Registers the description for each synergy item by pairing its two configured item names
        /// and quantities with its effect text. Config fractions become percentages by multiplying
        /// by 100, so a damage multiplier of 0.25 shows as '25%'. Values already meant as percents,
        /// seconds or flat amounts are printed as they are.
        /// </summary>
        public static void CreateDescTokens()
        {
            // Math.Abs drops the sign of pearlCD before scaling, so a configured -0.1 and 0.1 both
            // read as '10%'.
            CreateCustomDescriptionToken("ITEM_SY_IRIPEARL_DESCRIPTION", Synergies.pearlSyn1Quantity.Value, Synergies.pearlSyn2Quantity.Value, Synergies.pearlSynergy1.Value, Synergies.pearlSynergy2.Value, "All skill cooldowns are reduced by <style=cIsUtility>" + (Math.Abs(Synergies.pearlCD.Value) * 100f).ToString() + "%</style>.");
            // sporeArmorMult is printed unscaled as a flat armor amount, so 20 appears as '+20
            // armor'; the one-second wait is literal text, not a config value.
            CreateCustomDescriptionToken("ITEM_SY_REINVSPORE_DESCRIPTION", Synergies.sporeSyn1Quantity.Value, Synergies.sporeSyn2Quantity.Value, Synergies.sporeSynergy1.Value, Synergies.sporeSynergy2.Value, "While standing still for <style=cIsHealing>1</style> second, gain <style=cIsHealing>+" + Synergies.sporeArmorMult.Value.ToString() + " armor</style>.");
            // cellCharge is a count of extra charges and is printed unscaled.
            CreateCustomDescriptionToken("ITEM_SY_POWERCELL_DESCRIPTION", Synergies.cellSyn1Quantity.Value, Synergies.cellSyn2Quantity.Value, Synergies.cellSynergy1.Value, Synergies.cellSynergy2.Value, "Add <style=cIsUtility>+" + Synergies.cellCharge.Value.ToString() + "</style> charge of your <style=cIsUtility>Special skill</style>.");
            CreateCustomDescriptionToken("ITEM_SY_HORSETHREAD_DESCRIPTION", Synergies.horseSyn1Quantity.Value, Synergies.horseSyn2Quantity.Value, Synergies.horseSynergy1.Value, Synergies.horseSynergy2.Value, "Dash forward every <style=cIsUtility>" + Synergies.horseDashCD.Value.ToString() + " seconds</style>.");
            CreateCustomDescriptionToken("ITEM_SY_FAMISHFANGS_DESCRIPTION", Synergies.fangsSyn1Quantity.Value, Synergies.fangsSyn2Quantity.Value, Synergies.fangsSynergy1.Value, Synergies.fangsSynergy2.Value, "Dealing damage <style=cIsHealing>heals</style> you for <style=cIsHealing>" + (Synergies.fangsLifeStealMult.Value * 100f).ToString() + "%</style> of the damage dealt.");
            CreateCustomDescriptionToken("ITEM_SY_PEACEFLAG_DESCRIPTION", Synergies.peaceSyn1Quantity.Value, Synergies.peaceSyn2Quantity.Value, Synergies.peaceSynergy1.Value, Synergies.peaceSynergy2.Value, "Leaving combat <style=cIsHealing>heals</style> you for <style=cIsHealing>" + Synergies.peaceHealMult.Value.ToString() + " health</style>.");
            CreateCustomDescriptionToken("ITEM_SY_FUNGIES_DESCRIPTION", Synergies.fungiesSyn1Quantity.Value, Synergies.fungiesSyn2Quantity.Value, Synergies.fungiesSynergy1.Value, Synergies.fungiesSynergy2.Value, "Healing past full grants you a <style=cIsHealing>temporary barrier</style> for up to <style=cIsUtility>" + (Synergies.fungiesHealCap.Value * 100f).ToString() + "%</style> of your maximum health.");
            // adrenalineProcChance is printed without scaling, so it is stored as a percent (10
            // reads '10%'), unlike the fractional multipliers. The second line explains the
            // Adrenaline buff that AddAdrenaline registers.
            CreateCustomDescriptionToken("ITEM_SY_ADRENALINE_DESCRIPTION", Synergies.adrenalineSyn1Quantity.Value, Synergies.adrenalineSyn2Quantity.Value, Synergies.adrenalineSynergy1.Value, Synergies.adrenalineSynergy2.Value, "<style=cIsDamage>" + Synergies.adrenalineProcChance.Value.ToString() + "%</style> chance to gain <style=cIsUtility>Adrenaline</style> for <style=cIsUtility>" + Synergies.adrenalineDuration.Value.ToString() + " seconds</style> on hit." + Environment.NewLine + "<style=cIsUtility>Adrenaline:</style> Dodge attacks while sprinting.");
            CreateCustomDescriptionToken("ITEM_SY_DIRK_DESCRIPTION", Synergies.dirkSyn1Quantity.Value, Synergies.dirkSyn2Quantity.Value, Synergies.dirkSynergy1.Value, Synergies.dirkSynergy2.Value, "<style=cIsDamage>Bleeds</style> have their full damage applied instantly with an additional <style=cIsDamage>" + (Synergies.dirkDamageMult.Value * 100f).ToString() + "% damage</style>.");
            CreateCustomDescriptionToken("ITEM_SY_REMNANT_DESCRIPTION", Synergies.remnantSyn1Quantity.Value, Synergies.remnantSyn2Quantity.Value, Synergies.remnantSynergy1.Value, Synergies.remnantSynergy2.Value, "<style=cIsDamage>Kills reset</style> <style=cIsUtility>equipment cooldown</style>.");
            // The three worm bonuses are printed raw with a percent sign, and the 30-second
            // interval is literal text rather than a config value.
            CreateCustomDescriptionToken("ITEM_SY_CORRUPT_DESCRIPTION", Synergies.corruptSyn1Quantity.Value, Synergies.corruptSyn2Quantity.Value, Synergies.corruptSynergy1.Value, Synergies.corruptSynergy2.Value, "Every 30 seconds, <style=cIsUtility>summon a Malachite Magma Worm</style> with bonus <style=cIsDamage>" + Synergies.corruptWormDamageMult.Value.ToString() + "% damage</style>, <style=cIsHealing>" + Synergies.corruptWormHealthMult.Value.ToString() + "% health</style> and <style=cIsDamage>" + Synergies.corruptWormSize.Value.ToString() + "% size</style>.");
            CreateCustomDescriptionToken("ITEM_SY_KDR_DESCRIPTION", Synergies.kdrSyn1Quantity.Value, Synergies.kdrSyn2Quantity.Value, Synergies.kdrSynergy1.Value, Synergies.kdrSynergy2.Value, "Sprinting out of combat grants <style=cIsUtility>Charge</style>." + Environment.NewLine + "<style=cIsDamage>Stunning </style><style=cIsUtility>Charge:</style> ram an enemy to deal <style=cIsDamage>" + (Synergies.kdrDamageMult.Value * 100f).ToString() + "% damage</style>. Damage scales with <style=cIsUtility>movement speed</style>.");
            CreateCustomDescriptionToken("ITEM_SY_BOOTS_DESCRIPTION", Synergies.bootsSyn1Quantity.Value, Synergies.bootsSyn2Quantity.Value, Synergies.bootsSynergy1.Value, Synergies.bootsSynergy2.Value, "Sprinting leaves a trail of fire that deals <style=cIsDamage>" + (Synergies.bootsDamageMult.Value * 100f).ToString() + "% damage </style> per second. Damage scales with <style=cIsUtility>movement speed</style>.");
            CreateCustomDescriptionToken("ITEM_SY_SHIELD_DESCRIPTION", Synergies.shieldSyn1Quantity.Value, Synergies.shieldSyn2Quantity.Value, Synergies.shieldSynergy1.Value, Synergies.shieldSynergy2.Value, "Taking damage while you have a <style=cIsDamage>barrier</style>, retaliate for <style=cIsDamage>" + (Synergies.shieldDamageMult.Value * 100f).ToString() + "%</style> of the damage received. Scales with total barrier percentage.");
            // molotovChance and molotovDuration are printed raw while molotovDamageMult is scaled
            // by 100, so 10, 1.5 and 4 read as '10%', '150% damage' and '4 seconds'.
            CreateCustomDescriptionToken("ITEM_SY_MOLOTOV_DESCRIPTION", Synergies.molotovSyn1Quantity.Value, Synergies.molotovSyn2Quantity.Value, Synergies.molotovSynergy1.Value, Synergies.molotovSynergy2.Value, "<style=cIsDamage>" + Synergies.molotovChance.Value.ToString() + "%</style> chance on hit to <style=cIsDamage>burn</style> for <style=cIsDamage>" + (Synergies.molotovDamageMult.Value * 100f).ToString() + "% damage</style> for <style=cIsUtility>" + Synergies.molotovDuration.Value.ToString() + " seconds</style>. Burning enemies leave a trail of fire.");
            CreateCustomDescriptionToken("ITEM_SY_RELIC_DESCRIPTION", Synergies.relicSyn1Quantity.Value, Synergies.relicSyn2Quantity.Value, Synergies.relicSynergy1.Value, Synergies.relicSynergy2.Value, "All <style=cIsHealing>healing</style> received <style=cIsHealing>recharges regenerating shields</style>.");
            CreateCustomDescriptionToken("ITEM_SY_MYCELIUM_DESCRIPTION", Synergies.myceliumSyn1Quantity.Value, Synergies.myceliumSyn2Quantity.Value, Synergies.myceliumSynergy1.Value, Synergies.myceliumSynergy2.Value, "After standing still for <style=cIsUtility>1</style> second, create a DOT zone on your location for <style=cIsUtility>" + Synergies.myceliumDuration.Value.ToString() + " seconds</style> that deals <style=cIsDamage>" + (Synergies.myceliumDamageMult.Value * 100f).ToString() + "%</style> damage.");
            // tibbersRevChance is already a percent and is printed unscaled.
            CreateCustomDescriptionToken("ITEM_SY_TIBBERS_DESCRIPTION", Synergies.tibbersSyn1Quantity.Value, Synergies.tibbersSyn2Quantity.Value, Synergies.tibbersSynergy1.Value, Synergies.tibbersSynergy2.Value, "<style=cIsDamage>" + Synergies.tibbersRevChance.Value.ToString() + "% chance</style> to <style=cIsHealing>ressurect</style> on fatal death.");
            CreateCustomDescriptionToken("ITEM_SY_REACTOR_DESCRIPTION", Synergies.reactorSyn1Quantity.Value, Synergies.reactorSyn2Quantity.Value, Synergies.reactorSynergy1.Value, Synergies.reactorSynergy2.Value, "When a <style=cIsHealing>shield</style> breaks, detonate for <style=cIsDamage>" + (Synergies.reactorDamageMult.Value * 100f).ToString() + "% damage</style>. Enemies hit have their shields <style=cIsDamage>broken</style>.");
            CreateCustomDescriptionToken("ITEM_SY_OMAR_DESCRIPTION", Synergies.omarSyn1Quantity.Value, Synergies.omarSyn2Quantity.Value, Synergies.omarSynergy1.Value, Synergies.omarSynergy2.Value, "Dealing damage to enemies that are <style=cIsDamage>marked for death</style> grants gold for up to <style=cIsDamage>" + (Synergies.omarMoneyMultiplier.Value * 100f).ToString() + "%</style> of the damage dealt.");
            // shardDelay, like horseDashCD above, is an interval in seconds and is printed
            // unscaled.
            CreateCustomDescriptionToken("ITEM_SY_SHARD_DESCRIPTION", Synergies.shardSyn1Quantity.Value, Synergies.shardSyn2Quantity.Value, Synergies.shardSynergy1.Value, Synergies.shardSynergy2.Value, "Gain a <style=cIsHealing>temporary barrier</style> for each nearby enemy every <style=cIsUtility>" + Synergies.shardDelay.Value.ToString() + " seconds</style>");
            CreateCustomDescriptionToken("ITEM_SY_WAR_DESCRIPTION", Synergies.warSyn1Quantity.Value, Synergies.warSyn2Quantity.Value, Synergies.warSynergy1.Value, Synergies.warSynergy2.Value, "Activating your Equipment <style=cIsUtility>resets all skill cooldowns</style>.");
            CreateCustomDescriptionToken("ITEM_SY_JELLYFISH_DESCRIPTION", Synergies.jellyfishSyn1Quantity.Value, Synergies.jellyfishSyn2Quantity.Value, Synergies.jellyfishSynergy1.Value, Synergies.jellyfishSynergy2.Value, "Activating your Equipment summons a <style=cIsDamage>Moon Jellie</style> with a <style=cIsDamage>random aspect</style>.");
            CreateCustomDescriptionToken("ITEM_SY_BOMB_DESCRIPTION", Synergies.bombSyn1Quantity.Value, Synergies.bombSyn2Quantity.Value, Synergies.bombSynergy1.Value, Synergies.bombSynergy2.Value, "While under the effects of a <style=cIsHealing>Warbanner</style>, blast attacks gain <style=cIsDamage>" + Synergies.bombRadius.Value.ToString() + " radius</style>.");
            // The 1, 1 and empty names only satisfy the signature. The eyeball branch reads its
            // four names from config and shows itemSynergyQuantity1, which is 1 here.
            CreateCustomDescriptionToken("ITEM_SY_EYEBALL_DESCRIPTION", 1, 1, "", "", "Become a Tyrant.");
            // The crown lists no specific items, so its text is registered directly instead of
            // through CreateCustomDescriptionToken, which needs item names to look up.
            LanguageAPI.Add("ITEM_SY_CROWN_DESCRIPTION", "<color=#f6ffcc>Synergy: All synergies.</color>" + Environment.NewLine + "<color=#f6ffcc>Synergy Effect:</color> <color=red>Become King of Nothing.</color>");
        }
        /// <summary>
        /// Each Add method follows one pattern: fill an ItemBase with display name, language token
        /// name, pickup text and description token key. It then gets empty lore and a new empty
        /// GameObject as its model, and CreateItem is called only after every field is set.
        /// </summary>
        public static void AddEyeball()
        {
            ItemBase eyeball = new ItemBase();
            eyeball.ItemName = "Eye of the Beholder";
            // EYEBALL matches the middle part of ITEM_SY_EYEBALL_DESCRIPTION; every Add method
            // here keeps its ItemLangTokenName and description key paired this way.
            eyeball.ItemLangTokenName = "EYEBALL";
            eyeball.ItemPickupDesc = "Become a Tyrant.";
            eyeball.ItemFullDescription = "ITEM_SY_EYEBALL_DESCRIPTION";
            eyeball.ItemLore = "";
            // new GameObject() creates an empty object in the active scene with only a Transform,
            // and that object is what this item receives as its model.
            GameObject ItemModel = new GameObject();
            eyeball.ItemModel = ItemModel;
            eyeball.CreateItem();
        }
        public static void AddBomb()
        {
            ItemBase Bomb = new ItemBase();
            Bomb.ItemName = "M.O.A.B.";
            Bomb.ItemLangTokenName = "BOMB";
            Bomb.ItemPickupDesc = "Increase AOE range.";
            // Only CreateDescTokens registers text for this key, built from bombSynergy1/2, their
            // quantities and bombRadius.
            Bomb.ItemFullDescription = "ITEM_SY_BOMB_DESCRIPTION";
            Bomb.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Bomb.ItemModel = ItemModel;
            Bomb.CreateItem();
        }
        public static void AddJellyfish()
        {
            ItemBase Jellyfish = new ItemBase();
            Jellyfish.ItemName = "Moon Jellie";
            Jellyfish.ItemLangTokenName = "JELLYFISH";
            Jellyfish.ItemPickupDesc = "Reset skill coldowns on equipment use.";
            // The text registered for this key describes a Moon Jellie with a random aspect, and
            // only the two item names and quantities come from config.
            Jellyfish.ItemFullDescription = "ITEM_SY_JELLYFISH_DESCRIPTION";
            Jellyfish.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Jellyfish.ItemModel = ItemModel;
            Jellyfish.CreateItem();
        }
        public static void AddWar()
        {
            ItemBase War = new ItemBase();
            War.ItemName = "War Plans";
            War.ItemLangTokenName = "WAR";
            War.ItemPickupDesc = "Reset skill coldowns on equipment use.";
            // CreateDescTokens gives this key fixed effect text about resetting skill cooldowns;
            // only the item pair and quantities vary.
            War.ItemFullDescription = "ITEM_SY_WAR_DESCRIPTION";
            War.ItemLore = "";
            GameObject ItemModel = new GameObject();
            War.ItemModel = ItemModel;
            War.CreateItem();
        }
        public static void AddShard()
        {
            ItemBase Shard = new ItemBase();
            Shard.ItemName = "Pridwen's Shard";
            Shard.ItemLangTokenName = "SHARD";
            Shard.ItemPickupDesc = "Gain a temporary barrier for each nearby enemy.";
            // The text for this key embeds shardDelay as the barrier interval in seconds.
            Shard.ItemFullDescription = "ITEM_SY_SHARD_DESCRIPTION";
            Shard.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Shard.ItemModel = ItemModel;
            Shard.CreateItem();
        }
        public static void AddOmar()
        {
            ItemBase Omar = new ItemBase();
            Omar.ItemName = "Omar's Wallet";
            Omar.ItemLangTokenName = "OMAR";
            Omar.ItemPickupDesc = "Dealing damage to death marked enemies grants gold.";
            // The text for this key shows omarMoneyMultiplier, scaled by 100, as the gold
            // percentage of damage dealt.
            Omar.ItemFullDescription = "ITEM_SY_OMAR_DESCRIPTION";
            Omar.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Omar.ItemModel = ItemModel;
            Omar.CreateItem();
        }
        public static void AddReactor()
        {
            ItemBase Reactor = new ItemBase();
            Reactor.ItemName = "Arc Reactor";
            Reactor.ItemLangTokenName = "REACTOR";
            Reactor.ItemPickupDesc = "Explode when a shield breaks.";
            // reactorDamageMult, scaled by 100, is the detonation damage shown in this key's text.
            Reactor.ItemFullDescription = "ITEM_SY_REACTOR_DESCRIPTION";
            Reactor.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Reactor.ItemModel = ItemModel;
            Reactor.CreateItem();
        }
        public static void AddTibbers()
        {
            ItemBase Tibbers = new ItemBase();
            Tibbers.ItemName = "Lost Tibbers";
            Tibbers.ItemLangTokenName = "TIBBERS";
            Tibbers.ItemPickupDesc = "Chance to revive on death.";
            // This key's text is built with tibbersRevChance as the resurrection chance.
            Tibbers.ItemFullDescription = "ITEM_SY_TIBBERS_DESCRIPTION";
            Tibbers.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Tibbers.ItemModel = ItemModel;
            Tibbers.CreateItem();
        }
        public static void AddMycelium()
        {
            ItemBase Mycelium = new ItemBase();
            Mycelium.ItemName = "Crystalized Mycelium";
            Mycelium.ItemLangTokenName = "MYCELIUM";
            Mycelium.ItemPickupDesc = "Standing still for 1 second creates a DOT zone.";
            // Both myceliumDuration in seconds and myceliumDamageMult as a percent feed this key's
            // text.
            Mycelium.ItemFullDescription = "ITEM_SY_MYCELIUM_DESCRIPTION";
            Mycelium.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Mycelium.ItemModel = ItemModel;
            Mycelium.CreateItem();
        }
        public static void AddCrown()
        {
            ItemBase Crown = new ItemBase();
            Crown.ItemName = "Faded Crown";
            Crown.ItemLangTokenName = "CROWN";
            Crown.ItemPickupDesc = "Become King of nothing.";
            // Unlike the other keys, this one gets its text from the direct LanguageAPI.Add at the
            // end of CreateDescTokens.
            Crown.ItemFullDescription = "ITEM_SY_CROWN_DESCRIPTION";
            Crown.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Crown.ItemModel = ItemModel;
            Crown.CreateItem();
        }
        public static void AddRelic()
        {
            ItemBase Relic = new ItemBase();
            Relic.ItemName = "Observer's Relic";
            Relic.ItemLangTokenName = "RELIC";
            Relic.ItemPickupDesc = "Heals recharge shield.";
            // This key's effect text is fixed; only relicSynergy1/2 and their quantities vary.
            Relic.ItemFullDescription = "ITEM_SY_RELIC_DESCRIPTION";
            Relic.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Relic.ItemModel = ItemModel;
            Relic.CreateItem();
        }
        public static void AddMolotov()
        {
            ItemBase Molotov = new ItemBase();
            Molotov.ItemName = "Molotov";
            Molotov.ItemLangTokenName = "MOLOTOV";
            Molotov.ItemPickupDesc = "Chance on hit to burn enemies.";
            // This key's text combines three molotov config values; the trace is on the molotov
            // line in CreateDescTokens.
            Molotov.ItemFullDescription = "ITEM_SY_MOLOTOV_DESCRIPTION";
            Molotov.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Molotov.ItemModel = ItemModel;
            Molotov.CreateItem();
        }
        public static void AddShield()
        {
            ItemBase Shield = new ItemBase();
            Shield.ItemName = "Spiked Shield";
            Shield.ItemLangTokenName = "SHIELD";
            Shield.ItemPickupDesc = "Activating an Equipment summons a Moon Jellie nearby.";
            // This key's text shows shieldDamageMult, scaled by 100, as the share of received
            // damage returned.
            Shield.ItemFullDescription = "ITEM_SY_SHIELD_DESCRIPTION";
            Shield.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Shield.ItemModel = ItemModel;
            Shield.CreateItem();
        }
        public static void AddBoots()
        {
            ItemBase Boots = new ItemBase();
            Boots.ItemName = "Blazing Boots";
            Boots.ItemLangTokenName = "BOOTS";
            Boots.ItemPickupDesc = "Sprinting creates a trail of fire.";
            // bootsDamageMult, scaled by 100, appears in this key's text as fire damage per
            // second.
            Boots.ItemFullDescription = "ITEM_SY_BOOTS_DESCRIPTION";
            Boots.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Boots.ItemModel = ItemModel;
            Boots.CreateItem();
        }
        public static void AddKDR()
        {
            ItemBase KDR = new ItemBase();
            KDR.ItemName = "KDR-V1";
            KDR.ItemLangTokenName = "KDR";
            KDR.ItemPickupDesc = "Sprinting out of combat grants Charge.";
            // kdrDamageMult, scaled by 100, sets the ram damage shown in this key's text.
            KDR.ItemFullDescription = "ITEM_SY_KDR_DESCRIPTION";
            KDR.ItemLore = "";
            GameObject ItemModel = new GameObject();
            KDR.ItemModel = ItemModel;
            KDR.CreateItem();
        }
        public static void AddCorrupt()
        {
            ItemBase Corrupt = new ItemBase();
            Corrupt.ItemName = "Corrupted Perforator";
            Corrupt.ItemLangTokenName = "CORRUPT";
            Corrupt.ItemPickupDesc = "Summon a Malachite Worm.";
            // This key's text shows the three worm bonuses as raw percents.
            Corrupt.ItemFullDescription = "ITEM_SY_CORRUPT_DESCRIPTION";
            Corrupt.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Corrupt.ItemModel = ItemModel;
            Corrupt.CreateItem();
        }
        public static void AddRemnant()
        {
            ItemBase Remnant = new ItemBase();
            Remnant.ItemName = "Soul of a Sacrificed Remnant";
            Remnant.ItemLangTokenName = "REMNANT";
            Remnant.ItemPickupDesc = "Kills reset equipment cooldown.";
            // This key's effect text is fixed; only remnantSynergy1/2 and their quantities come
            // from config.
            Remnant.ItemFullDescription = "ITEM_SY_REMNANT_DESCRIPTION";
            Remnant.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Remnant.ItemModel = ItemModel;
            Remnant.CreateItem();
        }
        public static void AddDirk()
        {
            ItemBase Dirk = new ItemBase();
            Dirk.ItemName = "Serrated Dirk";
            Dirk.ItemLangTokenName = "DIRK";
            Dirk.ItemPickupDesc = "Bleeds deal their full damage instantly.";
            // dirkDamageMult, scaled by 100, is the extra bleed damage shown in this key's text.
            Dirk.ItemFullDescription = "ITEM_SY_DIRK_DESCRIPTION";
            Dirk.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Dirk.ItemModel = ItemModel;
            Dirk.CreateItem();
        }
        public static void AddAdrenaline()
        {
            // The buff is created and registered before the item and kept in the shared static
            // Synergies.adrenalineBuff rather than a local.
            Synergies.adrenalineBuff = ScriptableObject.CreateInstance<BuffDef>();
            Synergies.adrenalineBuff.name = "Adrenaline";
            // All four colours passed to CreateSkinIcon are the same, so the icon is one flat
            // colour. 149 / 255f is about 0.584; the f suffix matters because 149 / 255 in
            // integers is 0.
            Synergies.adrenalineBuff.iconSprite = LoadoutAPI.CreateSkinIcon(new Color(149 / 255f, 205 / 255f, 229 / 255f), new Color(149 / 255f, 205 / 255f, 229 / 255f), new Color(149 / 255f, 205 / 255f, 229 / 255f), new Color(149 / 255f, 205 / 255f, 229 / 255f));
            Synergies.adrenalineBuff.buffColor = new Color(149 / 255f, 205 / 255f, 229 / 255f);
            // canStack false means a body holds at most one Adrenaline stack at a time.
            Synergies.adrenalineBuff.canStack = false;
            Synergies.adrenalineBuff.isDebuff = false;
            Synergies.adrenalineBuff.eliteDef = null;
            ContentAddition.AddBuffDef(Synergies.adrenalineBuff);
            ItemBase Adrenaline = new ItemBase();
            Adrenaline.ItemName = "Adrenaline Shot";
            Adrenaline.ItemLangTokenName = "ADRENALINE";
            Adrenaline.ItemPickupDesc = "Chance to dodge attacks on hit.";
            // This key's text uses two config values, adrenalineProcChance and adrenalineDuration,
            // both printed unscaled.
            Adrenaline.ItemFullDescription = "ITEM_SY_ADRENALINE_DESCRIPTION";
            Adrenaline.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Adrenaline.ItemModel = ItemModel;
            Adrenaline.CreateItem();
        }
        public static void AddFungies()
        {
            ItemBase Fungies = new ItemBase();
            Fungies.ItemName = "Fungal Pigments";
            Fungies.ItemLangTokenName = "FUNGIES";
            Fungies.ItemPickupDesc = "Overheal past full health.";
            // This key's text shows fungiesHealCap as a fraction of maximum health scaled by 100,
            // so 0.5 reads '50%'.
            Fungies.ItemFullDescription = "ITEM_SY_FUNGIES_DESCRIPTION";
            Fungies.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Fungies.ItemModel = ItemModel;
            Fungies.CreateItem();
        }
        public static void AddPeace()
        {
            ItemBase Peace = new ItemBase();
            Peace.ItemName = "Peace Flag";
            Peace.ItemLangTokenName = "PEACEFLAG";
            Peace.ItemPickupDesc = "Heal when going out of combat.";
            // This key's text prints peaceHealMult as a flat health amount with no percent
            // scaling.
            Peace.ItemFullDescription = "ITEM_SY_PEACEFLAG_DESCRIPTION";
            Peace.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Peace.ItemModel = ItemModel;
            Peace.CreateItem();
        }
        public static void AddHorse()
        {
            ItemBase Horse = new ItemBase();
            Horse.ItemName = "Golden Horseshoe";
            Horse.ItemLangTokenName = "HORSETHREAD";
            Horse.ItemPickupDesc = "Dash forward.";
            // This key's text prints horseDashCD as the dash interval in seconds.
            Horse.ItemFullDescription = "ITEM_SY_HORSETHREAD_DESCRIPTION";
            Horse.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Horse.ItemModel = ItemModel;
            Horse.CreateItem();
        }
        public static void AddCell()
        {
            ItemBase Cell = new ItemBase();
            Cell.ItemName = "Power Cell";
            Cell.ItemLangTokenName = "POWERCELL";
            Cell.ItemPickupDesc = "Add an extra charge of your Special skill.";
            // This key's text prints cellCharge as the number of extra Special charges.
            Cell.ItemFullDescription = "ITEM_SY_POWERCELL_DESCRIPTION";
            Cell.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Cell.ItemModel = ItemModel;
            Cell.CreateItem();
        }
        public static void AddSpore()
        {
            ItemBase Spore = new ItemBase();
            Spore.ItemName = "Reinvigorating Spore";
            Spore.ItemLangTokenName = "REINVSPORE";
            Spore.ItemPickupDesc = "Reduce incoming damage after standing still for 1 second.";
            // This key's text prints sporeArmorMult as the armor bonus.
            Spore.ItemFullDescription = "ITEM_SY_REINVSPORE_DESCRIPTION";
            Spore.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Spore.ItemModel = ItemModel;
            Spore.CreateItem();
        }
        public static void AddFangs()
        {
            ItemBase Fangs = new ItemBase();
            Fangs.ItemName = "Famished Fangs";
            Fangs.ItemLangTokenName = "FAMISHFANGS";
            Fangs.ItemPickupDesc = "Dealing damage heals you.";
            // This key's text shows fangsLifeStealMult scaled by 100 as the healing share of
            // damage dealt.
            Fangs.ItemFullDescription = "ITEM_SY_FAMISHFANGS_DESCRIPTION";
            Fangs.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Fangs.ItemModel = ItemModel;
            Fangs.CreateItem();
        }
        public static void AddPearl()
        {
            ItemBase Pearl = new ItemBase();
            Pearl.ItemName = "Iridescent Pearl";
            Pearl.ItemLangTokenName = "IRIPEARL";
            Pearl.ItemPickupDesc = "Reduces the cooldown of all skills.";
            // This key's text shows pearlCD through Math.Abs and scaled by 100.
            Pearl.ItemFullDescription = "ITEM_SY_IRIPEARL_DESCRIPTION";
            Pearl.ItemLore = "";
            GameObject ItemModel = new GameObject();
            Pearl.ItemModel = ItemModel;
            Pearl.CreateItem();
        }
    }
}
