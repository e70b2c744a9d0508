/*
 * Is the BepInEx plugin that builds all synergy content at load. Awake binds every config entry
 * and loads the embedded asset bundle. It then fills Prefabs' static fields with damage types,
 * buffs, effects, projectiles, bodies, the shrine and the expansion. After that it creates the
 * item tier and items, sets up survivors and installs hooks. The config entries are public static
 * fields read by other classes; most synergies follow one pattern, a toggle plus two required
 * items with stack counts, bound through BindPair.
 */
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using RoR2;
using RoR2.ExpansionManagement;
using RoR2.Projectile;
using R2API;
using UnityEngine;
using UnityEngine.Networking;

namespace Synergies
{
    /// <summary>
    /// BepInEx loads each listed R2API module before this plugin and does not load this plugin when
    /// one is missing. This file itself calls the prefab, language, content-management and
    /// damage-type APIs.
    /// </summary>
    [BepInDependency("com.bepis.r2api")]
    [BepInDependency("com.bepis.r2api.prefab")]
    [BepInDependency("com.bepis.r2api.language")]
    [BepInDependency("com.bepis.r2api.content_management")]
    [BepInDependency("com.bepis.r2api.damagetype")]
    [BepInDependency("com.bepis.r2api.recalculatestats")]
    [BepInDependency("com.bepis.r2api.loadout")]
    [BepInDependency("com.bepis.r2api.deployable")]
    [BepInPlugin(ModGuid, ModName, ModVersion)]
    public class Synergies : BaseUnityPlugin
    {
        /// <summary>
        /// The GUID identifies the plugin to BepInEx, which also names the plugin's config file
        /// after it, so a new GUID starts from a fresh config file.
        /// </summary>
        public const string ModGuid = "com.synergies.synergies";
        public const string ModName = "Synergies";
        public const string ModVersion = "1.0.0";

        /// <summary>
        /// Loaded once in Awake from the embedded resource "synergies". Every LoadAsset call in the
        /// Create methods reads from it, so it must be set before they run.
        /// </summary>
        public static AssetBundle MainAssetBundle;

        public static BuffDef adrenalineBuff;

        //General
        public static ConfigEntry<bool> enableTabInventory;

        //Golden Horseshoe
        public static ConfigEntry<bool> addHorse;
        /// <summary>
        /// Internal item name of the first requirement, with horseSyn1Quantity as the stacks
        /// needed. The defaults are Hoof and Feather, one stack each.
        /// </summary>
        public static ConfigEntry<string> horseSynergy1;
        public static ConfigEntry<int> horseSyn1Quantity;
        public static ConfigEntry<string> horseSynergy2;
        public static ConfigEntry<int> horseSyn2Quantity;
        public static ConfigEntry<float> horseDashCD;
        /// <summary>
        /// A multiple of movement speed: at the default 10 and a movement speed of 7, the dash
        /// speed is 70.
        /// </summary>
        public static ConfigEntry<float> horseDashCoeff;
        /// <summary>
        /// A KeyCode entry, so the config file takes a Unity key name; the default is LeftAlt.
        /// </summary>
        public static ConfigEntry<KeyCode> horseDashKey;

        //Power Cell
        public static ConfigEntry<bool> addCell;
        public static ConfigEntry<string> cellSynergy1;
        public static ConfigEntry<int> cellSyn1Quantity;
        public static ConfigEntry<string> cellSynergy2;
        public static ConfigEntry<int> cellSyn2Quantity;
        /// <summary>
        /// An int count of extra Special charges per item: with the default 1, two items give two
        /// extra charges.
        /// </summary>
        public static ConfigEntry<int> cellCharge;

        //Reinvigorating Spore
        public static ConfigEntry<bool> addSpore;
        public static ConfigEntry<string> sporeSynergy1;
        public static ConfigEntry<int> sporeSyn1Quantity;
        public static ConfigEntry<string> sporeSynergy2;
        public static ConfigEntry<int> sporeSyn2Quantity;
        public static ConfigEntry<float> sporeArmorMult;

        //Iridescent Pearl
        public static ConfigEntry<bool> addPearl;
        public static ConfigEntry<string> pearlSynergy1;
        public static ConfigEntry<int> pearlSyn1Quantity;
        public static ConfigEntry<string> pearlSynergy2;
        public static ConfigEntry<int> pearlSyn2Quantity;
        /// <summary>
        /// Added to the skill cooldown multiplier, so the default -0.1 turns a multiplier of 1 into
        /// 0.9, a 10% shorter cooldown.
        /// </summary>
        public static ConfigEntry<float> pearlCD;

        //Famished Fangs
        public static ConfigEntry<bool> addFangs;
        public static ConfigEntry<string> fangsSynergy1;
        public static ConfigEntry<int> fangsSyn1Quantity;
        public static ConfigEntry<string> fangsSynergy2;
        public static ConfigEntry<int> fangsSyn2Quantity;
        /// <summary>
        /// Fraction of damage dealt that is healed back: at 0.05, a 200-damage hit heals 10.
        /// </summary>
        public static ConfigEntry<float> fangsLifeStealMult;

