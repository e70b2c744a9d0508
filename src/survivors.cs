/*
 * Turns two existing body prefabs into selectable survivors at load time. One is referred to here
 * as the king body and the other as the beholder body. Init runs four steps in order.
 * CreateSurvivorBody rebuilds the beholder's model hierarchy and component settings.
 * AddSkillStates registers its entity states and replaces its skills with four single-variant
 * families. AddSkillDefs gives the king body a utility and a special. AddSurvivorDef builds
 * display prefabs, survivor definitions and AI masters for both. Every step edits the shared
 * prefabs held by Prefabs in place, so later steps read values that earlier ones set, such as the
 * beholder's model base transform. Each skill is built the same way: create a SkillDef, register
 * it, attach a new GenericSkill, inject a fresh SkillFamily by reflection and fill its only
 * variant.
 */
using RoR2;
using RoR2.Skills;
using KinematicCharacterController;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.AddressableAssets;
using EntityStates.BrotherMonster;
using R2API;
using R2API.Utils;

namespace Synergies
{
    /// <summary>
    /// Holds the setup routines. The four static fields are the only state it keeps; everything
    /// else it builds lives on the prefabs it edits.
    /// </summary>
    class Survivors
    {

        /// <summary>
        /// Assigned by PrimarySetup. It stays null until Init has run AddSkillStates, so code
        /// reading it must run after Init.
        /// </summary>
        public static SkillDef BeholderPrimary;
        /// <summary>
        /// Assigned by SecondarySetup, under the same null-until-Init rule as the primary field and
        /// the two below.
        /// </summary>
        public static SkillDef BeholderSecondary;
        public static SkillDef BeholderUtility;
        public static SkillDef BeholderSpecial;


        /// <summary>
        /// The order matters because AddSurvivorDef clones the beholder's modelBaseTransform.
        /// CreateSurvivorBody creates that ModelBase and points the ModelLocator at it, so it has
        /// to run first. Nothing guards against a second call, and each call creates new
        /// GameObjects, components and definitions.
        /// </summary>
        internal static void Init()
        {
            CreateSurvivorBody();
            AddSkillStates();
            AddSkillDefs();
            AddSurvivorDef();
        }
        
        /// <summary>
        /// Builds two SkillDefs for the king body and puts each one into a new single-variant
        /// family on a newly added GenericSkill. The utility runs SlideIntroState and the special
        /// runs EnterSkyLeap, both on the state machine named Body.
        /// </summary>
        internal static void AddSkillDefs()
        {
            // The name tokens are registered before the SkillDefs that refer to them. Each token
            // doubles as that SkillDef's skillName.
            LanguageAPI.Add("SY_KING_UTILITY_NAME", "Quick Step");
            LanguageAPI.Add("SY_KING_SPECIAL_NAME", "Ground Smash");

            SkillDef QuickStep = ScriptableObject.CreateInstance<SkillDef>();
            QuickStep.activationState = new EntityStates.SerializableEntityStateType(typeof(SlideIntroState));
            QuickStep.activationStateMachineName = "Body";
            // There are two charges, and rechargeStock is also 2, so each 3-second recharge
            // restores both at once. Because beginSkillCooldownOnSkillEnd is false, the timer
            // starts on activation rather than when the state ends.
            QuickStep.baseMaxStock = 2;
            QuickStep.baseRechargeInterval = 3f;
            QuickStep.beginSkillCooldownOnSkillEnd = false;
            QuickStep.canceledFromSprinting = false;
            // fullRestockOnAssign makes the slot start with both charges when the skill is
            // assigned.
            QuickStep.fullRestockOnAssign = true;
            QuickStep.isCombatSkill = true;
            QuickStep.mustKeyPress = true;
            QuickStep.cancelSprintingOnActivation = true;
            QuickStep.rechargeStock = 2;
            QuickStep.requiredStock = 1;
            QuickStep.stockToConsume = 1;
            // The icon is loaded from the game's legacy resources by path rather than from the
            // mod's asset bundle.
            QuickStep.icon = LegacyResourcesAPI.Load<Sprite>("textures/achievementicons/texcommandofastfirststageclearicon");
            QuickStep.skillName = "SY_KING_UTILITY_NAME";
            QuickStep.skillNameToken = "SY_KING_UTILITY_NAME";
            R2API.ContentAddition.AddSkillDef(QuickStep);

            SkillDef GroundSmash = ScriptableObject.CreateInstance<SkillDef>();
            GroundSmash.activationState = new EntityStates.SerializableEntityStateType(typeof(EnterSkyLeap));
            GroundSmash.activationStateMachineName = "Body";
            GroundSmash.baseMaxStock = 1;
            // This skill has a single charge with a 12-second recharge.
            // beginSkillCooldownOnSkillEnd is true, so the recharge waits until the leap state has
            // ended.
            GroundSmash.baseRechargeInterval = 12f;
            GroundSmash.beginSkillCooldownOnSkillEnd = true;
            GroundSmash.canceledFromSprinting = false;
            GroundSmash.fullRestockOnAssign = false;
            GroundSmash.isCombatSkill = true;
            GroundSmash.mustKeyPress = true;
            GroundSmash.cancelSprintingOnActivation = true;
            GroundSmash.rechargeStock = 1;
            GroundSmash.requiredStock = 1;
            GroundSmash.stockToConsume = 1;
            GroundSmash.icon = LegacyResourcesAPI.Load<Sprite>("textures/achievementicons/texmageairbornemultikillicon");
            GroundSmash.skillName = "SY_KING_SPECIAL_NAME";
            GroundSmash.skillNameToken = "SY_KING_SPECIAL_NAME";
            R2API.ContentAddition.AddSkillDef(GroundSmash);

            // The locator's utility and special slots are pointed at newly added GenericSkill
            // components. Any components those slots referenced before stay on the prefab but are
            // no longer reached through the locator.
            SkillLocator kingSkillLocator = Prefabs.kingBody.GetComponent<SkillLocator>();
            kingSkillLocator.utility = Prefabs.kingBody.AddComponent<GenericSkill>();
            SkillFamily KingUtility = ScriptableObject.CreateInstance<SkillFamily>();
            // The array holds exactly one variant, so the loadout offers no alternative for this
            // slot.
            KingUtility.variants = new SkillFamily.Variant[1];
            // The family is written into the private field named _skillFamily by reflection and
            // then read back through the skillFamily property. As a result, the variant assignment
            // below lands in the family created here.
            Reflection.SetFieldValue<SkillFamily>(kingSkillLocator.utility, "_skillFamily", KingUtility);
            SkillFamily utilitySkillFamily = kingSkillLocator.utility.skillFamily;

            // This fills the only slot with the SkillDef and a viewables node keyed by the skill's
            // name token.
            utilitySkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = QuickStep,
                viewableNode = new ViewablesCatalog.Node(QuickStep.skillNameToken, false, null)
            };
            // The family is registered only after its single variant has been filled.
            R2API.ContentAddition.AddSkillFamily(utilitySkillFamily);

