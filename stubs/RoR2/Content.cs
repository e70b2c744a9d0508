// Stand-in for Risk of Rain 2's own content: its item tiers, the vanilla items, buffs and
// equipment that the plugin names, and plain placeholder prefabs for the game content that the
// plugin loads by path (bodies, masters, spawn cards, effects, projectiles, the HUD), each with
// just the components and children that the code reads. Written for this project; not the game's
// content.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using EntityStates;
using KinematicCharacterController;
using RoR2.Projectile;
using RoR2.Skills;
using RoR2.UI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace RoR2
{
    public static class RoR2Content
    {
        public static class Items
        {
            public static ItemDef Clover;
            public static ItemDef LunarBadLuck;
            public static ItemDef BoostDamage;
            public static ItemDef BoostHp;
            public static ItemDef HealthDecay;
        }

        public static class Buffs
        {
            public static BuffDef Immune;
            public static BuffDef Warbanner;
            public static BuffDef DeathMark;
        }

        // The vanilla items: internal name, English name, tier.
        private static readonly (string name, string english, ItemTier tier)[] vanillaItems =
        {
            ("Hoof", "Paul's Goat Hoof", ItemTier.Tier1),
            ("Feather", "Hopoo Feather", ItemTier.Tier2),
            ("SecondarySkillMagazine", "Backup Magazine", ItemTier.Tier1),
            ("EquipmentMagazine", "Fuel Cell", ItemTier.Tier2),
            ("Mushroom", "Bustling Fungus", ItemTier.Tier1),
            ("RepeatHeal", "Corpsebloom", ItemTier.Lunar),
            ("Pearl", "Pearl", ItemTier.Boss),
            ("AlienHead", "Alien Head", ItemTier.Tier3),
            ("Tooth", "Monster Tooth", ItemTier.Tier1),
            ("Seed", "Leeching Seed", ItemTier.Tier2),
            ("HealWhileSafe", "Cautious Slug", ItemTier.Tier1),
            ("Medkit", "Medkit", ItemTier.Tier1),
            ("BarrierOnOverHeal", "Aegis", ItemTier.Tier3),
            ("Syringe", "Soldier's Syringe", ItemTier.Tier1),
            ("SprintBonus", "Energy Drink", ItemTier.Tier1),
            ("BleedOnHit", "Tri-Tip Dagger", ItemTier.Tier1),
            ("Crowbar", "Crowbar", ItemTier.Tier1),
            ("Talisman", "Soulbound Catalyst", ItemTier.Tier3),
            ("Infusion", "Infusion", ItemTier.Tier2),
            ("FireballsOnHit", "Molten Perforator", ItemTier.Boss),
            ("LightningStrikeOnHit", "Charged Perforator", ItemTier.Boss),
            ("SprintOutOfCombat", "Red Whip", ItemTier.Tier2),
            ("StunChanceOnHit", "Stun Grenade", ItemTier.Tier1),
            ("FireRing", "Kjaro's Band", ItemTier.Tier2),
            ("BarrierOnKill", "Topaz Brooch", ItemTier.Tier1),
            ("Thorns", "Razorwire", ItemTier.Tier2),
            ("IgniteOnKill", "Gasoline", ItemTier.Tier1),
            ("StickyBomb", "Sticky Bomb", ItemTier.Tier1),
            ("ShieldOnly", "Transcendence", ItemTier.Lunar),
            ("NearbyDamageBonus", "Focus Crystal", ItemTier.Tier1),
            ("Bear", "Tougher Times", ItemTier.Tier1),
            ("ExtraLife", "Dio's Best Friend", ItemTier.Tier3),
            ("PersonalShield", "Personal Shield Generator", ItemTier.Tier1),
            ("ShockNearby", "Unstable Tesla Coil", ItemTier.Tier3),
            ("DeathMark", "Death Mark", ItemTier.Tier2),
            ("GoldOnHit", "Brittle Crown", ItemTier.Lunar),
            ("EnergizedOnEquipmentUse", "War Horn", ItemTier.Tier2),
            ("Bandolier", "Bandolier", ItemTier.Tier2),
            ("Squid", "Squid Polyp", ItemTier.Tier2),
            ("AutoCastEquipment", "Gesture of the Drowned", ItemTier.Lunar),
            ("WardOnLevel", "Warbanner", ItemTier.Tier1),
            ("Behemoth", "Brilliant Behemoth", ItemTier.Tier3),
            ("LunarPrimaryReplacement", "Visions of Heresy", ItemTier.Lunar),
            ("LunarSecondaryReplacement", "Hooks of Heresy", ItemTier.Lunar),
            ("LunarUtilityReplacement", "Strides of Heresy", ItemTier.Lunar),
            ("LunarSpecialReplacement", "Essence of Heresy", ItemTier.Lunar),
            ("BleedOnHitVoid", "Needletick", ItemTier.VoidTier1),
            ("Clover", "57 Leaf Clover", ItemTier.Tier3),
            ("LunarBadLuck", "Purity", ItemTier.Lunar),
            ("BoostDamage", "BoostDamage", ItemTier.NoTier),
            ("BoostHp", "BoostHp", ItemTier.NoTier),
            ("HealthDecay", "HealthDecay", ItemTier.NoTier),
        };

        private static readonly (ItemTier tier, ColorCatalog.ColorIndex color)[] vanillaTiers =
        {
            (ItemTier.Tier1, ColorCatalog.ColorIndex.Tier1Item),
            (ItemTier.Tier2, ColorCatalog.ColorIndex.Tier2Item),
            (ItemTier.Tier3, ColorCatalog.ColorIndex.Tier3Item),
            (ItemTier.Lunar, ColorCatalog.ColorIndex.LunarItem),
            (ItemTier.Boss, ColorCatalog.ColorIndex.BossItem),
            (ItemTier.VoidTier1, ColorCatalog.ColorIndex.VoidItem),
            (ItemTier.VoidTier2, ColorCatalog.ColorIndex.VoidItem),
            (ItemTier.VoidTier3, ColorCatalog.ColorIndex.VoidItem),
            (ItemTier.VoidBoss, ColorCatalog.ColorIndex.VoidItem),
        };

        private static readonly string[] vanillaEquipment =
        {
            "CommandMissile", "EliteFireEquipment", "EliteLightningEquipment", "EliteIceEquipment", "ElitePoisonEquipment",
            "EliteHauntedEquipment", "EliteLunarEquipment", "EliteEarthEquipment", "EliteVoidEquipment"
        };

        private static readonly string[] effectPaths =
        {
            "prefabs/effects/muzzleflashes/muzzleflashlunarneedle", "Prefabs/Effects/HippoRezEffect", "prefabs/impacteffects/ImpactBeetle",
            "Prefabs/Effects/BoostJumpEffect", "prefabs/effects/activategoldbeacon", "Prefabs/Effects/BearProc", "Prefabs/Effects/LevelUpEffect",
            "Prefabs/Effects/OmniEffect/OmniExplosionVFX", "Prefabs/Effects/MuzzleFlashes/MuzzleflashFMJ", "Prefabs/Effects/ImpactEffects/NullifierExplosion",
            "RoR2/DLC1/VoidRaidCrab/VoidRaidCrabImpact1.prefab"
        };

        // The game's content, present before any plugin loads.
        [ModuleInitializer]
        internal static void Load()
        {
            foreach (var (tier, color) in vanillaTiers)
            {
                ItemTierDef tierDef = ScriptableObject.CreateInstance<ItemTierDef>();
                tierDef.name = tier + "Def";
                tierDef.tier = tier;
                tierDef.colorIndex = color;
                ContentManager.Add(ContentManager.itemTierDefs, tierDef);
            }
            foreach (var (name, english, tier) in vanillaItems)
            {
                ItemDef item = ScriptableObject.CreateInstance<ItemDef>();
                item.name = name;
                item.nameToken = "ITEM_" + name.ToUpperInvariant() + "_NAME";
                item.deprecatedTier = tier;
                item.hidden = tier == ItemTier.NoTier;
                Language.SetString(item.nameToken, english);
                ContentManager.Add(ContentManager.itemDefs, item);
            }
            Items.Clover = ContentManager.itemDefs.First(i => i.name == "Clover");
            Items.LunarBadLuck = ContentManager.itemDefs.First(i => i.name == "LunarBadLuck");
            Items.BoostDamage = ContentManager.itemDefs.First(i => i.name == "BoostDamage");
            Items.BoostHp = ContentManager.itemDefs.First(i => i.name == "BoostHp");
            Items.HealthDecay = ContentManager.itemDefs.First(i => i.name == "HealthDecay");

            Buffs.Immune = Buff("Immune", false);
            Buffs.Warbanner = Buff("Warbanner", false);
            Buffs.DeathMark = Buff("DeathMark", false);

            foreach (string name in vanillaEquipment)
            {
                EquipmentDef equipment = ScriptableObject.CreateInstance<EquipmentDef>();
                equipment.name = name;
                ContentManager.Add(ContentManager.equipmentDefs, equipment);
            }

            // Each effect is an empty prefab that carries only an EffectComponent, with none of
            // the game's visuals or sounds.
            foreach (string path in effectPaths)
            {
                string name = path.Substring(path.LastIndexOf('/') + 1).Replace(".prefab", "");
                Resources.Register(path, () => Prefab(name, typeof(EffectComponent)));
            }
            Resources.Register("prefabs/crosshair/standardcrosshair", () => Prefab("StandardCrosshair"));
            Resources.Register("prefabs/networkedobjects/robocratepod", () => Prefab("RoboCratePod", typeof(NetworkIdentity)));
            Resources.Register("Prefabs/HuntressArrowRainIndicator", () => Prefab("HuntressArrowRainIndicator"));
            Resources.Register("Prefabs/FireTrail", () => Prefab("FireTrail", typeof(DamageTrail)));
            Resources.Register("textures/achievementicons/texcommandofastfirststageclearicon", () => Icon("texCommandoFastFirstStageClearIcon"));
            Resources.Register("textures/achievementicons/texmageairbornemultikillicon", () => Icon("texMageAirborneMultikillIcon"));

            Resources.Register("Prefabs/Projectiles/LunarNeedleProjectile", () => Prefab("LunarNeedleProjectile", typeof(ProjectileController), typeof(ProjectileDamage), typeof(ProjectileSimple)));
            Resources.Register("Prefabs/Projectiles/FMJ", () => Prefab("FMJ", typeof(ProjectileController), typeof(ProjectileDamage), typeof(ProjectileSimple)));
            Resources.Register("Prefabs/Projectiles/MageLightningBombProjectile", () => Prefab("MageLightningBombProjectile", typeof(ProjectileController), typeof(ProjectileDamage), typeof(ProjectileSimple), typeof(ProjectileImpactExplosion)));
            Resources.Register("Prefabs/Projectiles/SporeGrenadeProjectileDotZone", () => Prefab("SporeGrenadeProjectileDotZone", typeof(ProjectileController), typeof(ProjectileDamage), typeof(ProjectileDotZone)));

            Resources.Register("Prefabs/CharacterBodies/CommandoBody", () => Body("CommandoBody", "COMMANDO_BODY_NAME", "Commando", 110f, 12f));
            Resources.Register("Prefabs/CharacterBodies/BrotherBody", () => Body("BrotherBody", "BROTHER_BODY_NAME", "Mithrix", 1000f, 16f));
            Resources.Register("Prefabs/CharacterBodies/MagmaWormBody", () => Body("MagmaWormBody", "MAGMAWORM_BODY_NAME", "Magma Worm", 2400f, 10f));
            Resources.Register("Prefabs/CharacterBodies/JellyfishBody", () => Body("JellyfishBody", "JELLYFISH_BODY_NAME", "Jellyfish", 60f, 5f));
            Resources.Register("Prefabs/CharacterMasters/CommandoMonsterMaster", () => Master("CommandoMonsterMaster", "Prefabs/CharacterBodies/CommandoBody"));
            Resources.Register("SpawnCards/CharacterSpawnCards/cscmagmaworm", () => Card("cscMagmaWorm", Master("MagmaWormMaster", "Prefabs/CharacterBodies/MagmaWormBody")));
            Resources.Register("SpawnCards/CharacterSpawnCards/cscjellyfish", () => Card("cscJellyfish", Master("JellyfishMaster", "Prefabs/CharacterBodies/JellyfishBody")));
            Resources.Register("Prefabs/HUDSimple", Hud);
            Resources.Register("Prefabs/UI/Tooltip", Tooltip);
        }

        private static BuffDef Buff(string name, bool canStack)
        {
            BuffDef buff = ScriptableObject.CreateInstance<BuffDef>();
            buff.name = name;
            buff.canStack = canStack;
            ContentManager.Add(ContentManager.buffDefs, buff);
            return buff;
        }

        private static GameObject Prefab(string name, params Type[] components)
        {
            return Engine.MakePrefab(new GameObject(name, components));
        }

        private static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var child = new GameObject(name, components);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// Icons are blank 1×1 sprites that carry only the game's asset name.
        /// </summary>
        private static Sprite Icon(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// Each slot gets a family with a single variant whose activation state is Idle on the
        /// Weapon machine, so no body here has the game's real skills.
        /// </summary>
        private static SkillFamily Family(string name)
        {
            SkillDef skill = ScriptableObject.CreateInstance<SkillDef>();
            skill.name = name;
            skill.skillNameToken = name.ToUpperInvariant() + "_NAME";
            skill.activationState = new SerializableEntityStateType(typeof(Idle));
            skill.activationStateMachineName = "Weapon";
            SkillFamily family = ScriptableObject.CreateInstance<SkillFamily>();
            family.variants = new[] { new SkillFamily.Variant { skillDef = skill } };
            return family;
        }

        // A character: its stats, health, team, skills, state machines, motor, and a model under
        // ModelBase with a child locator, a renderer and one hurt box at its centre.
        private static GameObject Body(string name, string nameToken, string english, float health, float damage)
        {
            Language.SetString(nameToken, english);
            GameObject body = Prefab(name, typeof(CharacterBody), typeof(HealthComponent), typeof(TeamComponent), typeof(SkillLocator), typeof(InputBankTest),
                typeof(CharacterMotor), typeof(CharacterDirection), typeof(ModelLocator), typeof(CameraTargetParams), typeof(Interactor), typeof(InteractionDriver),
                typeof(EquipmentSlot), typeof(CharacterDeathBehavior), typeof(SfxLocator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(KinematicCharacterMotor), typeof(NetworkIdentity));
            CharacterBody characterBody = body.GetComponent<CharacterBody>();
            characterBody.baseNameToken = nameToken;
            characterBody.baseMaxHealth = health;
            characterBody.baseDamage = damage;
            body.GetComponent<CameraTargetParams>().cameraParams = ScriptableObject.CreateInstance<CharacterCameraParams>();

            foreach (string machineName in new[] { "Body", "Weapon", "Slide" })
            {
                EntityStateMachine machine = body.AddComponent<EntityStateMachine>();
                machine.customName = machineName;
                machine.mainStateType = new SerializableEntityStateType(machineName == "Body" ? typeof(GenericCharacterMain) : typeof(Idle));
            }
            SkillLocator skillLocator = body.GetComponent<SkillLocator>();
            GenericSkill[] skills = new GenericSkill[4];
            string[] slots = { "Primary", "Secondary", "Utility", "Special" };
            for (int i = 0; i < 4; i++)
            {
                skills[i] = body.AddComponent<GenericSkill>();
                R2API.Utils.Reflection.SetFieldValue(skills[i], "_skillFamily", Family(name + slots[i]));
            }
            skillLocator.primary = skills[0];
            skillLocator.secondary = skills[1];
            skillLocator.utility = skills[2];
            skillLocator.special = skills[3];

            GameObject modelBase = Child(body, "ModelBase");
            Child(body, "CameraPivot").transform.localPosition = new Vector3(0f, 1.6f, 0f);
            GameObject aimOrigin = Child(body, "AimOrigin");
            aimOrigin.transform.localPosition = new Vector3(0f, 1f, 0f);
            characterBody.aimOriginTransform = aimOrigin.transform;

            GameObject model = Child(modelBase, "mdl" + name.Replace("Body", ""), typeof(Animator), typeof(ChildLocator), typeof(CharacterModel), typeof(HurtBoxGroup), typeof(SkinnedMeshRenderer));
            GameObject hurtBoxObject = Child(model, "HurtBox", typeof(CapsuleCollider), typeof(HurtBox));
            hurtBoxObject.transform.localPosition = new Vector3(0f, 1f, 0f);
            HurtBox hurtBox = hurtBoxObject.GetComponent<HurtBox>();
            hurtBox.healthComponent = body.GetComponent<HealthComponent>();
            hurtBox.isBullseye = true;
            hurtBox.hurtBoxGroup = model.GetComponent<HurtBoxGroup>();
            hurtBox.indexInGroup = 0;
            model.GetComponent<HurtBoxGroup>().hurtBoxes = new[] { hurtBox };
            model.GetComponent<HurtBoxGroup>().mainHurtBox = hurtBox;
            model.GetComponent<HurtBoxGroup>().bullseyeCount = 1;
            // The body gets one skinned renderer with no mesh and one hurt box, where the game's
            // models have their own meshes and usually several hurt boxes.
            var material = new Material(Shader.Find("Hopoo Games/Deferred/Standard"));
            material.name = "mat" + name.Replace("Body", "");
            SkinnedMeshRenderer renderer = model.GetComponent<SkinnedMeshRenderer>();
            renderer.sharedMaterial = material;
            model.GetComponent<CharacterModel>().body = characterBody;
            model.GetComponent<CharacterModel>().baseRendererInfos = new[] { new CharacterModel.RendererInfo { renderer = renderer, defaultMaterial = material } };

            ModelLocator modelLocator = body.GetComponent<ModelLocator>();
            modelLocator.modelTransform = model.transform;
            modelLocator.modelBaseTransform = modelBase.transform;
            body.GetComponent<CharacterDirection>().targetTransform = modelBase.transform;
            body.GetComponent<CharacterMotor>().characterDirection = body.GetComponent<CharacterDirection>();
            body.GetComponent<CharacterDeathBehavior>().deathStateMachine = body.GetComponent<EntityStateMachine>();
            body.GetComponent<CharacterDeathBehavior>().deathState = new SerializableEntityStateType(typeof(GenericCharacterDeath));
            return body;
        }

        private static GameObject Master(string name, string bodyPath)
        {
            GameObject master = Prefab(name, typeof(CharacterMaster), typeof(Inventory), typeof(Deployable), typeof(NetworkIdentity));
            master.GetComponent<CharacterMaster>().bodyPrefab = Resources.Load<GameObject>(bodyPath);
            master.GetComponent<CharacterMaster>().teamIndex = TeamIndex.Monster;
            return master;
        }

        private static CharacterSpawnCard Card(string name, GameObject master)
        {
            CharacterSpawnCard card = ScriptableObject.CreateInstance<CharacterSpawnCard>();
            card.name = name;
            card.prefab = master;
            return card;
        }

        // The game's HUD layout, with the item bar and the scoreboard panel (closed).
        private static GameObject Hud()
        {
            GameObject hud = Prefab("HUDSimple", typeof(HUD));
            GameObject mainContainer = Child(hud, "MainContainer");
            GameObject springCanvas = Child(Child(mainContainer, "MainUIArea"), "SpringCanvas");
            Child(springCanvas, "ScoreboardPanel").SetActive(false);
            GameObject root = Child(Child(springCanvas, "TopCenterCluster"), "ItemInventoryDisplayRoot");
            Child(root, "ItemInventoryDisplay", typeof(ItemInventoryDisplay), typeof(Image));
            hud.GetComponent<HUD>().mainContainer = mainContainer;
            return hud;
        }

        private static GameObject Tooltip()
        {
            GameObject tooltip = Prefab("Tooltip", typeof(TooltipController));
            GameObject panel = Child(Child(tooltip, "TooltipOffset"), "Panel");
            Child(Child(panel, "TitleRect", typeof(Image)), "TitleLabel", typeof(HGTextMeshProUGUI));
            Child(panel, "Outline", typeof(Image));
            return tooltip;
        }
    }
}