        //Peace Flag
        public static ConfigEntry<bool> addPeace;
        public static ConfigEntry<string> peaceSynergy1;
        public static ConfigEntry<int> peaceSyn1Quantity;
        public static ConfigEntry<string> peaceSynergy2;
        public static ConfigEntry<int> peaceSyn2Quantity;
        /// <summary>
        /// Flat health healed on leaving combat, 50 by default.
        /// </summary>
        public static ConfigEntry<float> peaceHealMult;

        //Fungal Pigments
        public static ConfigEntry<bool> addFungies;
        public static ConfigEntry<string> fungiesSynergy1;
        public static ConfigEntry<int> fungiesSyn1Quantity;
        public static ConfigEntry<string> fungiesSynergy2;
        public static ConfigEntry<int> fungiesSyn2Quantity;
        /// <summary>
        /// Caps overheal barrier as a fraction of maximum health: 0.5 with 400 maximum health
        /// allows at most 200 barrier.
        /// </summary>
        public static ConfigEntry<float> fungiesHealCap;

        //Adrenaline Shot
        public static ConfigEntry<bool> addAdrenaline;
        public static ConfigEntry<string> adrenalineSynergy1;
        public static ConfigEntry<int> adrenalineSyn1Quantity;
        public static ConfigEntry<string> adrenalineSynergy2;
        public static ConfigEntry<int> adrenalineSyn2Quantity;
        /// <summary>
        /// A percent, not a fraction: 5 means a 5% chance on hit.
        /// </summary>
        public static ConfigEntry<float> adrenalineProcChance;
        public static ConfigEntry<float> adrenalineDuration;

        //Serrated Dirk
        public static ConfigEntry<bool> addDirk;
        public static ConfigEntry<string> dirkSynergy1;
        public static ConfigEntry<int> dirkSyn1Quantity;
        public static ConfigEntry<string> dirkSynergy2;
        public static ConfigEntry<int> dirkSyn2Quantity;
        /// <summary>
        /// Extra damage of an instant bleed as a fraction, so 0.5 adds half again.
        /// </summary>
        public static ConfigEntry<float> dirkDamageMult;

        //Soul of a Sacrificed Remnant
        public static ConfigEntry<bool> addRemnant;
        public static ConfigEntry<string> remnantSynergy1;
        public static ConfigEntry<int> remnantSyn1Quantity;
        public static ConfigEntry<string> remnantSynergy2;
        public static ConfigEntry<int> remnantSyn2Quantity;

        //Corrupted Perforator
        public static ConfigEntry<bool> addCorrupt;
        public static ConfigEntry<string> corruptSynergy1;
        public static ConfigEntry<int> corruptSyn1Quantity;
        public static ConfigEntry<string> corruptSynergy2;
        public static ConfigEntry<int> corruptSyn2Quantity;
        /// <summary>
        /// Whole percents, meant in steps of 10 as the entry's description says; 100 means +100%.
        /// </summary>
        public static ConfigEntry<int> corruptWormDamageMult;
        public static ConfigEntry<int> corruptWormHealthMult;
        /// <summary>
        /// Percent of bonus size; 50 makes the worm one and a half times as large.
        /// </summary>
        public static ConfigEntry<int> corruptWormSize;

        //KDR-V1
        public static ConfigEntry<bool> addKDR;
        public static ConfigEntry<string> kdrSynergy1;
        public static ConfigEntry<int> kdrSyn1Quantity;
        public static ConfigEntry<string> kdrSynergy2;
        public static ConfigEntry<int> kdrSyn2Quantity;
        /// <summary>
        /// Charge damage as a multiple of base damage, 4 by default.
        /// </summary>
        public static ConfigEntry<float> kdrDamageMult;

        //Blazing Boots
        public static ConfigEntry<bool> addBoots;
        public static ConfigEntry<string> bootsSynergy1;
        public static ConfigEntry<int> bootsSyn1Quantity;
        public static ConfigEntry<string> bootsSynergy2;
        public static ConfigEntry<int> bootsSyn2Quantity;
        /// <summary>
        /// By its description, trail damage per second is this value times movement speed times
        /// damage: 0.25 × 7 × 12 = 21.
        /// </summary>
        public static ConfigEntry<float> bootsDamageMult;
        public static ConfigEntry<float> bootsTrailRadius;

        //Spiked Shield
        public static ConfigEntry<bool> addShield;
        public static ConfigEntry<string> shieldSynergy1;
        public static ConfigEntry<int> shieldSyn1Quantity;
        public static ConfigEntry<string> shieldSynergy2;
        public static ConfigEntry<int> shieldSyn2Quantity;
        /// <summary>
        /// Fraction of received damage that is dealt back: 0.5 returns 50 of a 100-damage hit.
        /// </summary>
        public static ConfigEntry<float> shieldDamageMult;

        //Molotov
        public static ConfigEntry<bool> addMolotov;
        public static ConfigEntry<string> molotovSynergy1;
        public static ConfigEntry<int> molotovSyn1Quantity;
        public static ConfigEntry<string> molotovSynergy2;
        public static ConfigEntry<int> molotovSyn2Quantity;
        /// <summary>
        /// A percent chance, so 10 means one hit in ten on average.
        /// </summary>
        public static ConfigEntry<float> molotovChance;
        public static ConfigEntry<float> molotovDamageMult;
        public static ConfigEntry<float> molotovDuration;
        public static ConfigEntry<float> molotovRadius;