            // The special slot repeats the same pattern with Ground Smash.
            kingSkillLocator.special = Prefabs.kingBody.AddComponent<GenericSkill>();
            SkillFamily KingSpecial = ScriptableObject.CreateInstance<SkillFamily>();
            KingSpecial.variants = new SkillFamily.Variant[1];
            Reflection.SetFieldValue<SkillFamily>(kingSkillLocator.special, "_skillFamily", KingSpecial);
            SkillFamily specialSkillFamily = kingSkillLocator.special.skillFamily;

            specialSkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = GroundSmash,
                viewableNode = new ViewablesCatalog.Node(GroundSmash.skillNameToken, false, null)
            };
            R2API.ContentAddition.AddSkillFamily(specialSkillFamily);
        }


        /// <summary>
        /// Registers both bodies as survivors. Each gets a scaled clone of its model base as the
        /// character-select display and a SurvivorDef whose hidden flag follows a config entry.
        /// Each also gets an AI master cloned from Commando's monster master with its body swapped
        /// in.
        /// </summary>
        internal static void AddSurvivorDef()
        {

            LanguageAPI.Add("SY_KING_NAME", "Mithrix");

            // The display is cloned from the model base rather than the whole body, so the body
            // root's components are not part of it. Because the clone is a separate prefab,
            // scaling it to 0.35 leaves the real body's model at its own size.
            GameObject KingDisplayPrefab = PrefabAPI.InstantiateClone(Prefabs.kingBody.GetComponent<ModelLocator>().modelBaseTransform.gameObject, "SYKingDisplay");
            KingDisplayPrefab.AddComponent<NetworkIdentity>();
            KingDisplayPrefab.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);

            SurvivorDef KingSurvivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
            // cachedName takes the token string itself as the definition's name.
            KingSurvivorDef.cachedName = "SY_KING_NAME";
            KingSurvivorDef.unlockableDef = null;
            KingSurvivorDef.descriptionToken = "";
            KingSurvivorDef.primaryColor = Color.blue;
            KingSurvivorDef.bodyPrefab = Prefabs.kingBody;
            KingSurvivorDef.displayPrefab = KingDisplayPrefab;
            // Survivors with lower sort positions are listed earlier, so with 0.2 against the
            // beholder's 14 the king comes first of the two.
            KingSurvivorDef.desiredSortPosition = 0.2f;
            // hidden is the negation of the config value. True in the config shows the survivor,
            // while false still registers it but keeps it hidden.
            if (Synergies.crownEnablePlayableMithrix.Value)
            {
                KingSurvivorDef.hidden = false;
            }
            else
            {
                KingSurvivorDef.hidden = true;
            }

            // The body is registered whether or not the survivor is hidden.
            R2API.ContentAddition.AddBody(Prefabs.kingBody);
            R2API.ContentAddition.AddSurvivorDef(KingSurvivorDef);

            // The master is a renamed clone, so Commando's own master prefab is left unchanged.
            // Only bodyPrefab is altered afterwards, and the clone keeps whatever other components
            // the Commando master carries.
            GameObject kingMasterPrefab = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterMasters/CommandoMonsterMaster"), "SYKingMaster");
            ContentAddition.AddMaster(kingMasterPrefab);
            kingMasterPrefab.GetComponent<CharacterMaster>().bodyPrefab = Prefabs.kingBody;


            // The source here is the ModelBase that CreateSurvivorBody created and stored in the
            // ModelLocator; without that step this lookup would not reach the rebuilt model. The
            // display is scaled to 0.75.
            GameObject BeholderDisplayPrefab = PrefabAPI.InstantiateClone(Prefabs.beholderBody.GetComponent<ModelLocator>().modelBaseTransform.gameObject, "SYBeholderDisplay");
            BeholderDisplayPrefab.AddComponent<NetworkIdentity>();
            BeholderDisplayPrefab.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

            LanguageAPI.Add("SY_BEHOLDER_NAME", "Beholder");
            LanguageAPI.Add("SY_BEHOLDER_DESCRIPTION", "");

            SurvivorDef BeholderSurvivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
            BeholderSurvivorDef.cachedName = "SY_BEHOLDER_NAME";
            BeholderSurvivorDef.descriptionToken = "SY_BEHOLDER_DESCRIPTION";
            // This color (about 0.584, 0.263, 0.871) matches the bodyColor set in
            // CreateSurvivorBody, so change both together.
            BeholderSurvivorDef.primaryColor = new Color(0.58431f, 0.26275f, 0.87059f);
            BeholderSurvivorDef.bodyPrefab = Prefabs.beholderBody;
            BeholderSurvivorDef.displayPrefab = BeholderDisplayPrefab;
            BeholderSurvivorDef.outroFlavorToken = "";
            BeholderSurvivorDef.desiredSortPosition = 14f;
            // As with the king, the config value only decides visibility, and registration below
            // happens either way.
            if (Synergies.eyeballEnablePlayableBeholder.Value)
            {
                BeholderSurvivorDef.hidden = false;
            }
            else
            {
                BeholderSurvivorDef.hidden = true;
            }

            R2API.ContentAddition.AddSurvivorDef(BeholderSurvivorDef);
            R2API.ContentAddition.AddBody(Prefabs.beholderBody);

            // The beholder's master follows the same clone-and-swap pattern as the king's master.
            GameObject beholderMasterPrefab = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterMasters/CommandoMonsterMaster"), "SYBeholderMaster");
            ContentAddition.AddMaster(beholderMasterPrefab);
            beholderMasterPrefab.GetComponent<CharacterMaster>().bodyPrefab = Prefabs.beholderBody;
        }


        /// <summary>
        /// Rebuilds the beholder prefab into a playable body. A model from Utils.CreateModel is
        /// placed under a new ModelBase with CameraPivot and AimOrigin children. The body
        /// components already on the prefab are then configured, and CharacterModel, skin, hurtbox,
        /// ragdoll and aim components are added to the model. Each component fetched with
        /// GetComponent must already exist on the prefab; a missing one throws on first use.
        /// </summary>
        internal static void  CreateSurvivorBody()
        {
            GameObject model = Utils.CreateModel(Prefabs.beholderBody);

            GameObject modelBase = new GameObject("ModelBase");
            modelBase.transform.parent = Prefabs.beholderBody.transform;
            // ModelBase sits 0.94 below the body origin. The pivot at 1.6 and the aim origin at
            // 2.6 are relative to it, which puts them 0.66 and 1.66 above the body origin.
            modelBase.transform.localPosition = new Vector3(0f, -0.94f, 0f);
            modelBase.transform.localRotation = Quaternion.identity;
            modelBase.transform.localScale = new Vector3(1f, 1f, 1f);

            GameObject cameraPivot = new GameObject("CameraPivot");
            cameraPivot.transform.parent = modelBase.transform;
            cameraPivot.transform.localPosition = new Vector3(0f, 1.6f, 0f);
            cameraPivot.transform.localRotation = Quaternion.identity;
            cameraPivot.transform.localScale = Vector3.one;

            GameObject aimOrigin = new GameObject("AimOrigin");
            aimOrigin.transform.parent = modelBase.transform;
            aimOrigin.transform.localPosition = new Vector3(0f, 2.6f, 0f);
            aimOrigin.transform.localRotation = Quaternion.identity;
            aimOrigin.transform.localScale = Vector3.one;

            Transform modelTransform = model.transform;

            // The model is reparented under ModelBase and reset to zero offset, unit scale and no
            // rotation, so its placement comes only from ModelBase.
            modelTransform.parent = modelBase.transform;
            modelTransform.localPosition = Vector3.zero;
            modelTransform.localScale = new Vector3(1f, 1f, 1f);
            modelTransform.localRotation = Quaternion.identity;

            CharacterDirection characterDirection = Prefabs.beholderBody.GetComponent<CharacterDirection>();

            characterDirection.moveVector = Vector3.zero;
            // The direction component turns ModelBase rather than the body root. At 720 degrees
            // per second, a half turn takes a quarter second.
            characterDirection.targetTransform = modelBase.transform;
            characterDirection.overrideAnimatorForwardTransform = null;
            characterDirection.rootMotionAccumulator = null;
            // The animator is the first Animator found under the model; the aim animator added at
            // the end relies on the same model.
            characterDirection.modelAnimator = model.GetComponentInChildren<Animator>();
            characterDirection.driveFromRootRotation = false;
            characterDirection.turnSpeed = 720f;

            CharacterBody characterBody = Prefabs.beholderBody.GetComponent<CharacterBody>();

            // A component's name is its GameObject's name, so this renames the prefab object
            // itself.
            characterBody.name = "SYBeholderBody";
            characterBody.baseNameToken = "SY_BEHOLDER_NAME";
            characterBody.subtitleNameToken = "The Tyrant";
            // Assigning the flags replaces any the prefab already had, leaving ImmuneToExecutes as
            // the only one.
            characterBody.bodyFlags = CharacterBody.BodyFlags.ImmuneToExecutes;
            characterBody.rootMotionInMainState = false;
            characterBody.mainRootSpeed = 0f;
            // Per-level values are added once for each level after the first. For example, max
            // health at level 3 is 95 + 2 × 33 = 161, and damage at level 5 is 12 + 4 × 2.4 =
            // 21.6.
            characterBody.baseMaxHealth = 95f;
            characterBody.levelMaxHealth = 33f;
            characterBody.baseRegen = 1f;
            characterBody.levelRegen = 0.2f;
            characterBody.baseMaxShield = 0f;
            characterBody.levelMaxShield = 0f;
            // With no per-level move speed, sprinting stays at 7 × 1.45 = 10.15 before items.
            characterBody.baseMoveSpeed = 7f;
            characterBody.levelMoveSpeed = 0f;
            characterBody.baseAcceleration = 80f;
            characterBody.baseJumpPower = 15f;
            characterBody.levelJumpPower = 0f;
            characterBody.baseDamage = 12f;
            characterBody.levelDamage = 2.4f;
            characterBody.baseAttackSpeed = 1f;
            characterBody.levelAttackSpeed = 0f;
            characterBody.baseCrit = 1f;
            characterBody.levelCrit = 0f;
            characterBody.baseArmor = 0f;
            characterBody.levelArmor = 0f;
            characterBody.baseJumpCount = 1;
            characterBody.sprintingSpeedMultiplier = 1.45f;
            characterBody.wasLucky = false;
            characterBody._defaultCrosshairPrefab = Prefabs.Crosshair;
            characterBody.hideCrosshair = false;
            characterBody.aimOriginTransform = aimOrigin.transform;
            characterBody.hullClassification = HullClassification.Human;
            // The portrait is the texture behind the bundle sprite named portrait.
            characterBody.portraitIcon = Synergies.MainAssetBundle.LoadAsset<Sprite>("portrait").texture;
            characterBody.isChampion = false;
            characterBody.currentVehicle = null;
            characterBody.skinIndex = 0U;
            // The spawn pod is loaded from legacy resources by path.
            characterBody.preferredPodPrefab = LegacyResourcesAPI.Load<GameObject>("prefabs/networkedobjects/robocratepod");
            characterBody.bodyColor = new Color(0.58431f, 0.26275f, 0.87059f);

            CharacterMotor characterMotor = Prefabs.beholderBody.GetComponent<CharacterMotor>();

            characterMotor.walkSpeedPenaltyCoefficient = 1f;
            characterMotor.characterDirection = characterDirection;
            characterMotor.muteWalkMotion = false;
            // This mass belongs to the CharacterMotor; the Rigidbody's mass is set separately
            // further down.
            characterMotor.mass = 160f;
            characterMotor.airControl = 0.25f;
            characterMotor.disableAirControlUntilCollision = false;
            characterMotor.generateParametersOnAwake = true;

            InputBankTest inputBank = Prefabs.beholderBody.GetComponent<InputBankTest>();
            inputBank.moveVector = Vector3.zero;

            CameraTargetParams cameraTargetParams = Prefabs.beholderBody.GetComponent<CameraTargetParams>();

            // Camera parameters are taken from CommandoBody's CameraTargetParams rather than built
            // here.
            cameraTargetParams.cameraParams = LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponent<CameraTargetParams>().cameraParams;
            cameraTargetParams.cameraPivotTransform = null;
            cameraTargetParams.recoil = Vector2.zero;
            cameraTargetParams.dontRaycastToPivot = false;

            ModelLocator modelLocator = Prefabs.beholderBody.GetComponent<ModelLocator>();

            // The skin lookup later in this method and the display clone in AddSurvivorDef both
            // read these two fields, so they must point at the new model and ModelBase.
            modelLocator.modelTransform = modelTransform;
            modelLocator.modelBaseTransform = modelBase.transform;
            modelLocator.dontReleaseModelOnDeath = false;
            modelLocator.autoUpdateModelTransform = true;
            modelLocator.dontDetatchFromParent = false;
            modelLocator.noCorpse = false;
            modelLocator.normalizeToFloor = false;
            modelLocator.preserveModel = false;

            // CharacterModel goes on the model root rather than the body root, which is why the
            // skin step finds it through modelTransform.
            CharacterModel characterModel = model.AddComponent<CharacterModel>();

            characterModel.body = characterBody;
            // One RendererInfo is built from the first SkinnedMeshRenderer in the model. Reading
            // .material gives that renderer its own material instance.
            characterModel.baseRendererInfos = new CharacterModel.RendererInfo[]
            {
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = model.GetComponentInChildren<SkinnedMeshRenderer>().material,
                        renderer = model.GetComponentInChildren<SkinnedMeshRenderer>(),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false
                    }
            };
            characterModel.invisibilityCount = 0;
            characterModel.temporaryOverlays = new List<TemporaryOverlay>();
            // mainSkinnedMeshRenderer is set by reflection to the renderer of that single
            // RendererInfo, and the skin step reads it back the same way.
            Reflection.SetFieldValue<SkinnedMeshRenderer>(characterModel, "mainSkinnedMeshRenderer", characterModel.baseRendererInfos[0].renderer.gameObject.GetComponent<SkinnedMeshRenderer>());




            // The ModelLocator search starts at the body itself, and modelTransform was set above.
            // ModelInstance is therefore the model created at the start, and its CharacterModel is
            // the one just configured.
            GameObject ModelInstance = Prefabs.beholderBody.GetComponentInChildren<ModelLocator>().modelTransform.gameObject;
            CharacterModel ModelInstanceCharacterModel = ModelInstance.GetComponent<CharacterModel>();
            // The ModelSkinController receives the single skin built below.
            ModelSkinController ModelInstanceModelSkinController = ModelInstance.AddComponent<ModelSkinController>();
            ChildLocator ModelInstanceChildLocator = ModelInstance.GetComponent<ChildLocator>();
            SkinnedMeshRenderer ModelInstanceMainSkinnedMeshRenderer = Reflection.GetFieldValue<SkinnedMeshRenderer>(ModelInstanceCharacterModel, "mainSkinnedMeshRenderer");
            CharacterModel.RendererInfo[] ModelInstanceBaseRendererInfos = characterModel.baseRendererInfos;

            LanguageAPI.Add("BEHOLDERBODY_DEFAULT_SKIN_NAME", "Default");


            // The skin has no base skins and no activations or ghost swaps. Its only mesh entry
            // maps the main renderer to its current shared mesh, so applying it keeps the mesh as
            // it is.
            LoadoutAPI.SkinDefInfo defaultSkinInfoBeholderBody = new LoadoutAPI.SkinDefInfo
            {
                BaseSkins = Array.Empty<SkinDef>(),
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                GameObjectActivations = new SkinDef.GameObjectActivation[0],
                Icon = Synergies.MainAssetBundle.LoadAsset<Sprite>("portraitSkin"),
                MeshReplacements = new SkinDef.MeshReplacement[]
                        {
                            new SkinDef.MeshReplacement
                            {
                                renderer = ModelInstanceMainSkinnedMeshRenderer,
                                mesh = ModelInstanceMainSkinnedMeshRenderer.sharedMesh
                            }
                        },
                Name = "BEHOLDERBODY_DEFAULT_SKIN_NAME",
                NameToken = "BEHOLDERBODY_DEFAULT_SKIN_NAME",
                RendererInfos = ModelInstanceCharacterModel.baseRendererInfos,
                RootObject = ModelInstance,
                UnlockableDef = null
            };


            // The renderer infos are copied into a new array, and that copy is the one edited and
            // handed to the skin, not the array held by the CharacterModel.
            CharacterModel.RendererInfo[] defaultRenderers = defaultSkinInfoBeholderBody.RendererInfos;
            CharacterModel.RendererInfo[] rendererInfos = new CharacterModel.RendererInfo[defaultRenderers.Length];
            defaultRenderers.CopyTo(rendererInfos, 0);

            // A Unity object tests false when it is missing or destroyed, so the material is
            // swapped only when the first renderer had one.
            Material material = rendererInfos[0].defaultMaterial;
            if (material)
            {
                // The new material is an instance of Commando's first renderer material, so the
                // shader comes from Commando while Commando's own asset stays unedited. Only the
                // textures come from the bundle material named body.
                material = UnityEngine.Object.Instantiate<Material>(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
                material.SetColor("_Color", Color.white);
                material.SetTexture("_MainTex", Synergies.MainAssetBundle.LoadAsset<Material>("body").GetTexture("_MainTex"));
                // Emission is set to black at zero power, yet the bundle's emission map is still
                // assigned to _EmTex.
                material.SetColor("_EmColor", Color.black);
                material.SetFloat("_EmPower", 0f);
                material.SetTexture("_EmTex", Synergies.MainAssetBundle.LoadAsset<Material>("body").GetTexture("_EmissionMap"));
                material.SetFloat("_NormalStrength", 1f);
                rendererInfos[0].defaultMaterial = material;
            }
            defaultSkinInfoBeholderBody.RendererInfos = rendererInfos;

            // The skin is created only after RendererInfos points at the edited copy, so the
            // replacement material travels with the skin.
            SkinDef defaultSkinBeholderBody = LoadoutAPI.CreateNewSkinDef(defaultSkinInfoBeholderBody);
            ModelInstanceModelSkinController.skins = new SkinDef[]
            {
                    defaultSkinBeholderBody
            };

            TeamComponent BeholderTeamComponent = Prefabs.beholderBody.GetComponent<TeamComponent>();

            BeholderTeamComponent.hideAllyCardDisplay = false;
            // The prefab carries no team; assigning one is left to whatever spawns the body.
            BeholderTeamComponent.teamIndex = TeamIndex.None;

            HealthComponent BeholderHealthComponent = Prefabs.beholderBody.GetComponent<HealthComponent>();
            BeholderHealthComponent.health = 80f;
            BeholderHealthComponent.shield = 0f;
            BeholderHealthComponent.barrier = 0f;
            BeholderHealthComponent.magnetiCharge = 0f;
            BeholderHealthComponent.body = null;
            BeholderHealthComponent.dontShowHealthbar = false;
            BeholderHealthComponent.globalDeathEventChanceCoefficient = 1f;

            Interactor beholderInteractorComponent = Prefabs.beholderBody.GetComponent<Interactor>();
            // Interactables must be within 3 units to be used.
            beholderInteractorComponent.maxInteractionDistance = 3f;

            InteractionDriver beholderInteractionDriverComponent = Prefabs.beholderBody.GetComponent<InteractionDriver>();
            beholderInteractionDriverComponent.highlightInteractor = true;

            CharacterDeathBehavior beholderCharacterDeathBehaviorComponent = Prefabs.beholderBody.GetComponent<CharacterDeathBehavior>();
            // GetComponent returns a single EntityStateMachine. The last statement of this method
            // asks the same body for one, so the death behaviour and the main state type both
            // apply to that machine.
            beholderCharacterDeathBehaviorComponent.deathStateMachine = Prefabs.beholderBody.GetComponent<EntityStateMachine>();
            beholderCharacterDeathBehaviorComponent.deathState = new EntityStates.SerializableEntityStateType(typeof(EntityStates.GenericCharacterDeath));

            SfxLocator beholderSfxComponent = Prefabs.beholderBody.GetComponent<SfxLocator>();
            beholderSfxComponent.deathSound = "Play_ui_player_death";
            beholderSfxComponent.barkSound = "";
            beholderSfxComponent.openSound = "";
            beholderSfxComponent.landingSound = "Play_char_land";
            beholderSfxComponent.fallDamageSound = "Play_char_land_fall_damage";
            beholderSfxComponent.aliveLoopStart = "";
            beholderSfxComponent.aliveLoopStop = "";

            Rigidbody beholderRigidbodyComponent = Prefabs.beholderBody.GetComponent<Rigidbody>();
            // The Rigidbody is kinematic and ignores gravity, so the physics engine does not move
            // it; the kinematic motor below is given this Rigidbody to drive.
            beholderRigidbodyComponent.mass = 80f;
            beholderRigidbodyComponent.drag = 0f;
            beholderRigidbodyComponent.angularDrag = 0f;
            beholderRigidbodyComponent.useGravity = false;
            beholderRigidbodyComponent.isKinematic = true;
            beholderRigidbodyComponent.interpolation = RigidbodyInterpolation.None;
            beholderRigidbodyComponent.collisionDetectionMode = CollisionDetectionMode.Discrete;
            beholderRigidbodyComponent.constraints = RigidbodyConstraints.None;

            // The first CapsuleCollider found on the body or its children is used, with direction
            // 1 aligning the capsule to the Y axis.
            CapsuleCollider capsuleCollider = Prefabs.beholderBody.GetComponentInChildren<CapsuleCollider>();
            capsuleCollider.isTrigger = false;
            capsuleCollider.material = null;
            capsuleCollider.direction = 1;

            KinematicCharacterMotor beholderKinematicCharacterMotorComponent = Prefabs.beholderBody.GetComponent<KinematicCharacterMotor>();
            // The kinematic motor is wired to the same CharacterMotor, capsule and Rigidbody
            // configured above.
            beholderKinematicCharacterMotorComponent.CharacterController = characterMotor;
            beholderKinematicCharacterMotorComponent.Capsule = capsuleCollider;
            beholderKinematicCharacterMotorComponent.Rigidbody = beholderRigidbodyComponent;
            beholderKinematicCharacterMotorComponent.DetectDiscreteCollisions = false;
            beholderKinematicCharacterMotorComponent.GroundDetectionExtraDistance = 0f;
            beholderKinematicCharacterMotorComponent.MaxStepHeight = 0.2f;
            beholderKinematicCharacterMotorComponent.MinRequiredStepDepth = 0.1f;
            // Slopes up to 55 degrees count as stable ground, and the same limit is set for
            // denivelation.
            beholderKinematicCharacterMotorComponent.MaxStableSlopeAngle = 55f;
            beholderKinematicCharacterMotorComponent.MaxStableDistanceFromLedge = 0.5f;
            beholderKinematicCharacterMotorComponent.PreventSnappingOnLedges = false;
            beholderKinematicCharacterMotorComponent.MaxStableDenivelationAngle = 55f;
            beholderKinematicCharacterMotorComponent.RigidbodyInteractionType = RigidbodyInteractionType.None;
            beholderKinematicCharacterMotorComponent.PreserveAttachedRigidbodyMomentum = true;
            beholderKinematicCharacterMotorComponent.HasPlanarConstraint = false;
            beholderKinematicCharacterMotorComponent.PlanarConstraintAxis = Vector3.up;
            beholderKinematicCharacterMotorComponent.StepHandling = StepHandlingMethod.None;
            beholderKinematicCharacterMotorComponent.LedgeHandling = true;
            beholderKinematicCharacterMotorComponent.InteractiveRigidbodyHandling = true;
            beholderKinematicCharacterMotorComponent.SafeMovement = false;

            // A single hurtbox is added on the collider object found inside the model. The array,
            // mainHurtBox, indexInGroup 0 and bullseyeCount 1 all describe that one entry and have
            // to change together if more are added.
            HurtBoxGroup hurtBoxGroup = model.AddComponent<HurtBoxGroup>();
            HurtBox hurtBox = model.GetComponentInChildren<CapsuleCollider>().gameObject.AddComponent<HurtBox>();
            // The hurtbox is placed on the entityPrecise layer.
            hurtBox.gameObject.layer = LayerIndex.entityPrecise.intVal;
            hurtBox.healthComponent = BeholderHealthComponent;
            hurtBox.isBullseye = true;
            hurtBox.damageModifier = HurtBox.DamageModifier.Normal;
            hurtBox.hurtBoxGroup = hurtBoxGroup;
            hurtBox.indexInGroup = 0;
            hurtBoxGroup.hurtBoxes = new HurtBox[]
            {
                    hurtBox
            };
            hurtBoxGroup.mainHurtBox = hurtBox;
            hurtBoxGroup.bullseyeCount = 1;

            RagdollController ragdollController = model.AddComponent<RagdollController>();
            ragdollController.bones = null;
            ragdollController.componentsToDisableOnRagdoll = null;



            // Aim covers pitch from -50 to 55 degrees (a 105-degree span) and yaw from -44 to 44
            // (an 88-degree span), using the input bank and direction component set up above.
            AimAnimator beholderAimAnimator = model.AddComponent<AimAnimator>();
            beholderAimAnimator.inputBank = inputBank;
            beholderAimAnimator.directionComponent = characterDirection;
            beholderAimAnimator.pitchRangeMax = 55f;
            beholderAimAnimator.pitchRangeMin = -50f;
            beholderAimAnimator.yawRangeMin = -44f;
            beholderAimAnimator.yawRangeMax = 44f;
            beholderAimAnimator.pitchGiveupRange = 30f;
            beholderAimAnimator.yawGiveupRange = 10f;
            beholderAimAnimator.giveupDuration = 8f;
            // BeholderMain becomes the main state of the machine returned by GetComponent, the
            // same one used as the death state machine.
            characterBody.GetComponent<EntityStateMachine>().mainStateType = new EntityStates.SerializableEntityStateType(typeof(BeholderMain));
        }


        /// <summary>
        /// Registers the five Beholder entity states, removes every GenericSkill on the beholder
        /// prefab and its children, then builds the passive and the four skills. The removal must
        /// precede the setups, because they add new GenericSkills that would otherwise be destroyed
        /// with the old ones.
        /// </summary>
        internal static void AddSkillStates()
        {
            // Each call overwrites the out flag, and it is not read afterwards.
            bool wasAdded;

            ContentAddition.AddEntityState<BeholderMain>(out wasAdded);
            ContentAddition.AddEntityState<BeholderPrimary>(out wasAdded);
            ContentAddition.AddEntityState<BeholderSecondary>(out wasAdded);
            ContentAddition.AddEntityState<BeholderUtility>(out wasAdded);
            ContentAddition.AddEntityState<BeholderSpecial>(out wasAdded);



            // DestroyImmediate removes the components right away rather than at the end of the
            // frame. The setups below therefore add their GenericSkills to a prefab that no longer
            // has the old ones.
            GenericSkill[] beholderSkillToNuke = Prefabs.beholderBody.GetComponentsInChildren<GenericSkill>();
            for (int i = 0; i < beholderSkillToNuke.Length; i++)
            {
                GameObject.DestroyImmediate(beholderSkillToNuke[i]);
            }

            // Each setup fetches the SkillLocator on its own and fills one slot, so the order only
            // decides which components are added first.
            PassiveSetup();
            PrimarySetup();
            SecondarySetup();
            UtilitySetup();
            SpecialSetup();
        }

        /// <summary>
        /// Fills the locator's passive entry with name, description and icon; no SkillDef or state
        /// is created for it.
        /// </summary>
        internal static void PassiveSetup()
        {
            SkillLocator beholderSkillLocator = Prefabs.beholderBody.GetComponent<SkillLocator>();

            LanguageAPI.Add("BEHOLDER_PASSIVE_NAME", "Organic Deconstruction");
            LanguageAPI.Add("BEHOLDER_PASSIVE_DESCRIPTION", "Hitting enemies with basic skills adds a stack of Organic Deconstruction. Reaching 3 stacks deals 8% of their max health as damage.");

            // The passive entry is marked enabled.
            beholderSkillLocator.passiveSkill.enabled = true;
            beholderSkillLocator.passiveSkill.skillNameToken = "BEHOLDER_PASSIVE_NAME";
            beholderSkillLocator.passiveSkill.skillDescriptionToken = "BEHOLDER_PASSIVE_DESCRIPTION";
            beholderSkillLocator.passiveSkill.icon = Synergies.MainAssetBundle.LoadAsset<Sprite>("passiveicon");
        }

        /// <summary>
        /// Builds the primary SkillDef, stores it in the static field, registers it and installs it
        /// as the only variant of a new primary family.
        /// </summary>
        internal static void PrimarySetup()
        {
            SkillLocator beholderSkillLocator = Prefabs.beholderBody.GetComponent<SkillLocator>();

            LanguageAPI.Add("BEHOLDER_M1_NAME", "Void Fission");
            LanguageAPI.Add("BEHOLDER_M1_DESCRIPTION", "Shoot 20 seeker projectiles that deal 50% damage each.");

            SkillDef BeholderPrimarySkillDef = ScriptableObject.CreateInstance<SkillDef>();
            BeholderPrimarySkillDef.activationState = new EntityStates.SerializableEntityStateType(typeof(BeholderPrimary));
            BeholderPrimarySkillDef.activationStateMachineName = "Weapon";
            // All stock values are zero and requiredStock is 0, so activation never waits on
            // charges. With mustKeyPress false, holding the key keeps requesting the state.
            BeholderPrimarySkillDef.baseMaxStock = 0;
            BeholderPrimarySkillDef.baseRechargeInterval = 0f;
            BeholderPrimarySkillDef.beginSkillCooldownOnSkillEnd = true;
            BeholderPrimarySkillDef.canceledFromSprinting = false;
            BeholderPrimarySkillDef.fullRestockOnAssign = true;
            // InterruptPriority.Any is the lowest level, so other skills can cut this state short.
            BeholderPrimarySkillDef.interruptPriority = EntityStates.InterruptPriority.Any;
            BeholderPrimarySkillDef.isCombatSkill = true;
            BeholderPrimarySkillDef.mustKeyPress = false;
            BeholderPrimarySkillDef.cancelSprintingOnActivation = true;
            BeholderPrimarySkillDef.rechargeStock = 0;
            BeholderPrimarySkillDef.requiredStock = 0;
            BeholderPrimarySkillDef.stockToConsume = 0;
            BeholderPrimarySkillDef.icon = Synergies.MainAssetBundle.LoadAsset<Sprite>("skillicon1");
            BeholderPrimarySkillDef.skillDescriptionToken = "BEHOLDER_M1_DESCRIPTION";
            BeholderPrimarySkillDef.skillName = "BEHOLDER_M1_NAME";
            BeholderPrimarySkillDef.skillNameToken = "BEHOLDER_M1_NAME";

            // The static field is assigned before registration and keeps this instance for other
            // code.
            Survivors.BeholderPrimary = BeholderPrimarySkillDef;

            R2API.ContentAddition.AddSkillDef(BeholderPrimarySkillDef);

            beholderSkillLocator.primary = Prefabs.beholderBody.AddComponent<GenericSkill>();
            SkillFamily BeholderPrimarySkillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            BeholderPrimarySkillFamily.variants = new SkillFamily.Variant[1];
            Reflection.SetFieldValue<SkillFamily>(beholderSkillLocator.primary, "_skillFamily", BeholderPrimarySkillFamily);
            SkillFamily primarySkillFamily = beholderSkillLocator.primary.skillFamily;

            primarySkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = BeholderPrimarySkillDef,
                viewableNode = new ViewablesCatalog.Node(BeholderPrimarySkillDef.skillNameToken, false, null)
            };
            R2API.ContentAddition.AddSkillFamily(primarySkillFamily);
        }

        /// <summary>
        /// Builds the secondary skill with the same pattern as the primary, but on the state
        /// machine named Slide instead of Weapon.
        /// </summary>
        internal static void SecondarySetup()
        {

            SkillLocator beholderSkillLocator = Prefabs.beholderBody.GetComponent<SkillLocator>();


            LanguageAPI.Add("BEHOLDER_M2_NAME", "Plasma Fission");
            LanguageAPI.Add("BEHOLDER_M2_DESCRIPTION", "Fire a Plasma Fission that deals 260% damage and splits into 4 Piercing Plasma Fissions.");

            SkillDef BeholderSecondarySkillDef = ScriptableObject.CreateInstance<SkillDef>();
            BeholderSecondarySkillDef.activationState = new EntityStates.SerializableEntityStateType(typeof(BeholderSecondary));
            // The body needs an EntityStateMachine named Slide for this skill; unlike the other
            // three Beholder skills, it does not share the Weapon machine.
            BeholderSecondarySkillDef.activationStateMachineName = "Slide";
            // There are two charges, and each 5-second recharge restores one, so an empty slot
            // takes 10 seconds to refill. Recharge begins only after the state ends.
            BeholderSecondarySkillDef.baseMaxStock = 2;
            BeholderSecondarySkillDef.baseRechargeInterval = 5f;
            BeholderSecondarySkillDef.beginSkillCooldownOnSkillEnd = true;
            BeholderSecondarySkillDef.canceledFromSprinting = false;
            BeholderSecondarySkillDef.fullRestockOnAssign = true;
            BeholderSecondarySkillDef.interruptPriority = EntityStates.InterruptPriority.Any;
            BeholderSecondarySkillDef.isCombatSkill = true;
            BeholderSecondarySkillDef.mustKeyPress = true;
            BeholderSecondarySkillDef.cancelSprintingOnActivation = true;
            BeholderSecondarySkillDef.rechargeStock = 1;
            BeholderSecondarySkillDef.requiredStock = 1;
            BeholderSecondarySkillDef.stockToConsume = 1;
            BeholderSecondarySkillDef.icon = Synergies.MainAssetBundle.LoadAsset<Sprite>("skillicon2");
            BeholderSecondarySkillDef.skillDescriptionToken = "BEHOLDER_M2_DESCRIPTION";
            BeholderSecondarySkillDef.skillName = "BEHOLDER_M2_NAME";
            BeholderSecondarySkillDef.skillNameToken = "BEHOLDER_M2_NAME";

            Survivors.BeholderSecondary = BeholderSecondarySkillDef;

            R2API.ContentAddition.AddSkillDef(BeholderSecondarySkillDef);

            beholderSkillLocator.secondary = Prefabs.beholderBody.AddComponent<GenericSkill>();
            SkillFamily BeholderSecondarySkillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            BeholderSecondarySkillFamily.variants = new SkillFamily.Variant[1];
            Reflection.SetFieldValue<SkillFamily>(beholderSkillLocator.secondary, "_skillFamily", BeholderSecondarySkillFamily);
            SkillFamily secondarySkillFamily = beholderSkillLocator.secondary.skillFamily;

            secondarySkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = BeholderSecondarySkillDef,
                viewableNode = new ViewablesCatalog.Node(BeholderSecondarySkillDef.skillNameToken, false, null)
            };
            R2API.ContentAddition.AddSkillFamily(secondarySkillFamily);
        }

        /// <summary>
        /// Builds the utility skill: one charge with an 8-second recharge on the Weapon machine,
        /// installed through the same family pattern.
        /// </summary>
        internal static void UtilitySetup()
        {
            SkillLocator beholderSkillLocator = Prefabs.beholderBody.GetComponent<SkillLocator>();


            LanguageAPI.Add("BEHOLDER_UTILITY_NAME", "Void Rift");
            LanguageAPI.Add("BEHOLDER_UTILITY_DESCRIPTION", "Create a Void Rift that deals 400% DOT and slows enemies.");

            SkillDef BeholderUtilitySkillDef = ScriptableObject.CreateInstance<SkillDef>();
            BeholderUtilitySkillDef.activationState = new EntityStates.SerializableEntityStateType(typeof(BeholderUtility));
            BeholderUtilitySkillDef.activationStateMachineName = "Weapon";
            BeholderUtilitySkillDef.baseMaxStock = 1;
            // Because the cooldown begins when the state ends, the gap between uses is 8 seconds
            // plus the state's own duration.
            BeholderUtilitySkillDef.baseRechargeInterval = 8f;
            BeholderUtilitySkillDef.beginSkillCooldownOnSkillEnd = true;
            BeholderUtilitySkillDef.canceledFromSprinting = false;
            BeholderUtilitySkillDef.fullRestockOnAssign = true;
            BeholderUtilitySkillDef.interruptPriority = EntityStates.InterruptPriority.Any;
            BeholderUtilitySkillDef.isCombatSkill = true;
            BeholderUtilitySkillDef.mustKeyPress = true;
            BeholderUtilitySkillDef.cancelSprintingOnActivation = true;
            BeholderUtilitySkillDef.rechargeStock = 1;
            BeholderUtilitySkillDef.requiredStock = 1;
            BeholderUtilitySkillDef.stockToConsume = 1;
            BeholderUtilitySkillDef.icon = Synergies.MainAssetBundle.LoadAsset<Sprite>("skillicon3");
            BeholderUtilitySkillDef.skillDescriptionToken = "BEHOLDER_UTILITY_DESCRIPTION";
            BeholderUtilitySkillDef.skillName = "BEHOLDER_UTILITY_NAME";
            BeholderUtilitySkillDef.skillNameToken = "BEHOLDER_UTILITY_NAME";

            Survivors.BeholderUtility = BeholderUtilitySkillDef;

            R2API.ContentAddition.AddSkillDef(BeholderUtilitySkillDef);

            beholderSkillLocator.utility = Prefabs.beholderBody.AddComponent<GenericSkill>();
            SkillFamily BeholderUtilitySkillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            BeholderUtilitySkillFamily.variants = new SkillFamily.Variant[1];
            Reflection.SetFieldValue<SkillFamily>(beholderSkillLocator.utility, "_skillFamily", BeholderUtilitySkillFamily);
            SkillFamily utilitySkillFamily = beholderSkillLocator.utility.skillFamily;

            utilitySkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = BeholderUtilitySkillDef,
                viewableNode = new ViewablesCatalog.Node(BeholderUtilitySkillDef.skillNameToken, false, null)
            };
            R2API.ContentAddition.AddSkillFamily(utilitySkillFamily);
        }

        /// <summary>
        /// Builds the special skill: one charge with a 12-second recharge on the Weapon machine,
        /// installed the same way as the other slots.
        /// </summary>
        internal static void SpecialSetup()
        {
            SkillLocator beholderSkillLocator = Prefabs.beholderBody.GetComponent<SkillLocator>();


            LanguageAPI.Add("BEHOLDER_SPECIAL_NAME", "Life Form Disintegration Ray");
            LanguageAPI.Add("BEHOLDER_SPECIAL_DESCRIPTION", "Fire a laser that deals 100% DOT and creates a shield that blocks projectiles over it's duration. Killing an enemy with Organic Deconstruction extends the duration.");

            SkillDef BeholderSpecialSkillDef = ScriptableObject.CreateInstance<SkillDef>();
            BeholderSpecialSkillDef.activationState = new EntityStates.SerializableEntityStateType(typeof(BeholderSpecial));
            BeholderSpecialSkillDef.activationStateMachineName = "Weapon";
            BeholderSpecialSkillDef.baseMaxStock = 1;
            // As with the utility, the recharge counts from the end of the state, so the
            // rift-style duration of the state adds to the 12 seconds.
            BeholderSpecialSkillDef.baseRechargeInterval = 12f;
            BeholderSpecialSkillDef.beginSkillCooldownOnSkillEnd = true;
            BeholderSpecialSkillDef.canceledFromSprinting = false;
            BeholderSpecialSkillDef.fullRestockOnAssign = true;
            BeholderSpecialSkillDef.interruptPriority = EntityStates.InterruptPriority.Any;
            BeholderSpecialSkillDef.isCombatSkill = true;
            BeholderSpecialSkillDef.mustKeyPress = true;
            BeholderSpecialSkillDef.cancelSprintingOnActivation = true;
            BeholderSpecialSkillDef.rechargeStock = 1;
            BeholderSpecialSkillDef.requiredStock = 1;
            BeholderSpecialSkillDef.stockToConsume = 1;
            BeholderSpecialSkillDef.icon = Synergies.MainAssetBundle.LoadAsset<Sprite>("skillicon4");
            BeholderSpecialSkillDef.skillDescriptionToken = "BEHOLDER_SPECIAL_DESCRIPTION";
            BeholderSpecialSkillDef.skillName = "BEHOLDER_SPECIAL_NAME";
            BeholderSpecialSkillDef.skillNameToken = "BEHOLDER_SPECIAL_NAME";

            Survivors.BeholderSpecial = BeholderSpecialSkillDef;

            R2API.ContentAddition.AddSkillDef(BeholderSpecialSkillDef);

            // The special slot gets its own new GenericSkill, which is filled with a
            // single-variant family exactly as in the other three setups.
            beholderSkillLocator.special = Prefabs.beholderBody.AddComponent<GenericSkill>();
            SkillFamily BeholderSpecialSkillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            BeholderSpecialSkillFamily.variants = new SkillFamily.Variant[1];
            Reflection.SetFieldValue<SkillFamily>(beholderSkillLocator.special, "_skillFamily", BeholderSpecialSkillFamily);
            SkillFamily specialSkillFamily = beholderSkillLocator.special.skillFamily;

            specialSkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = BeholderSpecialSkillDef,
                viewableNode = new ViewablesCatalog.Node(BeholderSpecialSkillDef.skillNameToken, false, null)
            };
            R2API.ContentAddition.AddSkillFamily(specialSkillFamily);
        }
    }
}
