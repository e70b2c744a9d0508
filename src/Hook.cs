/*
 * Adds the mod's item, survivor and UI effects to the game by attaching handlers to game events
 * and On hooks, all from Hooks(), which must run once before any effect works. Most handlers look
 * up a custom item by its name token with ItemCatalog.FindItemIndex and act only when a count is
 * above zero, reading tuning values from config entries imported from Synergies through using
 * static. The HUD hooks work as a chain: HUD_Awake clones the item bar under the name
 * "SynergyInventoryDisplay", HUD_Update binds and shows that clone each frame, and
 * ItemInventoryDisplay_UpdateDisplay refills it when it recognises that name. Synergy grants reach
 * players through SynergyBehaviour components, added on demand when a synergy interactable is
 * opened or a safe ward moves; the interactable itself is spawned after boss groups die. Effects
 * that change health, buffs or spawned objects mostly check NetworkServer.active first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BepInEx;
using BepInEx.Configuration;
using RoR2;
using R2API;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

using static Synergies.Synergies;

namespace Synergies
{
    partial class Hook
    {
        /// <summary>
        /// All hooks are registered here once. Each On hook calls orig before adding its own
        /// effects, except the blast hook, which changes the radius first, and the damage hook,
        /// whose Adrenaline dodge rejects the hit first.
        /// </summary>
        internal static void Hooks()
        {
            // Every handler is attached with += and nothing here detaches it, so a second call to
            // Hooks would attach each handler twice and every effect would fire twice per event.
            RecalculateStatsAPI.GetStatCoefficients += RecalculateStatsAPI_GetStatCoefficients;
            On.RoR2.CharacterBody.OnInventoryChanged += CharacterBody_OnInventoryChanged;
            HealthComponent.onCharacterHealServer += HealthComponent_onCharacterHealServer;
            On.RoR2.GlobalEventManager.OnHitEnemy += GlobalEventManager_OnHitEnemy;
            On.RoR2.HealthComponent.TakeDamage += HealthComponent_TakeDamage;
            DotController.onDotInflictedServerGlobal += DotController_onDotInflictedServerGlobal;
            GlobalEventManager.onCharacterDeathGlobal += GlobalEventManager_onCharacterDeathGlobal;
            Stage.onStageStartGlobal += Stage_onStageStartGlobal;
            On.RoR2.CharacterBody.OnOutOfCombatAndDangerServer += CharacterBody_OnOutOfCombatAndDangerServer;
            On.RoR2.CharacterMaster.OnBodyDeath += CharacterMaster_OnBodyDeath;
            EquipmentSlot.onServerEquipmentActivated += EquipmentSlot_onServerEquipmentActivated;
            On.RoR2.UI.ItemIcon.SetItemIndex += ItemIcon_SetItemIndex;
            On.RoR2.UI.TooltipController.SetTooltipProvider += TooltipController_SetTooltipProvider;
            On.RoR2.UI.HUD.Awake += HUD_Awake;
            On.RoR2.UI.HUD.Update += HUD_Update;
            On.RoR2.UI.ItemInventoryDisplay.UpdateDisplay += ItemInventoryDisplay_UpdateDisplay;
            BossGroup.onBossGroupDefeatedServer += BossGroup_onBossGroupDefeatedServer;
            On.RoR2.BarrelInteraction.OnInteractionBegin += BarrelInteraction_OnInteractionBegin;
            On.RoR2.BlastAttack.Fire += BlastAttack_Fire;
            On.RoR2.InfiniteTowerSafeWardController.RandomizeLocation += InfiniteTowerSafeWardController_RandomizeLocation;
            On.RoR2.ItemCatalog.Init += ItemCatalog_Init;
        }

        private static void ItemCatalog_Init(On.RoR2.ItemCatalog.orig_Init orig)
        {
            // orig runs first, so CreateDescTokens is called only once the catalog's own Init work
            // has finished.
            orig();
            SynergyItems.CreateDescTokens();
        }

        private static void InfiniteTowerSafeWardController_RandomizeLocation(On.RoR2.InfiniteTowerSafeWardController.orig_RandomizeLocation orig, RoR2.InfiniteTowerSafeWardController self, Xoroshiro128Plus rng)
        {
            // The ward is placed by orig first; the synergy grant follows each time the ward is
            // relocated, and only while the mod's expansion is enabled for the run.
            orig(self, rng);
            if (RoR2.Run.instance.IsExpansionEnabled(Prefabs.synergyExpansion))
            {
                // Only users local to this process are visited, so each machine grants synergies
                // to its own players' bodies.
                foreach (LocalUser localUser in LocalUserManager.readOnlyLocalUsersList)
                {
                    // cachedBody is empty while a user has no living body, and that user is
                    // skipped for this relocation rather than queued.
                    if (localUser.cachedBody)
                    {
                        if (!localUser.cachedBody.gameObject.GetComponent<SynergyBehaviour>())
                        {
                            // A body without the behaviour gets one, with body assigned before
                            // AddSynergy is called; a body that already has it just gets one more
                            // AddSynergy call.
                            localUser.cachedBody.gameObject.AddComponent<SynergyBehaviour>().body = localUser.cachedBody;
                            localUser.cachedBody.gameObject.GetComponent<SynergyBehaviour>().AddSynergy();
                        }
                        else
                        {
                            localUser.cachedBody.gameObject.GetComponent<SynergyBehaviour>().AddSynergy();
                        }
                    }
                }
            }
        }

        private static BlastAttack.Result BlastAttack_Fire(On.RoR2.BlastAttack.orig_Fire orig, RoR2.BlastAttack self)
        {
            // Blasts with no attacker object skip the lookup and fire unchanged.
            if (self.attacker)
            {
                CharacterBody body = self.attacker.GetComponent<CharacterBody>();
                if (body && body.inventory)
                {
                    // Only the presence of the item matters: one stack and ten stacks add the same
                    // flat amount.
                    if (body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_BOMB")) > 0)
                    {
                        if (body.HasBuff(RoR2Content.Buffs.Warbanner))
                        {
                            // The radius is raised before orig so the wider sphere is the one used
                            // for hit detection. Example: radius 10 with bombRadius 5 fires at 15
                            // while the holder has the Warbanner buff.
                            self.radius = self.radius + (bombRadius.Value);
                        }
                    }
                }
            }
            return orig(self);
        }

        private static void BarrelInteraction_OnInteractionBegin(On.RoR2.BarrelInteraction.orig_OnInteractionBegin orig, RoR2.BarrelInteraction self, Interactor interactor)
        {
            orig(self, interactor);
            if (self && interactor)
            {
                // The synergy interactable is recognised by its display name token, so any barrel
                // using that token takes this path.
                if (self.displayNameToken == "SYNERGY_INTERACTABLE_NAME")
                {
                    // GetComponent is used without a check, so the interactable prefab must carry
                    // SynergyInteractableBehaviour; the effect method is scheduled by name 1.9 s
                    // after the interaction.
                    self.gameObject.GetComponent<SynergyInteractableBehaviour>().Invoke("PlayInteractionEffect", 1.9f);

                    CharacterBody body = interactor.GetComponent<CharacterBody>();
                    if (body)
                    {
                        // The grant goes to the interactor's whole team, not just the interactor;
                        // bodies that are not player controlled, such as drones and minions, are
                        // skipped.
                        var teamMembers = RoR2.TeamComponent.GetTeamMembers(body.teamComponent.teamIndex);
                        for (int i = 0; i < teamMembers.Count; i++)
                        {
                            if (teamMembers[i].body)
                            {
                                if (teamMembers[i].body.isPlayerControlled)
                                {
                                    if (!teamMembers[i].body.gameObject.GetComponent<SynergyBehaviour>())
                                    {
                                        teamMembers[i].body.gameObject.AddComponent<SynergyBehaviour>().body = teamMembers[i].body;
                                        // The 2.3 s delay puts the grant 0.4 s after the 1.9 s
                                        // interaction effect.
                                        teamMembers[i].body.gameObject.GetComponent<SynergyBehaviour>().DelayedSynergy(2.3f);
                                    }
                                    else
                                    {
                                        teamMembers[i].body.gameObject.GetComponent<SynergyBehaviour>().DelayedSynergy(2.3f);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spawns the synergy interactable after a boss group dies on the server, next to the Phase
        /// 4 encounter object and next to the teleporter when one exists.
        /// </summary>
        private static void BossGroup_onBossGroupDefeatedServer(BossGroup obj)
        {
            if (RoR2.Run.instance.IsExpansionEnabled(Prefabs.synergyExpansion))
            {
                // Clients return here, so spawning happens only once, on the server.
                if (!NetworkServer.active) return;

                // Group names are matched by substring, so any group whose name contains
                // SuperRoboBall gets no interactable.
                if (!obj.name.Contains("SuperRoboBall"))
                {

                    // When the group is Phase 4 and a teleporter also exists, both blocks run and
                    // two interactables are spawned.
                    if (obj.name.Contains("BrotherEncounter, Phase 4"))
                    {
                        Transform targetTransform = obj.gameObject.transform;
                        // Minimum and maximum distance are both 10, and the rule is anchored on
                        // the boss group's transform.
                        var request = new DirectorSpawnRequest(Prefabs.synergyInteractableCard, new DirectorPlacementRule
                        {
                            placementMode = DirectorPlacementRule.PlacementMode.NearestNode,
                            minDistance = 10f,
                            maxDistance = 10f,
                            spawnOnTarget = targetTransform

                        }, RoR2Application.rng);

                        // After placement the object is raised 3 units on its local y axis; a
                        // failed spawn leaves spawnedInstance empty and the callback returns.
                        request.onSpawnedServer += (spawnResult) =>
                        {
                            GameObject spawnInstance = spawnResult.spawnedInstance;
                            if (!spawnInstance)
                            {
                                return;
                            }
                            spawnInstance.transform.localPosition = new Vector3(spawnInstance.transform.localPosition.x, spawnInstance.transform.localPosition.y + 3f, spawnInstance.transform.localPosition.z);
                        };
                        // TrySpawnObject is what runs the onSpawnedServer callback attached above.
                        DirectorCore.instance.TrySpawnObject(request);
                    }
                    // Without a teleporter instance this second spawn is skipped.
                    if (TeleporterInteraction.instance && TeleporterInteraction.instance.gameObject)
                    {
                        Transform targetTransform = TeleporterInteraction.instance.gameObject.transform;
                        var request = new DirectorSpawnRequest(Prefabs.synergyInteractableCard, new DirectorPlacementRule
                        {
                            placementMode = DirectorPlacementRule.PlacementMode.NearestNode,
                            minDistance = 10f,
                            maxDistance = 10f,
                            spawnOnTarget = targetTransform

                        }, RoR2Application.rng);

                        request.onSpawnedServer += (spawnResult) =>
                        {
                            GameObject spawnInstance = spawnResult.spawnedInstance;
                            if (!spawnInstance)
                            {
                                return;
                            }
                            // The teleporter copy is raised 5 units instead of 3.
                            spawnInstance.transform.localPosition = new Vector3(spawnInstance.transform.localPosition.x, spawnInstance.transform.localPosition.y + 5f, spawnInstance.transform.localPosition.z);
                        };
                        DirectorCore.instance.TrySpawnObject(request);
                    }
                }
            }
        }

        private static void ItemInventoryDisplay_UpdateDisplay(On.RoR2.UI.ItemInventoryDisplay.orig_UpdateDisplay orig, RoR2.UI.ItemInventoryDisplay self)
        {
            orig(self);

            if (self)
            {
                // Only the clone made in HUD_Awake takes this path; every other display keeps what
                // orig built.
                if (self.gameObject.name == "SynergyInventoryDisplay")
                {
                    // The buffer comes from a shared pool and is given back at the end; an
                    // exception between the two calls would keep it out of the pool.
                    ItemIndex[] itemOrderBuffer = ItemCatalog.RequestItemOrderBuffer();
                    int visibleItemCount = 0;
                    for (int i = 0; i < self.itemOrderCount; i++)
                    {
                        // Hidden items are dropped and the rest packed to the front. Example:
                        // itemOrder A, B, C with B not visible gives buffer A, C and
                        // visibleItemCount 2.
                        if (Utils.ItemIsVisible(self.itemOrder[i]))
                        {
                            itemOrderBuffer[visibleItemCount++] = self.itemOrder[i];
                        }
                    }
                    // The icons orig allocated are resized to the filtered count before being
                    // filled again.
                    self.AllocateIcons(visibleItemCount);
                    for (int j = 0; j < visibleItemCount; j++)
                    {
                        ItemIndex itemIndex = itemOrderBuffer[j];
                        // Stack counts come from itemStacks, which is indexed by item index rather
                        // than by display position.
                        self.itemIcons[j].SetItemIndex(itemIndex, self.itemStacks[(int)itemIndex]);
                    }
                    ItemCatalog.ReturnItemOrderBuffer(itemOrderBuffer);
                }
            }
        }

        /// <summary>
        /// Runs every frame: it binds the clone to the viewed master's inventory and decides
        /// whether the clone is shown.
        /// </summary>
        private static void HUD_Update(On.RoR2.UI.HUD.orig_Update orig, RoR2.UI.HUD self)
        {
            orig(self);
            // With no target master the clone is subscribed to null and HasSynergies is asked
            // about null.
            Inventory sub = self.targetMaster ? self.targetMaster.inventory : null;

            // Each Find in the chain returns null when a child is missing, and reading .gameObject
            // on it then throws, so the HUD layout must contain every named object, including the
            // clone HUD_Awake creates.
            GameObject scoreboardPanel = self.mainContainer.transform.Find("MainUIArea").Find("SpringCanvas").Find("ScoreboardPanel").gameObject;
            GameObject synergyInventoryHUD = self.mainContainer.transform.Find("MainUIArea").Find("SpringCanvas").Find("TopCenterCluster").Find("ItemInventoryDisplayRoot").Find("SynergyInventoryDisplay").gameObject;
            if (synergyInventoryHUD)
            {
                var synergyInvDisplay = synergyInventoryHUD.GetComponent<RoR2.UI.ItemInventoryDisplay>();
                if (synergyInvDisplay)
                {
                    synergyInvDisplay.SetSubscribedInventory(sub);
                }
            }
            if (scoreboardPanel)
            {
                // Shown only when the inventory passes HasSynergies with the value 1; otherwise it
                // is hidden on every frame.
                if (Utils.HasSynergies(sub, 1))
                {
                    bool visible = true;
                    // With the Tab option on, the result simply follows
                    // scoreboardPanel.activeSelf: scoreboard open shows the clone, closed hides
                    // it. With the option off it is always shown.
                    if (enableTabInventory.Value)
                    {
                        if (scoreboardPanel.activeSelf)
                        {
                            visible = true;
                        }
                        else
                        {
                            visible = false;
                        }
                    }
                    synergyInventoryHUD.SetActive(visible);
                }
                else
                {
                    synergyInventoryHUD.SetActive(false);
                }
            }
        }

        private static void HUD_Awake(On.RoR2.UI.HUD.orig_Awake orig, RoR2.UI.HUD self)
        {
            orig(self);
            if (self.mainContainer)
            {
                // Builds the second item bar once per HUD by copying the game's own
                // ItemInventoryDisplay, so it inherits the same layout and components.
                Transform itemInventoryDisplayRoot = self.mainContainer.transform.Find("MainUIArea").Find("SpringCanvas").Find("TopCenterCluster").Find("ItemInventoryDisplayRoot");
                if (itemInventoryDisplayRoot)
                {
                    GameObject itemInventoryDisplay = itemInventoryDisplayRoot.Find("ItemInventoryDisplay").gameObject;
                    if (itemInventoryDisplay)
                    {
                        GameObject synergyInventoryDisplay = GameObject.Instantiate(itemInventoryDisplay);
                        if (synergyInventoryDisplay)
                        {
                            // This name is the key that HUD_Update finds by path and
                            // ItemInventoryDisplay_UpdateDisplay compares against.
                            synergyInventoryDisplay.name = "SynergyInventoryDisplay";
                            synergyInventoryDisplay.transform.SetParent(itemInventoryDisplayRoot);
                            // Local offset is applied after parenting, so the copy sits 115 units
                            // below the original inside the same root.
                            synergyInventoryDisplay.transform.localPosition = new Vector3(0, -115, 0);
                            Color32 col;
                            ColorUtility.DoTryParseHtmlColor("#f6ffcc", out col);
                            // The parsed colour keeps its RGB but alpha is set to 50 out of 255,
                            // leaving the background mostly transparent.
                            synergyInventoryDisplay.GetComponent<Image>().color = new Color32(col.r, col.g, col.b, 50);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restyles the shared tooltip whenever it is pointed at a provider whose title token
        /// contains ITEM_SY_.
        /// </summary>
        private static void TooltipController_SetTooltipProvider(On.RoR2.UI.TooltipController.orig_SetTooltipProvider orig, RoR2.UI.TooltipController self, RoR2.UI.TooltipProvider provider)
        {
            orig(self, provider);
            if (self && provider)
            {
                // Matching is by substring on the token, so every mod item token must keep that
                // text.
                if (provider.titleToken.Contains("ITEM_SY_"))
                {
                    // The white title colour is written into the provider after orig has run.
                    provider.titleColor = UnityEngine.Color.white;
                    GameObject title = self.gameObject.transform.Find("TooltipOffset").Find("Panel").Find("TitleRect").gameObject;
                    GameObject panel = self.gameObject.transform.Find("TooltipOffset").Find("Panel").Find("Outline").gameObject;
                    if (title && panel)
                    {
                        title.GetComponent<Image>().sprite = Utils.LoadSprite("tooltipTitle");

                        GameObject tooltipLabel = title.transform.Find("TitleLabel").gameObject;
                        if (tooltipLabel)
                        {
                            RoR2.UI.HGTextMeshProUGUI text = tooltipLabel.GetComponent<RoR2.UI.HGTextMeshProUGUI>();
                            // The font asset is loaded from the mod's asset bundle by name on each
                            // matching tooltip, and its atlas size fields are set on that loaded
                            // asset.
                            text.font = Synergies.MainAssetBundle.LoadAsset<TMP_FontAsset>("acknowtt SDF");
                            text.font.atlasWidth = 1020;
                            text.font.atlasHeight = 1027;
                            text.characterSpacing = 5;
                            text.wordSpacing = -20;
                            text.fontMaterial = Prefabs.tmpMat;
                            text.fontSize = 33;
                            text.outlineColor = new Color(0.15f, 0.15f, 0.15f);
                            text.outlineWidth = 0.8f;
                            text.horizontalAlignment = HorizontalAlignmentOptions.Center;
                        }

                        Color32 col;
                        ColorUtility.DoTryParseHtmlColor("#f6ffcc", out col);
                        // The outline uses the same hex colour as the inventory background, but at
                        // its parsed alpha.
                        panel.GetComponent<Image>().color = col;
                    }
                }

            }
        }

        /// <summary>
        /// Marks icons of mod items so their tooltip title is white, matching the restyling in
        /// TooltipController_SetTooltipProvider.
        /// </summary>
        private static void ItemIcon_SetItemIndex(On.RoR2.UI.ItemIcon.orig_SetItemIndex orig, RoR2.UI.ItemIcon self, RoR2.ItemIndex newItemIndex, int newItemCount)
        {
            orig(self, newItemIndex, newItemCount);
            if (self)
            {
                if (self.tooltipProvider)
                {
                    // Here the match is on the ItemDef name, while the tooltip hook matches the
                    // title token, so both must contain ITEM_SY_.
                    if (ItemCatalog.GetItemDef(newItemIndex).name.Contains("ITEM_SY_"))
                    {
                        self.tooltipProvider.titleColor = UnityEngine.Color.white;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the server for each equipment use: a Jellyfish holder summons one ally and a War
        /// holder gets an ammo pack, independently of each other.
        /// </summary>
        private static void EquipmentSlot_onServerEquipmentActivated(EquipmentSlot slot, EquipmentIndex index)
        {
            if (slot.inventory)
            {
                int warpaint = slot.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_WAR"));
                // One jellyfish per activation however many stacks are held.
                if (slot.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_JELLYFISH")) > 0)
                {
                    CharacterSpawnCard jellyfishSpawnCard = LegacyResourcesAPI.Load<CharacterSpawnCard>("SpawnCards/CharacterSpawnCards/cscjellyfish");
                    // Placement is approximate, between 5 and 25 units from the user's current
                    // position.
                    DirectorPlacementRule placementRule = new DirectorPlacementRule
                    {
                        placementMode = RoR2.DirectorPlacementRule.PlacementMode.Approximate,
                        minDistance = 5,
                        maxDistance = 25,
                        position = slot.characterBody.transform.position
                    };
                    DirectorSpawnRequest directorSpawnRequest = new DirectorSpawnRequest(jellyfishSpawnCard, placementRule, RoR2Application.rng);
                    // The summon joins the player team and records the user as its summoner.
                    directorSpawnRequest.teamIndexOverride = TeamIndex.Player;
                    directorSpawnRequest.summonerBodyObject = slot.characterBody.gameObject;
                    directorSpawnRequest.onSpawnedServer += delegate (SpawnCard.SpawnResult result)
                    {
                        // A failed spawn ends the callback before any item is given.
                        if (!result.success)
                        {
                            return;
                        }
                        CharacterMaster summon = result.spawnedInstance.GetComponent<CharacterMaster>();
                        // Config values are used directly as item counts, so the boost and the
                        // HealthDecay count scale with the configured numbers.
                        summon.inventory.GiveItem(RoR2Content.Items.BoostHp, jellyfishHealthMult.Value);
                        summon.inventory.GiveItem(RoR2Content.Items.BoostDamage, jellyfishDamageMult.Value);
                        summon.inventory.GiveItem(RoR2Content.Items.HealthDecay, jellyfishDuration.Value);
                        // Scaling is applied to the model transform of the summoned body.
                        summon.GetBody().modelLocator.modelTransform.localScale *= jellyfishSize.Value;
                        // The integer overload excludes the upper bound, so the roll is 1 to 8 and
                        // each case has a 1 in 8 chance; no roll is left without an equipment.
                        switch (UnityEngine.Random.Range(1, 9))
                        {
                            case 1:
                                summon.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("EliteFireEquipment"));
                                break;
                            case 2:
                                summon.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("EliteLightningEquipment"));
                                break;
                            case 3:
                                summon.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("EliteIceEquipment"));
                                break;
                            case 4:
                                summon.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("ElitePoisonEquipment"));
                                break;
                            case 5:
                                summon.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("EliteHauntedEquipment"));
                                break;
                            case 6:
                                summon.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("EliteLunarEquipment"));
                                break;
                            case 7:
                                summon.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("EliteEarthEquipment"));
                                break;
                            case 8:
                                summon.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("EliteVoidEquipment"));
                                break;
                        }
                    };
                    DirectorCore.instance.TrySpawnObject(directorSpawnRequest);
                }
                if (warpaint > 0)
                {
                    if (slot.characterBody && slot.characterBody.skillLocator)
                    {
                        // ApplyAmmoPack is called once per activation, regardless of War stack
                        // count.
                        slot.characterBody.skillLocator.ApplyAmmoPack();
                    }
                }
            }
        }

        /// <summary>
        /// Gives a Tibbers holder a chance to come back after the body dies, once orig has run its
        /// normal death handling.
        /// </summary>
        private static void CharacterMaster_OnBodyDeath(On.RoR2.CharacterMaster.orig_OnBodyDeath orig, RoR2.CharacterMaster self, RoR2.CharacterBody body)
        {
            orig(self, body);
            if (body && body.inventory)
            {
                Inventory ownerInv = self.inventory;
                // The count is read from the master's inventory, while the guard above checks the
                // dead body's inventory.
                int tibbers = ownerInv.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_TIBBERS"));
                if (tibbers > 0)
                {
                    // The integer roll is 1 to 99, so a chance value c succeeds with c out of 99.
                    // Example: c = 10 gives about 10.1%; c of 99 or more always succeeds. Stacks
                    // do not add rolls.
                    if (UnityEngine.Random.Range(1, 100) <= tibbersRevChance.Value)
                    {
                        // The revive runs about 2000 ms later through a task continuation on the
                        // main thread's context, and the extra-life sound is queued for 1 s, so the
                        // sound plays before the body comes back. The return is the last statement,
                        // so it ends nothing early.
                        _ = Task.Delay(2000).ContinueWith(t => Utils.SynergyResurrect(self), TaskScheduler.FromCurrentSynchronizationContext());
                        self.Invoke("PlayExtraLifeSFX", 1f);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A Peace Flag holder is healed a flat peaceHealMult when the game reports it out of
        /// combat and danger, after orig.
        /// </summary>
        private static void CharacterBody_OnOutOfCombatAndDangerServer(On.RoR2.CharacterBody.orig_OnOutOfCombatAndDangerServer orig, RoR2.CharacterBody self)
        {
            orig(self);

            if (self)
            {
                if (self.healthComponent)
                {
                    if (self.inventory)
                    {
                        if (self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_PEACEFLAG")) > 0)
                        {
                            // Healing is done only on the server, where the health changes are
                            // made.
                            if (NetworkServer.active)
                            {
                                self.healthComponent.Heal(peaceHealMult.Value, default(ProcChainMask), true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two independent kill effects read the same attacker body.
        /// </summary>
        private static void GlobalEventManager_onCharacterDeathGlobal(DamageReport damageReport)
        {
            if (damageReport.attackerBody)
            {
                // A kill by Beholder true damage resets the attacker's special skill; skillLocator
                // and its special slot are used without a check.
                if (DamageAPI.HasModdedDamageType(damageReport.damageInfo, Prefabs.beholderTrueDamage))
                {
                    damageReport.attackerBody.skillLocator.special.Reset();
                }
            }

            if (damageReport.attackerBody)
            {
                CharacterBody body = damageReport.attackerBody;
                if (body)
                {
                    if (body.inventory)
                    {
                        if (body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_REMNANT")) > 0)
                        {
                            // Every kill by a Remnant holder takes 999 s off the active equipment
                            // cooldown, which clears any cooldown shorter than that in one kill.
                            body.inventory.DeductActiveEquipmentCooldown(999f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each bleed a Dirk holder inflicts into one immediate hit instead of damage over
        /// time.
        /// </summary>
        private static void DotController_onDotInflictedServerGlobal(DotController dotController, ref InflictDotInfo inflictDotInfo)
        {
            if (inflictDotInfo.victimObject && inflictDotInfo.attackerObject)
            {
                if (inflictDotInfo.dotIndex == DotController.DotIndex.Bleed)
                {
                    CharacterBody attackerBody = inflictDotInfo.attackerObject.GetComponent<CharacterBody>();
                    CharacterBody victimBody = inflictDotInfo.victimObject.GetComponent<CharacterBody>();
                    if (attackerBody && victimBody)
                    {
                        Inventory attackerInv = attackerBody.inventory;
                        if (attackerInv)
                        {
                            int dirk = attackerInv.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_DIRK"));
                            // Stack count does not change the hit; only presence is checked.
                            if (dirk > 0)
                            {
                                if (NetworkServer.active)
                                {
                                    // The freshly inflicted bleed stack, the last in the list, is
                                    // removed and replaced by one immediate hit.
                                    dotController.RemoveDotStackAtServer(dotController.dotStackList.Count - 1);

                                    DamageInfo info = new DamageInfo
                                    {
                                        attacker = inflictDotInfo.attackerObject,
                                        inflictor = inflictDotInfo.attackerObject,
                                        damage = (attackerBody.damage * 2.4f) * (1 + dirkDamageMult.Value),
                                        procCoefficient = 0f,
                                        damageType = DamageType.DoT,
                                        damageColorIndex = DamageColorIndex.Item,
                                        position = victimBody.corePosition,
                                        rejected = false
                                    };
                                    victimBody.healthComponent.TakeDamage(info);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void HealthComponent_TakeDamage(On.RoR2.HealthComponent.orig_TakeDamage orig, RoR2.HealthComponent self, RoR2.DamageInfo damageInfo)
        {
            // A sprinting holder of the Adrenaline buff dodges a hit from a character. The hit is
            // rejected before orig, so the game never applies it.
            if (self.body && damageInfo.attacker && damageInfo.attacker.GetComponent<CharacterBody>() && self.body.HasBuff(adrenalineBuff))
            {
                if (self.body.isSprinting)
                {
                    EffectData effectData = new EffectData()
                    {
                        origin = damageInfo.position,
                        rotation = Util.QuaternionSafeLookRotation((damageInfo.force != Vector3.zero) ? damageInfo.force : UnityEngine.Random.onUnitSphere)
                    };
                    EffectManager.SpawnEffect(RoR2.HealthComponent.AssetReferences.bearEffectPrefab, effectData, true);
                    damageInfo.rejected = true;
                }
            }
            // Everything after orig runs whether or not the hit was rejected or dealt damage.
            orig(self, damageInfo);

            if (self)
            {
                if (self.body)
                {
                    if (damageInfo.attacker)
                    {
                        CharacterBody attackerBody = damageInfo.attacker.GetComponent<CharacterBody>();
                        if (attackerBody)
                        {
                            // BEHOLDER CUSTOM SURVIVOR PASSIVE CODE

                            if (attackerBody.baseNameToken == "SY_BEHOLDER_NAME")
                            {
                                // Example: a victim with 500 full health takes 40 true damage when
                                // the passive triggers.
                                float trueDamageHealthPercentage = 0.08f;
                                float passiveStackDebuffDuration = 6f;

                                DamageInfo trueDamageInfo = new DamageInfo();
                                trueDamageInfo.damage = self.fullHealth * trueDamageHealthPercentage;
                                trueDamageInfo.attacker = damageInfo.attacker;
                                trueDamageInfo.inflictor = damageInfo.attacker;
                                trueDamageInfo.damageColorIndex = DamageColorIndex.DeathMark;
                                trueDamageInfo.procChainMask = new ProcChainMask();
                                trueDamageInfo.position = self.body.corePosition;
                                DamageAPI.AddModdedDamageType(trueDamageInfo, Prefabs.beholderTrueDamage);

                                // The damage type is compared for equality, so only a hit whose
                                // type is exactly PoisonOnHit counts, besides hits carrying the
                                // passive-stack modded type.
                                if (DamageAPI.HasModdedDamageType(damageInfo, Prefabs.beholderPassiveStack) || damageInfo.damageType == DamageType.PoisonOnHit)
                                {
                                    // The count is read before the new stack is added: hits at 0
                                    // and 1 stacks add a stack, the hit at 2 adds the third and
                                    // then clears them and deals the true damage, so every third
                                    // qualifying hit within the 6 s buff lifetimes triggers it.
                                    int stack = self.body.GetBuffCount(Prefabs.beholderPassive.buffIndex);
                                    if (stack < 3)
                                    {
                                        if (NetworkServer.active)
                                        {
                                            self.body.AddTimedBuff(Prefabs.beholderPassive, passiveStackDebuffDuration);
                                        }
                                    }
                                    if (stack == 2)
                                    {
                                        if (NetworkServer.active)
                                        {
                                            self.body.ClearTimedBuffs(Prefabs.beholderPassive.buffIndex);
                                            // This call goes back through this same hook with the
                                            // Beholder as attacker; the true damage hit carries
                                            // neither stacking type, so it adds no stacks, and a
                                            // kill by it resets the special in
                                            // GlobalEventManager_onCharacterDeathGlobal.
                                            self.TakeDamage(trueDamageInfo);
                                        }
                                    }
                                }
                            }

                            if (self.body.HasBuff(RoR2Content.Buffs.DeathMark))
                            {
                                if (attackerBody.inventory)
                                {
                                    if (attackerBody.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_OMAR")) > 0)
                                    {
                                        // Money uses the incoming damage value, not the health
                                        // actually lost, rounded up. Example: 37.2 damage with
                                        // multiplier 0.1 gives 3.72, paid as 4.
                                        attackerBody.master.GiveMoney((uint)Math.Ceiling(damageInfo.damage * omarMoneyMultiplier.Value));
                                    }
                                }
                            }

                            if (self.body.inventory)
                            {
                                if (self.body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_SHIELD")) > 0)
                                {
                                    // Barrier is read after orig, so it is what remains after this
                                    // hit has been applied.
                                    if (self.barrier > 0)
                                    {
                                        if (attackerBody)
                                        {
                                            if (attackerBody.healthComponent)
                                            {
                                                if (NetworkServer.active)
                                                {
                                                    // A hit of its own, dealt by the holder, so the
                                                    // incoming hit keeps its damage.
                                                    DamageInfo d = new DamageInfo
                                                    {
                                                        attacker = self.gameObject,
                                                        inflictor = self.gameObject,
                                                        position = attackerBody.corePosition,
                                                        crit = damageInfo.crit,
                                                        procChainMask = damageInfo.procChainMask
                                                    };
                                                    // Example: a 100 damage hit, shieldDamageMult 0.5,
                                                    // barrier 50 of 200 full health gives 100 × 0.5 ×
                                                    // 1.25 = 62.5 to the attacker.
                                                    d.damage = damageInfo.damage * (shieldDamageMult.Value * (1f + self.barrier / self.fullHealth));
                                                    // The reflected hit passes through this hook again
                                                    // with holder and attacker swapped.
                                                    attackerBody.healthComponent.TakeDamage(d);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void GlobalEventManager_OnHitEnemy(On.RoR2.GlobalEventManager.orig_OnHitEnemy orig, RoR2.GlobalEventManager self, RoR2.DamageInfo damageInfo, UnityEngine.GameObject victim)
        {
            orig(self, damageInfo, victim);
            if (damageInfo.attacker)
            {
                // Hits with a proc coefficient of 0, such as the Dirk hit, trigger none of the
                // effects below.
                if (damageInfo.procCoefficient > 0f)
                {
                    CharacterBody attackerBody = damageInfo.attacker.GetComponent<CharacterBody>();
                    CharacterBody victimBody = victim.GetComponent<CharacterBody>();
                    if (attackerBody && attackerBody.inventory && victimBody)
                    {
                        int molotov = attackerBody.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_MOLOTOV"));
                        if (molotov > 0)
                        {
                            // The integer roll is 0 to 99 and succeeds when it is at most the
                            // chance, so a value c gives (c + 1) percent. Example: c = 10 succeeds
                            // on 11 of 100 rolls.
                            if (UnityEngine.Random.Range(0, 100) <= molotovChance.Value)
                            {
                                if (NetworkServer.active)
                                {
                                    // The trail is created under the victim and placed at its
                                    // feet, so it follows the victim as it moves.
                                    var fire = GameObject.Instantiate(Prefabs.molotovTrail, victim.transform);
                                    var damageTrail = fire.GetComponent<DamageTrail>();
                                    damageTrail.transform.SetParent(victimBody.transform);
                                    damageTrail.transform.position = victimBody.footPosition;
                                    damageTrail.owner = attackerBody.gameObject;
                                    // Example: attacker damage 12 with molotovDamageMult 0.2 gives
                                    // 5 × 12 × 0.2 = 12 damage per second.
                                    damageTrail.damagePerSecond = 5f * (attackerBody.damage * molotovDamageMult.Value);
                                    damageTrail.radius = molotovRadius.Value;
                                    damageTrail.height = 5f;
                                    // Spawning on the network makes the server-created trail exist
                                    // on clients too.
                                    NetworkServer.Spawn(damageTrail.gameObject);
                                }
                            }
                        }
                    }
                    if (attackerBody)
                    {
                        // Hits that already came from a heal proc are skipped, and this filter
                        // covers both Fangs and Adrenaline below.
                        if (!damageInfo.procChainMask.HasProc(ProcType.RepeatHeal) && !damageInfo.procChainMask.HasProc(ProcType.FatalHeal) && !damageInfo.procChainMask.HasProc(ProcType.HealOnHit))
                        {
                            Inventory attackerInventory = attackerBody.inventory;
                            HealthComponent healthComponent = attackerBody.healthComponent;
                            if (attackerInventory)
                            {
                                if (healthComponent)
                                {
                                    int fangs = attackerInventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_FAMISHFANGS"));
                                    if (fangs > 0)
                                    {
                                        HealthComponent attackerFC = healthComponent.GetComponent<HealthComponent>();
                                        if (attackerFC)
                                        {
                                            ProcChainMask procChainMask = damageInfo.procChainMask;
                                            // RepeatHeal is added to a copy of the mask, so the
                                            // heal this causes carries the marker and cannot feed
                                            // another Fangs heal.
                                            procChainMask.AddProc(ProcType.RepeatHeal);
                                            // Example: 2 stacks, proc coefficient 1, damage 50 and
                                            // fangsLifeStealMult 0.05 heal 2 × 1 × 2.5 = 5.
                                            attackerFC.Heal(fangs * damageInfo.procCoefficient * (damageInfo.damage * fangsLifeStealMult.Value), procChainMask);
                                        }
                                    }

                                    int adr = attackerInventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_ADRENALINE"));
                                    if (adr > 0)
                                    {
                                        // Same roll as Molotov: a chance c succeeds on c + 1 of
                                        // 100 rolls. The buff is what HealthComponent_TakeDamage
                                        // checks to dodge hits while sprinting.
                                        if (UnityEngine.Random.Range(0, 100) <= adrenalineProcChance.Value)
                                        {
                                            attackerBody.AddTimedBuff(adrenalineBuff, adrenalineDuration.Value);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every server-side heal and may add shield or barrier from the same amount.
        /// </summary>
        private static void HealthComponent_onCharacterHealServer(HealthComponent self, float amount, ProcChainMask proc)
        {
            if (self.body)
            {
                if (self.body.inventory)
                {
                    int fungies = self.body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_FUNGIES"));
                    if (self.body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_RELIC")) > 0)
                    {
                        if (NetworkServer.active)
                        {
                            // A Relic holder gets 1 more than the amount healed passed to
                            // RechargeShield, on each heal.
                            self.RechargeShield(1 + amount);
                        }
                    }
                    // Barrier from Fungies is granted only when the heal left health at exactly
                    // full and barrier is under fungiesHealCap of full health; the whole amount is
                    // added, so one heal can pass the cap. Example: full health 200, cap 0.5,
                    // barrier 90 and a 30 heal give 120.
                    if (fungies > 0 && self.health == self.fullHealth && self.barrier < self.fullHealth * fungiesHealCap.Value)
                    {
                        if (NetworkServer.active)
                        {
                            self.AddBarrier(amount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds stat changes each time the game recalculates a body's stats, so values follow only
        /// when a recalculation happens.
        /// </summary>
        private static void RecalculateStatsAPI_GetStatCoefficients(CharacterBody self, RecalculateStatsAPI.StatHookEventArgs args)
        {
            if (self.inventory)
            {
                int iriPearl = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_IRIPEARL"));
                if (self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_REINVSPORE")) > 0)
                {
                    if (self.GetNotMoving())
                    {
                        // The armour bonus is flat and only present while the body is not moving,
                        // whatever the spore stack count.
                        args.armorAdd += sporeArmorMult.Value;
                    }
                }
                if (iriPearl > 0)
                {
                    // Pearl scales per stack. Example: 3 pearls add 3 × pearlCD to the cooldown
                    // multiplier.
                    args.cooldownMultAdd += iriPearl * pearlCD.Value;
                }
                // This heals a Peace Flag holder only when the out-of-danger stopwatch equals
                // exactly 1 at the moment stats are recalculated.
                if (self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_PEACEFLAG")) > 0 && self.outOfDangerStopwatch == 1)
                {
                    if (self.healthComponent)
                    {
                        if (NetworkServer.active)
                        {
                            // Example: peaceHealMult 10 at level 5 heals 15, more than the flat
                            // heal given on leaving combat.
                            self.healthComponent.Heal(peaceHealMult.Value + self.level, default(ProcChainMask), true);
                        }
                    }
                }
            }
        }

        private static void CharacterBody_OnInventoryChanged(On.RoR2.CharacterBody.orig_OnInventoryChanged orig, RoR2.CharacterBody self)
        {
            orig(self);
            if (self)
            {
                if (self.inventory)
                {
                    int wormBuddy = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_CORRUPT"));
                    int kdr = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_KDR"));
                    int bootsTrail = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_BOOTS"));
                    int myceliumZone = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_MYCELIUM"));
                    int explodeOnShieldBreak = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_REACTOR"));
                    int nearbyEnemyBarrier = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_SHARD"));
                    int horseDash = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_HORSETHREAD"));
                    int transformBodyKing = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_CROWN"));
                    int transformBodyTyrant = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"));

                    int bonusSpecialStock = self.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_POWERCELL"));

                    // Each count, zero included, is passed on, so the matching behaviour follows
                    // the current stack count every time the inventory changes.
                    self.AddItemBehavior<WormBuddyBehaviour>(wormBuddy);
                    self.AddItemBehavior<KDRBehaviour>(kdr);
                    self.AddItemBehavior<BootsTrailBehaviour>(bootsTrail);
                    self.AddItemBehavior<MyceliumZoneBehaviour>(myceliumZone);
                    self.AddItemBehavior<ExplodeOnShieldBreak>(explodeOnShieldBreak);
                    self.AddItemBehavior<NearbyEnemyBarrier>(nearbyEnemyBarrier);
                    self.AddItemBehavior<HorseDashBehaviour>(horseDash);
                    self.AddItemBehavior<TransformBodyKing>(transformBodyKing);
                    self.AddItemBehavior<TransformBodyTyrant>(transformBodyTyrant);
                    self.AddItemBehavior<BonusSpecialStockBehaviour>(bonusSpecialStock);

                    SkillLocator skills = self.skillLocator;
                    if (skills)
                    {
                        // Bodies whose master spawns SynergiesKingBody keep their own skills;
                        // every other body has all four skill slots swapped for the Beholder
                        // skills when it holds the Eyeball item.
                        if (self.master.bodyPrefab != BodyCatalog.FindBodyPrefab("SynergiesKingBody"))
                        {
                            self.ReplaceSkillIfItemPresent(skills.primary, ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"), Survivors.BeholderPrimary);
                            self.ReplaceSkillIfItemPresent(skills.secondary, ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"), Survivors.BeholderSecondary);
                            self.ReplaceSkillIfItemPresent(skills.utility, ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"), Survivors.BeholderUtility);
                            self.ReplaceSkillIfItemPresent(skills.special, ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"), Survivors.BeholderSpecial);
                        }
                    }
                }
            }
        }
    }
}