        //Observer's Relic
        public static ConfigEntry<bool> addRelic;
        public static ConfigEntry<string> relicSynergy1;
        public static ConfigEntry<int> relicSyn1Quantity;
        public static ConfigEntry<string> relicSynergy2;
        public static ConfigEntry<int> relicSyn2Quantity;

        //Faded Crown
        public static ConfigEntry<bool> addCrown;
        /// <summary>
        /// Lists Mithrix in character select; off by default, unlike the Beholder's entry.
        /// </summary>
        public static ConfigEntry<bool> crownEnablePlayableMithrix;

        //Crystalized Mycelium
        public static ConfigEntry<bool> addMycelium;
        public static ConfigEntry<string> myceliumSynergy1;
        public static ConfigEntry<int> myceliumSyn1Quantity;
        public static ConfigEntry<string> myceliumSynergy2;
        public static ConfigEntry<int> myceliumSyn2Quantity;
        public static ConfigEntry<float> myceliumDamageMult;
        public static ConfigEntry<float> myceliumDuration;

        //Lost Tibbers
        public static ConfigEntry<bool> addTibbers;
        public static ConfigEntry<string> tibbersSynergy1;
        public static ConfigEntry<int> tibbersSyn1Quantity;
        public static ConfigEntry<string> tibbersSynergy2;
        public static ConfigEntry<int> tibbersSyn2Quantity;
        /// <summary>
        /// Percent chance to revive on death, 25 by default.
        /// </summary>
        public static ConfigEntry<float> tibbersRevChance;

        //Arc Reactor
        public static ConfigEntry<bool> addReactor;
        public static ConfigEntry<string> reactorSynergy1;
        public static ConfigEntry<int> reactorSyn1Quantity;
        public static ConfigEntry<string> reactorSynergy2;
        public static ConfigEntry<int> reactorSyn2Quantity;
        public static ConfigEntry<float> reactorDamageMult;
        public static ConfigEntry<float> reactorRadius;

        //Omar's Wallet
        public static ConfigEntry<bool> addOmar;
        public static ConfigEntry<string> omarSynergy1;
        public static ConfigEntry<int> omarSyn1Quantity;
        public static ConfigEntry<string> omarSynergy2;
        public static ConfigEntry<int> omarSyn2Quantity;
        /// <summary>
        /// Gold as a fraction of damage dealt: 0.05 turns a 200-damage hit into 10 gold.
        /// </summary>
        public static ConfigEntry<float> omarMoneyMultiplier;

        //Pridwen's Shard
        public static ConfigEntry<bool> addShard;
        public static ConfigEntry<string> shardSynergy1;
        public static ConfigEntry<int> shardSyn1Quantity;
        public static ConfigEntry<string> shardSynergy2;
        public static ConfigEntry<int> shardSyn2Quantity;
        /// <summary>
        /// Barrier per nearby enemy, gained every shardDelay seconds, counting enemies within
        /// shardDistance. With the defaults and three enemies within 20 units, that is 30 barrier
        /// every 5 seconds.
        /// </summary>
        public static ConfigEntry<float> shardBarrier;
        public static ConfigEntry<float> shardDelay;
        public static ConfigEntry<float> shardDistance;

        //War Plans
        public static ConfigEntry<bool> addWar;
        public static ConfigEntry<string> warSynergy1;
        public static ConfigEntry<int> warSyn1Quantity;
        public static ConfigEntry<string> warSynergy2;
        public static ConfigEntry<int> warSyn2Quantity;

        //Moon Jellie
        public static ConfigEntry<bool> addJellyfish;
        public static ConfigEntry<string> jellyfishSynergy1;
        public static ConfigEntry<int> jellyfishSyn1Quantity;
        public static ConfigEntry<string> jellyfishSynergy2;
        public static ConfigEntry<int> jellyfishSyn2Quantity;
        /// <summary>
        /// The number of health boost items given to the jellie, at 10% each, so the default 10
        /// adds 100% health.
        /// </summary>
        public static ConfigEntry<int> jellyfishHealthMult;
        public static ConfigEntry<int> jellyfishDamageMult;
        /// <summary>
        /// The jellie's lifetime in whole seconds.
        /// </summary>
        public static ConfigEntry<int> jellyfishDuration;
        /// <summary>
        /// Model scale, where 1 keeps the original size.
        /// </summary>
        public static ConfigEntry<float> jellyfishSize;

        //M.O.A.B.
        public static ConfigEntry<bool> addBomb;
        public static ConfigEntry<string> bombSynergy1;
        public static ConfigEntry<int> bombSyn1Quantity;
        public static ConfigEntry<string> bombSynergy2;
        public static ConfigEntry<int> bombSyn2Quantity;
        /// <summary>
        /// Radius added to blast attacks, 5 by default.
        /// </summary>
        public static ConfigEntry<float> bombRadius;

        //Eye of the Beholder
        public static ConfigEntry<bool> addEyeball;
        /// <summary>
        /// These four items have no quantity entries and no BindPair call, because BindPair binds
        /// exactly two items.
        /// </summary>
        public static ConfigEntry<string> eyeballSynergy1;
        public static ConfigEntry<string> eyeballSynergy2;
        public static ConfigEntry<string> eyeballSynergy3;
        public static ConfigEntry<string> eyeballSynergy4;
        public static ConfigEntry<bool> eyeballEnablePlayableBeholder;

        /// <summary>
        /// The order matters: the items read the config, the prefabs read the bundle and the
        /// damage types, Survivors.Init reads the bodies and the bundle, and the item tier must
        /// exist before any item is created.
        /// </summary>
        public void Awake()
        {
            // Binding comes first because content creation reads config values, such as the
            // mycelium zone lifetime in CreateProjectiles.
            BindConfig();

            // The buffs' icons, the laser, the shield, the shrine model and the TextMeshPro
            // material all load from this bundle.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("synergies"))
            {
                MainAssetBundle = AssetBundle.LoadFromStream(stream);
            }

            // Damage types are reserved before CreateProjectiles, which attaches
            // beholderPassiveStack to three projectiles.
            CreateDamageTypes();
            CreateBuffs();
            CreateEffects();
            CreateProjectiles();
            CreateBodies();
            CreateInteractable();
            CreateExpansion();

            Items.CreateItemTier();
            SynergyItems.AddItems();
            Survivors.Init();
            // Hooks go in last, once every Prefabs field they read at runtime is set, such as the
            // expansion and the shrine spawn card.
            Hook.Hooks();

            // These tokens name the shrine and its prompt; CreateInteractable already put them on
            // the shrine's barrel.
            LanguageAPI.Add("SYNERGY_INTERACTABLE_NAME", "Synergy Shrine");
            LanguageAPI.Add("SYNERGY_INTERACTABLE_CONTEXT", "Initialize synergies");
        }

        #region Config
        private void BindConfig()
        {
            // Off by default, so the synergy bar does not wait for the scoreboard to open.
            enableTabInventory = Config.Bind("General", "Tab Inventory", false, "Show the synergy bar only while the scoreboard is open.");

            // Each BindPair call gives its section the same five keys, and item names may repeat
            // across sections. Hoof also feeds Blazing Boots, Mushroom feeds three synergies, and
            // Medkit, NearbyDamageBonus and BarrierOnKill feed two each.
            BindPair("Golden Horseshoe", "Hoof", "Feather", out addHorse, out horseSynergy1, out horseSyn1Quantity, out horseSynergy2, out horseSyn2Quantity);
            horseDashCD = Config.Bind("Golden Horseshoe", "Dash Cooldown", 3f, "Seconds between dashes.");
            horseDashCoeff = Config.Bind("Golden Horseshoe", "Dash Coefficient", 10f, "Dash speed as a multiple of movement speed.");
            horseDashKey = Config.Bind("Golden Horseshoe", "Dash Key", KeyCode.LeftAlt, "Key that starts a dash.");

            BindPair("Power Cell", "SecondarySkillMagazine", "EquipmentMagazine", out addCell, out cellSynergy1, out cellSyn1Quantity, out cellSynergy2, out cellSyn2Quantity);
            cellCharge = Config.Bind("Power Cell", "Special Charges", 1, "Extra charges of the Special skill per item.");

            BindPair("Reinvigorating Spore", "Mushroom", "RepeatHeal", out addSpore, out sporeSynergy1, out sporeSyn1Quantity, out sporeSynergy2, out sporeSyn2Quantity);
            sporeArmorMult = Config.Bind("Reinvigorating Spore", "Armor", 30f, "Armor gained while standing still.");

            BindPair("Iridescent Pearl", "Pearl", "AlienHead", out addPearl, out pearlSynergy1, out pearlSyn1Quantity, out pearlSynergy2, out pearlSyn2Quantity);
            pearlCD = Config.Bind("Iridescent Pearl", "Cooldown Multiplier", -0.1f, "Added to the skill cooldown multiplier; negative values shorten cooldowns.");

            BindPair("Famished Fangs", "Tooth", "Seed", out addFangs, out fangsSynergy1, out fangsSyn1Quantity, out fangsSynergy2, out fangsSyn2Quantity);
            fangsLifeStealMult = Config.Bind("Famished Fangs", "Life Steal", 0.05f, "Fraction of damage dealt that is healed.");

            BindPair("Peace Flag", "HealWhileSafe", "Medkit", out addPeace, out peaceSynergy1, out peaceSyn1Quantity, out peaceSynergy2, out peaceSyn2Quantity);
            peaceHealMult = Config.Bind("Peace Flag", "Heal", 50f, "Health healed when leaving combat.");

            BindPair("Fungal Pigments", "Mushroom", "BarrierOnOverHeal", out addFungies, out fungiesSynergy1, out fungiesSyn1Quantity, out fungiesSynergy2, out fungiesSyn2Quantity);
            fungiesHealCap = Config.Bind("Fungal Pigments", "Barrier Cap", 0.5f, "Most barrier from overhealing, as a fraction of maximum health.");

            BindPair("Adrenaline Shot", "Syringe", "SprintBonus", out addAdrenaline, out adrenalineSynergy1, out adrenalineSyn1Quantity, out adrenalineSynergy2, out adrenalineSyn2Quantity);
            adrenalineProcChance = Config.Bind("Adrenaline Shot", "Chance", 5f, "Percent chance on hit to gain Adrenaline.");
            adrenalineDuration = Config.Bind("Adrenaline Shot", "Duration", 3f, "Seconds Adrenaline lasts.");

            BindPair("Serrated Dirk", "BleedOnHit", "Crowbar", out addDirk, out dirkSynergy1, out dirkSyn1Quantity, out dirkSynergy2, out dirkSyn2Quantity);
            dirkDamageMult = Config.Bind("Serrated Dirk", "Damage Multiplier", 0.5f, "Extra damage of an instant bleed, as a fraction.");

            // The Remnant binds only its pair and has no tuning entries.
            BindPair("Soul of a Sacrificed Remnant", "Talisman", "Infusion", out addRemnant, out remnantSynergy1, out remnantSyn1Quantity, out remnantSynergy2, out remnantSyn2Quantity);

            BindPair("Corrupted Perforator", "FireballsOnHit", "LightningStrikeOnHit", out addCorrupt, out corruptSynergy1, out corruptSyn1Quantity, out corruptSynergy2, out corruptSyn2Quantity);
            corruptWormDamageMult = Config.Bind("Corrupted Perforator", "Worm Damage", 100, "Bonus worm damage in percent, in steps of 10.");
            corruptWormHealthMult = Config.Bind("Corrupted Perforator", "Worm Health", 100, "Bonus worm health in percent, in steps of 10.");
            corruptWormSize = Config.Bind("Corrupted Perforator", "Worm Size", 50, "Bonus worm size in percent.");

            BindPair("KDR-V1", "SprintOutOfCombat", "StunChanceOnHit", out addKDR, out kdrSynergy1, out kdrSyn1Quantity, out kdrSynergy2, out kdrSyn2Quantity);
            kdrDamageMult = Config.Bind("KDR-V1", "Damage Multiplier", 4f, "Charge damage as a multiple of base damage.");

            BindPair("Blazing Boots", "Hoof", "FireRing", out addBoots, out bootsSynergy1, out bootsSyn1Quantity, out bootsSynergy2, out bootsSyn2Quantity);
            bootsDamageMult = Config.Bind("Blazing Boots", "Damage Multiplier", 0.25f, "Trail damage per second per point of movement speed, as a fraction of damage.");
            bootsTrailRadius = Config.Bind("Blazing Boots", "Trail Radius", 3f, "Radius of the fire trail.");

            BindPair("Spiked Shield", "BarrierOnKill", "Thorns", out addShield, out shieldSynergy1, out shieldSyn1Quantity, out shieldSynergy2, out shieldSyn2Quantity);
            shieldDamageMult = Config.Bind("Spiked Shield", "Damage Multiplier", 0.5f, "Fraction of damage received dealt back.");

            BindPair("Molotov", "IgniteOnKill", "StickyBomb", out addMolotov, out molotovSynergy1, out molotovSyn1Quantity, out molotovSynergy2, out molotovSyn2Quantity);
            molotovChance = Config.Bind("Molotov", "Chance", 10f, "Percent chance on hit to burn.");
            molotovDamageMult = Config.Bind("Molotov", "Damage Multiplier", 0.5f, "Burn damage as a fraction of damage.");
            molotovDuration = Config.Bind("Molotov", "Duration", 3f, "Seconds the burn lasts.");
            molotovRadius = Config.Bind("Molotov", "Trail Radius", 2f, "Radius of the fire trail.");

            // These section names drop the apostrophe: Observers Relic, Omars Wallet and Pridwens
            // Shard. BepInEx keys saved values by section, so renaming a section leaves earlier
            // settings unread.
            BindPair("Observers Relic", "ShieldOnly", "Medkit", out addRelic, out relicSynergy1, out relicSyn1Quantity, out relicSynergy2, out relicSyn2Quantity);

            // Faded Crown is bound by hand because it has no item pair, only the toggle and the
            // playable-Mithrix switch.
            addCrown = Config.Bind("Faded Crown", "Enable", true, "Adds this synergy to the game.");
            crownEnablePlayableMithrix = Config.Bind("Faded Crown", "Playable Mithrix", false, "List Mithrix in character select.");

            BindPair("Crystalized Mycelium", "Mushroom", "NearbyDamageBonus", out addMycelium, out myceliumSynergy1, out myceliumSyn1Quantity, out myceliumSynergy2, out myceliumSyn2Quantity);
            myceliumDamageMult = Config.Bind("Crystalized Mycelium", "Damage Multiplier", 1f, "Zone damage as a fraction of damage.");
            myceliumDuration = Config.Bind("Crystalized Mycelium", "Duration", 5f, "Seconds the zone lasts.");

            BindPair("Lost Tibbers", "Bear", "ExtraLife", out addTibbers, out tibbersSynergy1, out tibbersSyn1Quantity, out tibbersSynergy2, out tibbersSyn2Quantity);
            tibbersRevChance = Config.Bind("Lost Tibbers", "Revive Chance", 25f, "Percent chance to revive on death.");

            BindPair("Arc Reactor", "PersonalShield", "ShockNearby", out addReactor, out reactorSynergy1, out reactorSyn1Quantity, out reactorSynergy2, out reactorSyn2Quantity);
            reactorDamageMult = Config.Bind("Arc Reactor", "Damage Multiplier", 5f, "Blast damage as a multiple of damage.");
            reactorRadius = Config.Bind("Arc Reactor", "Radius", 15f, "Blast radius.");

            BindPair("Omars Wallet", "DeathMark", "GoldOnHit", out addOmar, out omarSynergy1, out omarSyn1Quantity, out omarSynergy2, out omarSyn2Quantity);
            omarMoneyMultiplier = Config.Bind("Omars Wallet", "Money Multiplier", 0.05f, "Gold gained as a fraction of damage dealt.");

            BindPair("Pridwens Shard", "NearbyDamageBonus", "BarrierOnKill", out addShard, out shardSynergy1, out shardSyn1Quantity, out shardSynergy2, out shardSyn2Quantity);
            shardBarrier = Config.Bind("Pridwens Shard", "Barrier", 10f, "Barrier gained per nearby enemy.");
            shardDelay = Config.Bind("Pridwens Shard", "Delay", 5f, "Seconds between barrier gains.");
            shardDistance = Config.Bind("Pridwens Shard", "Distance", 20f, "Radius in which enemies count.");

            // War Plans, like the Remnant, has only its pair and no tuning entries.
            BindPair("War Plans", "EnergizedOnEquipmentUse", "Bandolier", out addWar, out warSynergy1, out warSyn1Quantity, out warSynergy2, out warSyn2Quantity);

            BindPair("Moon Jellie", "Squid", "AutoCastEquipment", out addJellyfish, out jellyfishSynergy1, out jellyfishSyn1Quantity, out jellyfishSynergy2, out jellyfishSyn2Quantity);
            jellyfishHealthMult = Config.Bind("Moon Jellie", "Health Boost", 10, "Health boost items given to the jellie (10% each).");
            jellyfishDamageMult = Config.Bind("Moon Jellie", "Damage Boost", 10, "Damage boost items given to the jellie (10% each).");
            jellyfishDuration = Config.Bind("Moon Jellie", "Duration", 30, "Seconds the jellie lives.");
            jellyfishSize = Config.Bind("Moon Jellie", "Size", 1f, "Scale of the jellie's model.");

            BindPair("M.O.A.B.", "WardOnLevel", "Behemoth", out addBomb, out bombSynergy1, out bombSyn1Quantity, out bombSynergy2, out bombSyn2Quantity);
            bombRadius = Config.Bind("M.O.A.B.", "Radius", 5f, "Radius added to blast attacks.");

            // The four Heresy items, plus a void item.
            addEyeball = Config.Bind("Eye of the Beholder", "Enable", true, "Adds this synergy to the game.");
            eyeballSynergy1 = Config.Bind("Eye of the Beholder", "Item 1", "LunarPrimaryReplacement", "Internal name of the first required item.");
            eyeballSynergy2 = Config.Bind("Eye of the Beholder", "Item 2", "LunarSecondaryReplacement", "Internal name of the second required item.");
            eyeballSynergy3 = Config.Bind("Eye of the Beholder", "Item 3", "LunarUtilityReplacement", "Internal name of the third required item.");
            eyeballSynergy4 = Config.Bind("Eye of the Beholder", "Item 4", "LunarSpecialReplacement", "Internal name of the fourth required item.");
            // On by default, so the Beholder is listed unless the player turns it off.
            eyeballEnablePlayableBeholder = Config.Bind("Eye of the Beholder", "Playable Beholder", true, "List the Beholder in character select.");
        }

        /// <summary>
        /// Binds the toggle and the two required items, each needed once by default.
        /// </summary>
        private void BindPair(string section, string item1, string item2, out ConfigEntry<bool> add, out ConfigEntry<string> synergy1, out ConfigEntry<int> syn1Quantity, out ConfigEntry<string> synergy2, out ConfigEntry<int> syn2Quantity)
        {
            // The key names are the same in every section, so only the section string keeps one
            // synergy's entries apart from another's; each call needs its own section.
            add = Config.Bind(section, "Enable", true, "Adds this synergy to the game.");
            synergy1 = Config.Bind(section, "Item 1", item1, "Internal name of the first required item.");
            // Quantities default to 1, so a single stack of each item is needed unless the config
            // raises it.
            syn1Quantity = Config.Bind(section, "Item 1 Quantity", 1, "Stacks of the first item needed.");
            synergy2 = Config.Bind(section, "Item 2", item2, "Internal name of the second required item.");
            syn2Quantity = Config.Bind(section, "Item 2 Quantity", 1, "Stacks of the second item needed.");
        }
        #endregion

        #region Content
        private void CreateDamageTypes()
        {
            // Two separate types are reserved so a hit can carry either tag on its own. The
            // primary and secondary projectiles below carry beholderPassiveStack.
            Prefabs.beholderTrueDamage = DamageAPI.ReserveDamageType();
            Prefabs.beholderPassiveStack = DamageAPI.ReserveDamageType();
        }

        private void CreateBuffs()
        {
            // Stacks are capped at 3 by the damage hook, not by the def.
            Prefabs.beholderPassive = ScriptableObject.CreateInstance<BuffDef>();
            Prefabs.beholderPassive.name = "SYBeholderPassive";
            // Stackable, so repeated applications raise its count, and flagged as a debuff.
            Prefabs.beholderPassive.canStack = true;
            Prefabs.beholderPassive.isDebuff = true;
            Prefabs.beholderPassive.buffColor = new Color(0.58431f, 0.26275f, 0.87059f);
            // The icon loads from the bundle by asset name, so the bundle must already be open.
            Prefabs.beholderPassive.iconSprite = MainAssetBundle.LoadAsset<Sprite>("passiveicon");
            // ContentAddition puts the def into the game's buff catalog when content loads.
            ContentAddition.AddBuffDef(Prefabs.beholderPassive);

            Prefabs.horseDashCD = ScriptableObject.CreateInstance<BuffDef>();
            Prefabs.horseDashCD.name = "SYHorseDashCooldown";
            // A single non-stacking, non-debuff marker for the dash cooldown, with its own icon
            // from the bundle.
            Prefabs.horseDashCD.canStack = false;
            Prefabs.horseDashCD.isDebuff = false;
            Prefabs.horseDashCD.buffColor = new Color(1f, 0.84f, 0f);
            Prefabs.horseDashCD.iconSprite = MainAssetBundle.LoadAsset<Sprite>("horsedashicon");
            ContentAddition.AddBuffDef(Prefabs.horseDashCD);
        }

        private void CreateEffects()
        {
            // Four game effects are cloned under new names and registered through CloneEffect.
            Prefabs.synergyEffect = CloneEffect("Prefabs/Effects/LevelUpEffect", "SynergyEffect");
            Prefabs.reactorExplosionEffect = CloneEffect("Prefabs/Effects/OmniEffect/OmniExplosionVFX", "SYReactorExplosionEffect");
            Prefabs.beholderSecondaryMuzzleFlash = CloneEffect("Prefabs/Effects/MuzzleFlashes/MuzzleflashFMJ", "SYBeholderSecondaryMuzzleFlash");
            Prefabs.beholderUtilityAreaEffect = CloneEffect("Prefabs/Effects/ImpactEffects/NullifierExplosion", "SYBeholderUtilityAreaEffect");

            // The laser is only instantiated locally, so it is no registered effect.
            Prefabs.beholderLaserProjectileEffect = PrefabAPI.InstantiateClone(MainAssetBundle.LoadAsset<GameObject>("beholderlaser"), "SYBeholderLaserEffect", false);

            // The bundle model carries the NetworkIdentity the spawned attachment needs.
            Prefabs.beholderShieldAttachment = PrefabAPI.InstantiateClone(MainAssetBundle.LoadAsset<GameObject>("beholdershield"), "SYBeholderShieldAttachment", true);
            // NetworkedBodyAttachment lets the spawned shield attach to a body and follow it.
            Prefabs.beholderShieldAttachment.AddComponent<NetworkedBodyAttachment>();

            // The trail is spawned on the server, so it needs a NetworkIdentity.
            Prefabs.molotovTrail = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/FireTrail"), "SYMolotovTrail", false);
            // The clone is made unregistered, then given a NetworkIdentity and registered with
            // AddNetworkedObject, in that order, so the identity exists when it is registered.
            Prefabs.molotovTrail.AddComponent<NetworkIdentity>();
            ContentAddition.AddNetworkedObject(Prefabs.molotovTrail);

            // A TextMeshPro SDF material, loaded from the bundle by asset name.
            Prefabs.tmpMat = MainAssetBundle.LoadAsset<Material>("acknowtt SDF Material");
        }

        private GameObject CloneEffect(string path, string name)
        {
            // Clones are made without network registration. AddEffect puts them in the effect
            // catalog, from which EffectManager spawns effects by prefab.
            GameObject effect = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>(path), name, false);
            ContentAddition.AddEffect(effect);
            return effect;
        }

        private void CreateProjectiles()
        {
            Prefabs.myceliumZone = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/SporeGrenadeProjectileDotZone"), "SYMyceliumZone", true);
            ProjectileDotZone myceliumDotZone = Prefabs.myceliumZone.GetComponent<ProjectileDotZone>();
            // The lifetime is copied from config once, here, so later changes to the entry do not
            // reach this prefab.
            myceliumDotZone.lifetime = myceliumDuration.Value;
            // A coefficient of 1 leaves tick damage at the damage the zone is fired with.
            myceliumDotZone.damageCoefficient = 1f;
            ContentAddition.AddProjectile(Prefabs.myceliumZone);

            // Basic-skill hits carry the passive-stack type.
            Prefabs.beholderPrimaryProjectile = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/LunarNeedleProjectile"), "SYBeholderPrimaryProjectile", true);
            Prefabs.beholderPrimaryProjectile.AddComponent<DamageAPI.ModdedDamageTypeHolderComponent>().Add(Prefabs.beholderPassiveStack);
            ContentAddition.AddProjectile(Prefabs.beholderPrimaryProjectile);

            // The child is built and registered first because the secondary projectile refers to
            // it below.
            Prefabs.beholderSecondaryProjectileChild = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/FMJ"), "SYBeholderSecondaryProjectileChild", true);
            Prefabs.beholderSecondaryProjectileChild.AddComponent<DamageAPI.ModdedDamageTypeHolderComponent>().Add(Prefabs.beholderPassiveStack);
            ContentAddition.AddProjectile(Prefabs.beholderSecondaryProjectileChild);

            // Splits into 4 piercing children on impact.
            Prefabs.beholderSecondaryProjectile = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/MageLightningBombProjectile"), "SYBeholderSecondaryProjectile", true);
            Prefabs.beholderSecondaryProjectile.AddComponent<DamageAPI.ModdedDamageTypeHolderComponent>().Add(Prefabs.beholderPassiveStack);
            ProjectileImpactExplosion secondaryExplosion = Prefabs.beholderSecondaryProjectile.GetComponent<ProjectileImpactExplosion>();
            // An impact spawns four of these FMJ-based children, and each of them also carries the
            // passive-stack type.
            secondaryExplosion.childrenProjectilePrefab = Prefabs.beholderSecondaryProjectileChild;
            secondaryExplosion.childrenCount = 4;
            secondaryExplosion.fireChildren = true;
            ContentAddition.AddProjectile(Prefabs.beholderSecondaryProjectile);

            Prefabs.beholderUtilityAreaDot = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/SporeGrenadeProjectileDotZone"), "SYBeholderUtilityAreaDot", true);
            ProjectileDotZone riftDotZone = Prefabs.beholderUtilityAreaDot.GetComponent<ProjectileDotZone>();
            // A fixed 4-second lifetime, not tied to config as the mycelium zone's is.
            riftDotZone.lifetime = 4f;
            riftDotZone.damageCoefficient = 1f;
            ContentAddition.AddProjectile(Prefabs.beholderUtilityAreaDot);
        }

        private void CreateBodies()
        {
            // These names are what BodyCatalog.FindBodyPrefab and TransformBody look up.
            Prefabs.kingBody = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/BrotherBody"), "SynergiesKingBody", true);
            // The Beholder starts as a copy of the Commando body. Both clones are
            // network-registered so they can be spawned for every client.
            Prefabs.beholderBody = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody"), "SYBeholderBody", true);
        }

        /// <summary>
        /// The shrine is a barrel, told apart from others by its display token. Its Animator,
        /// Point Light and NetworkIdentity come with the bundle model.
        /// </summary>
        private void CreateInteractable()
        {
            // Cloned with network registration so that a shrine spawned on the server also exists
            // on clients.
            Prefabs.synergyInteractable = PrefabAPI.InstantiateClone(MainAssetBundle.LoadAsset<GameObject>("synergyshrine"), "SynergyInteractable", true);
            BarrelInteraction barrel = Prefabs.synergyInteractable.AddComponent<BarrelInteraction>();
            barrel.displayNameToken = "SYNERGY_INTERACTABLE_NAME";
            barrel.contextToken = "SYNERGY_INTERACTABLE_CONTEXT";
            // No gold or experience, so opening the shrine pays nothing through the barrel itself.
            barrel.goldReward = 0;
            barrel.expReward = 0;
            // Every shrine carries this behaviour, including the bazaar's, whose instance name
            // HookStage extends with "bazaar".
            Prefabs.synergyInteractable.AddComponent<SynergyInteractableBehaviour>();

            InteractableSpawnCard card = ScriptableObject.CreateInstance<InteractableSpawnCard>();
            card.prefab = Prefabs.synergyInteractable;
            card.sendOverNetwork = true;
            // The Golem hull on the ground graph limits the shrine to nodes wide enough for a
            // golem-sized object. occupyPosition reserves the chosen node, and orientToFloor tilts
            // the shrine to the ground.
            card.hullSize = HullClassification.Golem;
            card.nodeGraphType = RoR2.Navigation.MapNodeGroup.GraphType.Ground;
            card.occupyPosition = true;
            card.orientToFloor = true;
            // HookStage uses this card to place the bazaar shrine.
            Prefabs.synergyInteractableCard = card;
        }

        /// <summary>
        /// The shrines and safe-ward synergies only appear while this expansion is enabled.
        /// </summary>
        private void CreateExpansion()
        {
            // The expansion's tokens are added before the def that names them.
            LanguageAPI.Add("SYNERGY_EXPANSION_NAME", "Synergies");
            LanguageAPI.Add("SYNERGY_EXPANSION_DESCRIPTION", "Adds synergy shrines that turn pairs of held items into synergies.");

            Prefabs.synergyExpansion = ScriptableObject.CreateInstance<ExpansionDef>();
            Prefabs.synergyExpansion.name = "SynergiesExpansion";
            Prefabs.synergyExpansion.nameToken = "SYNERGY_EXPANSION_NAME";
            Prefabs.synergyExpansion.descriptionToken = "SYNERGY_EXPANSION_DESCRIPTION";
            // Once registered, the expansion can be enabled per run, and HookStage checks it with
            // IsExpansionEnabled.
            ContentAddition.AddExpansionDef(Prefabs.synergyExpansion);
        }
        #endregion
    }
}
