/*
 * Grants and removes bonus synergy items by checking a body's inventory against configured pairs
 * of ingredient items. AddSynergy, called directly or after a delay through DelayedSynergy, runs
 * one block per bonus. When both ingredients reach their configured quantities and the bonus is
 * absent, the block plays the synergy effect and gives one; when either falls short and the bonus
 * is held, it removes one. The crown block defers to Utils.HasSynergies, the eyeball block needs
 * four ingredients plus Utils.HasVoid, and these two items are what the body-transform behaviours
 * look for. The physics step does nothing, so inventories are reconciled only when AddSynergy
 * runs.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;

namespace Synergies
{
    #region SynergyBehaviour
    class SynergyBehaviour : CharacterBody.ItemBehavior
    {
        void OnEnable()
        {
        }

        /// <summary>
        /// Schedules AddSynergy by name through MonoBehaviour.Invoke, time seconds from now.
        /// Because the method is named only by a string, renaming AddSynergy breaks this call
        /// without a compile error.
        /// </summary>
        public void DelayedSynergy(float time)
        {
            this.Invoke("AddSynergy", time);
        }

        /// <summary>
        /// Reconciles every bonus in one pass. Each block reads its counts once, before changing
        /// anything. The give test (both quantities met, bonus count 0) and the remove test (either
        /// quantity short, bonus count above 0) can never both hold, so a block never adds a bonus
        /// and takes it back. Blocks run in order against the live inventory, so an ingredient that
        /// is itself a bonus granted higher up is already seen by later blocks.
        /// </summary>
        public void AddSynergy()
        {
            // With no body or no inventory, the whole pass is skipped, including the chat line.
            if (this.body && this.body.inventory)
            {
                // Posted on every call that passes the guard, even when no item changes.
                Chat.AddMessage(body.GetDisplayName() + " Synergy Initialized.");

                #region HorseThread
                // Ingredient item names come from config strings, resolved through
                // ItemCatalog.FindItemIndex on every pass. Example with quantities 2 and 1:
                // holding 2 and 1 with no thread grants the thread, and dropping the first
                // ingredient to 1 removes it on the next pass.
                int horseSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.horseSynergy1.Value));
                int horseSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.horseSynergy2.Value));
                int horseThreadCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_HORSETHREAD"));

                // Requiring a thread count of 0 limits the grant to one unit, however often the
                // pass repeats.
                if (horseSyn1Count >= Synergies.horseSyn1Quantity.Value && horseSyn2Count >= Synergies.horseSyn2Quantity.Value && horseThreadCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_HORSETHREAD"));
                }
                if (horseSyn1Count < Synergies.horseSyn1Quantity.Value || horseSyn2Count < Synergies.horseSyn2Quantity.Value)
                {
                    // RemoveItem takes a single unit here, so a stack of 3 threads needs three
                    // failing passes to clear.
                    if (horseThreadCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_HORSETHREAD"));
                    }
                }
                #endregion

                #region PowerCell
                // Same give-and-take rule as the thread block, using the cell's own config pair.
                int cellSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.cellSynergy1.Value));
                int cellSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.cellSynergy2.Value));
                int powerCellCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_POWERCELL"));
                if (cellSyn1Count >= Synergies.cellSyn1Quantity.Value && cellSyn2Count >= Synergies.cellSyn2Quantity.Value && powerCellCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_POWERCELL"));
                }

                if (cellSyn1Count < Synergies.cellSyn1Quantity.Value || cellSyn2Count < Synergies.cellSyn2Quantity.Value)
                {
                    if (powerCellCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_POWERCELL"));
                        // This is the only removal that also changes a skill: the special skill's
                        // body-granted bonus stock is set to 0 in the same step that the cell is
                        // taken away.
                        body.skillLocator.special.SetBonusStockFromBody(0);
                    }
                }
                #endregion

                #region Spore
                // The thresholds are inclusive. With a configured quantity of 3, holding exactly 3
                // passes the give test and holding 2 passes the remove test. A quantity of 0 lets
                // that ingredient pass with none held.
                int reinvSporeCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_REINVSPORE"));
                int sporeSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.sporeSynergy1.Value));
                int sporeSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.sporeSynergy2.Value));
                if (sporeSyn1Count >= Synergies.sporeSyn1Quantity.Value && sporeSyn2Count >= Synergies.sporeSyn2Quantity.Value && reinvSporeCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_REINVSPORE"));
                }

                if (sporeSyn1Count < Synergies.sporeSyn1Quantity.Value || sporeSyn2Count < Synergies.sporeSyn2Quantity.Value)
                {
                    if (reinvSporeCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_REINVSPORE"));
                    }
                }

                #endregion

                #region IriPearl
                // The counts are taken before the grant, so iriPearlCount stays 0 for the rest of
                // this block after a grant. The remove test still cannot fire, because it needs a
                // shortfall.
                int iriPearlCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_IRIPEARL"));
                int pearlSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.pearlSynergy1.Value));
                int pearlSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.pearlSynergy2.Value));
                if (pearlSyn1Count >= Synergies.pearlSyn1Quantity.Value && pearlSyn2Count >= Synergies.pearlSyn2Quantity.Value && iriPearlCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_IRIPEARL"));
                }

                if (pearlSyn1Count < Synergies.pearlSyn1Quantity.Value || pearlSyn2Count < Synergies.pearlSyn2Quantity.Value)
                {
                    if (iriPearlCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_IRIPEARL"));
                    }
                }

                #endregion

                #region FamishFangs
                // Example with quantities 1 and 1: one of each ingredient and no fangs grants
                // fangs and plays the effect. Losing either ingredient removes the fangs on the
                // next pass, with no effect played.
                int famishFangs = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_FAMISHFANGS"));
                int fangsSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.fangsSynergy1.Value));
                int fangsSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.fangsSynergy2.Value));
                if (fangsSyn1Count >= Synergies.fangsSyn1Quantity.Value && fangsSyn2Count >= Synergies.fangsSyn2Quantity.Value && famishFangs == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_FAMISHFANGS"));
                }

                if (fangsSyn1Count < Synergies.fangsSyn1Quantity.Value || fangsSyn2Count < Synergies.fangsSyn2Quantity.Value)
                {
                    if (famishFangs > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_FAMISHFANGS"));
                    }
                }

                #endregion

                #region PeaceFlag
                // If both configured names resolve to the same item, its single count is tested
                // against both quantities, so the higher quantity sets the bar for both giving and
                // removing.
                int peaceFlagCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_PEACEFLAG"));
                int peaceSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.peaceSynergy1.Value));
                int peaceSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.peaceSynergy2.Value));
                if (peaceSyn1Count >= Synergies.peaceSyn1Quantity.Value && peaceSyn2Count >= Synergies.peaceSyn2Quantity.Value && peaceFlagCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_PEACEFLAG"));
                }

                if (peaceSyn1Count < Synergies.peaceSyn1Quantity.Value || peaceSyn2Count < Synergies.peaceSyn2Quantity.Value)
                {
                    if (peaceFlagCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_PEACEFLAG"));
                    }
                }

                #endregion

                #region Fungies
                // An extra copy of the bonus gained from elsewhere stays until there is a
                // shortfall. The give test ignores counts above 0, and the remove test looks only
                // at the ingredients.
                int fungiesCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_FUNGIES"));
                int fungiesSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.fungiesSynergy1.Value));
                int fungiesSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.fungiesSynergy2.Value));
                if (fungiesSyn1Count >= Synergies.fungiesSyn1Quantity.Value && fungiesSyn2Count >= Synergies.fungiesSyn2Quantity.Value && fungiesCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_FUNGIES"));
                }

                if (fungiesSyn1Count < Synergies.fungiesSyn1Quantity.Value || fungiesSyn2Count < Synergies.fungiesSyn2Quantity.Value)
                {
                    if (fungiesCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_FUNGIES"));
                    }
                }

                #endregion

                #region Adrenaline
                // The ingredient names are read from .Value and looked up in ItemCatalog on every
                // pass, with nothing cached between passes.
                int adrenalineCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_ADRENALINE"));
                int adrenalineSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.adrenalineSynergy1.Value));
                int adrenalineSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.adrenalineSynergy2.Value));
                if (adrenalineSyn1Count >= Synergies.adrenalineSyn1Quantity.Value && adrenalineSyn2Count >= Synergies.adrenalineSyn2Quantity.Value && adrenalineCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_ADRENALINE"));
                }

                if (adrenalineSyn1Count < Synergies.adrenalineSyn1Quantity.Value || adrenalineSyn2Count < Synergies.adrenalineSyn2Quantity.Value)
                {
                    if (adrenalineCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_ADRENALINE"));
                    }
                }

                #endregion

                #region Dirk
                // Example with quantities 2 and 2: holding 4 and 1 fails the give test on the
                // second ingredient. With a dirk already held, it passes the remove test and one
                // dirk is taken away.
                int dirkCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_DIRK"));
                int dirkSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.dirkSynergy1.Value));
                int dirkSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.dirkSynergy2.Value));
                if (dirkSyn1Count >= Synergies.dirkSyn1Quantity.Value && dirkSyn2Count >= Synergies.dirkSyn2Quantity.Value && dirkCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_DIRK"));
                }

                if (dirkSyn1Count < Synergies.dirkSyn1Quantity.Value || dirkSyn2Count < Synergies.dirkSyn2Quantity.Value)
                {
                    if (dirkCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_DIRK"));
                    }
                }

                #endregion

                #region Remnant
                // GiveItem is called with its default count of one, so together with the zero
                // check a pass adds at most one remnant.
                int remnantCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_REMNANT"));
                int remnantSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.remnantSynergy1.Value));
                int remnantSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.remnantSynergy2.Value));
                if (remnantSyn1Count >= Synergies.remnantSyn1Quantity.Value && remnantSyn2Count >= Synergies.remnantSyn2Quantity.Value && remnantCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_REMNANT"));
                }

                if (remnantSyn1Count < Synergies.remnantSyn1Quantity.Value || remnantSyn2Count < Synergies.remnantSyn2Quantity.Value)
                {
                    if (remnantCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_REMNANT"));
                    }
                }

                #endregion

                #region Corrupt
                // Taking a corrupt item away here changes what the later blocks and the crown
                // check see in this same pass, because they read the inventory after this point.
                int corruptCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_CORRUPT"));
                int corruptSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.corruptSynergy1.Value));
                int corruptSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.corruptSynergy2.Value));
                if (corruptSyn1Count >= Synergies.corruptSyn1Quantity.Value && corruptSyn2Count >= Synergies.corruptSyn2Quantity.Value && corruptCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_CORRUPT"));
                }

                if (corruptSyn1Count < Synergies.corruptSyn1Quantity.Value || corruptSyn2Count < Synergies.corruptSyn2Quantity.Value)
                {
                    if (corruptCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_CORRUPT"));
                    }
                }

                #endregion

                #region KDR
                // Example with quantities 1 and 3: holding 1 and 3 grants KDR. Holding 1 and 2
                // leaves it ungranted, or removes one already held.
                int kdrCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_KDR"));
                int kdrSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.kdrSynergy1.Value));
                int kdrSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.kdrSynergy2.Value));
                if (kdrSyn1Count >= Synergies.kdrSyn1Quantity.Value && kdrSyn2Count >= Synergies.kdrSyn2Quantity.Value && kdrCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_KDR"));
                }

                if (kdrSyn1Count < Synergies.kdrSyn1Quantity.Value || kdrSyn2Count < Synergies.kdrSyn2Quantity.Value)
                {
                    if (kdrCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_KDR"));
                    }
                }

                #endregion

                #region Boots
                // The remove test uses strict less-than against the same quantities that the give
                // test compares with >=, so every pair of counts falls into exactly one of the two
                // tests; only the bonus-count guards decide whether anything happens.
                int bootsCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_BOOTS"));
                int bootsSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.bootsSynergy1.Value));
                int bootsSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.bootsSynergy2.Value));
                if (bootsSyn1Count >= Synergies.bootsSyn1Quantity.Value && bootsSyn2Count >= Synergies.bootsSyn2Quantity.Value && bootsCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_BOOTS"));
                }

                if (bootsSyn1Count < Synergies.bootsSyn1Quantity.Value || bootsSyn2Count < Synergies.bootsSyn2Quantity.Value)
                {
                    if (bootsCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_BOOTS"));
                    }
                }

                #endregion

                #region Shield
                // Example with quantities 3 and 1: holding 3 and 0 fails the grant, and a shield
                // already held is removed.
                int shieldCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_SHIELD"));
                int shieldSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.shieldSynergy1.Value));
                int shieldSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.shieldSynergy2.Value));
                if (shieldSyn1Count >= Synergies.shieldSyn1Quantity.Value && shieldSyn2Count >= Synergies.shieldSyn2Quantity.Value && shieldCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_SHIELD"));
                }

                if (shieldSyn1Count < Synergies.shieldSyn1Quantity.Value || shieldSyn2Count < Synergies.shieldSyn2Quantity.Value)
                {
                    if (shieldCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_SHIELD"));
                    }
                }

                #endregion

                #region Molotov
                // Effects play only on grants. A removal is silent, so losing a molotov gives no
                // feedback from this method.
                int molotovCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_MOLOTOV"));
                int molotovSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.molotovSynergy1.Value));
                int molotovSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.molotovSynergy2.Value));
                if (molotovSyn1Count >= Synergies.molotovSyn1Quantity.Value && molotovSyn2Count >= Synergies.molotovSyn2Quantity.Value && molotovCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_MOLOTOV"));
                }

                if (molotovSyn1Count < Synergies.molotovSyn1Quantity.Value || molotovSyn2Count < Synergies.molotovSyn2Quantity.Value)
                {
                    if (molotovCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_MOLOTOV"));
                    }
                }

                #endregion

                #region Relic
                // This is the last block before the crown check, so changes made here are visible
                // to HasSynergies in this same pass.
                int relicCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_RELIC"));
                int relicSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.relicSynergy1.Value));
                int relicSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.relicSynergy2.Value));
                if (relicSyn1Count >= Synergies.relicSyn1Quantity.Value && relicSyn2Count >= Synergies.relicSyn2Quantity.Value && relicCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_RELIC"));
                }

                if (relicSyn1Count < Synergies.relicSyn1Quantity.Value || relicSyn2Count < Synergies.relicSyn2Quantity.Value)
                {
                    if (relicCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_RELIC"));
                    }
                }

                #endregion

                #region Crown
                // The crown check comes after the first sixteen blocks, so any bonus granted or
                // removed above on this pass is already counted when HasSynergies looks at the
                // inventory. Bonuses from the blocks below the crown are counted only on the next
                // pass, so a crown can show up or drop away one pass late.
                int crown = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_CROWN"));
                // The crown is given only when none is held and Utils.HasSynergies returns true,
                // given the inventory and the number of entries in Items.synergyList.
                // TransformBodyKing checks for this crown before switching the master to
                // SynergiesKingBody.
                if (crown == 0 && Utils.HasSynergies(body.inventory, Items.synergyList.Count))
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_CROWN"));
                }

                // HasSynergies is called again after any grant above, so it sees a crown that may
                // have just been added. The crown variable still holds the count from before that
                // grant, so a crown given on this pass cannot be removed on the same pass.
                if (!(Utils.HasSynergies(body.inventory, Items.synergyList.Count)) && crown > 0)
                {
                    body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_CROWN"));
                }
                #endregion

                #region Mycelium
                // Example with quantities 2 and 2: counts of 2 and 2 grant mycelium, counts of 2
                // and 1 remove one already held, and counts of 1 and 1 with none held change
                // nothing.
                int myceliumCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_MYCELIUM"));
                int myceliumSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.myceliumSynergy1.Value));
                int myceliumSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.myceliumSynergy2.Value));
                if (myceliumSyn1Count >= Synergies.myceliumSyn1Quantity.Value && myceliumSyn2Count >= Synergies.myceliumSyn2Quantity.Value && myceliumCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_MYCELIUM"));
                }

                if (myceliumSyn1Count < Synergies.myceliumSyn1Quantity.Value || myceliumSyn2Count < Synergies.myceliumSyn2Quantity.Value)
                {
                    if (myceliumCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_MYCELIUM"));
                    }
                }

                #endregion

                #region Tibbers
                // Holding tibbers without its ingredients, for example from another source,
                // removes one unit per pass until none are left.
                int tibbersCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_TIBBERS"));
                int tibbersSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.tibbersSynergy1.Value));
                int tibbersSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.tibbersSynergy2.Value));
                if (tibbersSyn1Count >= Synergies.tibbersSyn1Quantity.Value && tibbersSyn2Count >= Synergies.tibbersSyn2Quantity.Value && tibbersCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_TIBBERS"));
                }

                if (tibbersSyn1Count < Synergies.tibbersSyn1Quantity.Value || tibbersSyn2Count < Synergies.tibbersSyn2Quantity.Value)
                {
                    if (tibbersCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_TIBBERS"));
                    }
                }

                #endregion

                #region Reactor
                // Example with quantities 1 and 2: counts of 1 and 2 with no reactor play the
                // effect and grant it, while counts of 0 and 5 remove a reactor already held.
                int reactorCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_REACTOR"));
                int reactorSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.reactorSynergy1.Value));
                int reactorSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.reactorSynergy2.Value));
                if (reactorSyn1Count >= Synergies.reactorSyn1Quantity.Value && reactorSyn2Count >= Synergies.reactorSyn2Quantity.Value && reactorCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_REACTOR"));
                }

                if (reactorSyn1Count < Synergies.reactorSyn1Quantity.Value || reactorSyn2Count < Synergies.reactorSyn2Quantity.Value)
                {
                    if (reactorCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_REACTOR"));
                    }
                }

                #endregion

                #region Omar
                // A quantity of 0 on one side makes this a single-ingredient synergy. With
                // quantities 0 and 2, holding two of the second ingredient alone grants omar.
                int omarCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_OMAR"));
                int omarSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.omarSynergy1.Value));
                int omarSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.omarSynergy2.Value));
                if (omarSyn1Count >= Synergies.omarSyn1Quantity.Value && omarSyn2Count >= Synergies.omarSyn2Quantity.Value && omarCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_OMAR"));
                }

                if (omarSyn1Count < Synergies.omarSyn1Quantity.Value || omarSyn2Count < Synergies.omarSyn2Quantity.Value)
                {
                    if (omarCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_OMAR"));
                    }
                }

                #endregion

                #region Shard
                // Ingredient names and quantities are separate config entries, so changing a name
                // without changing its quantity applies the old threshold to the new item.
                int shardCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_SHARD"));
                int shardSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.shardSynergy1.Value));
                int shardSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.shardSynergy2.Value));
                if (shardSyn1Count >= Synergies.shardSyn1Quantity.Value && shardSyn2Count >= Synergies.shardSyn2Quantity.Value && shardCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_SHARD"));
                }

                if (shardSyn1Count < Synergies.shardSyn1Quantity.Value || shardSyn2Count < Synergies.shardSyn2Quantity.Value)
                {
                    if (shardCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_SHARD"));
                    }
                }

                #endregion

                #region War
                // Example with quantities 3 and 3: counts of 3 and 4 grant war, and dropping the
                // first to 2 removes it on the next pass.
                int warCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_WAR"));
                int warSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.warSynergy1.Value));
                int warSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.warSynergy2.Value));
                if (warSyn1Count >= Synergies.warSyn1Quantity.Value && warSyn2Count >= Synergies.warSyn2Quantity.Value && warCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_WAR"));
                }

                if (warSyn1Count < Synergies.warSyn1Quantity.Value || warSyn2Count < Synergies.warSyn2Quantity.Value)
                {
                    if (warCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_WAR"));
                    }
                }

                #endregion

                #region Jellyfish
                // RemoveItem runs only when a jellyfish is held, so a shortfall with none held
                // leaves the inventory untouched.
                int jellyfishCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_JELLYFISH"));
                int jellyfishSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.jellyfishSynergy1.Value));
                int jellyfishSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.jellyfishSynergy2.Value));
                if (jellyfishSyn1Count >= Synergies.jellyfishSyn1Quantity.Value && jellyfishSyn2Count >= Synergies.jellyfishSyn2Quantity.Value && jellyfishCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_JELLYFISH"));
                }

                if (jellyfishSyn1Count < Synergies.jellyfishSyn1Quantity.Value || jellyfishSyn2Count < Synergies.jellyfishSyn2Quantity.Value)
                {
                    if (jellyfishCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_JELLYFISH"));
                    }
                }
                #endregion

                #region Bomb
                // This is the last block that follows the shared pattern of configured quantities
                // plus the synergy effect.
                int bombCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_BOMB"));
                int bombSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.bombSynergy1.Value));
                int bombSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.bombSynergy2.Value));
                if (bombSyn1Count >= Synergies.bombSyn1Quantity.Value && bombSyn2Count >= Synergies.bombSyn2Quantity.Value && bombCount == 0)
                {
                    Items.PlaySynergyEffect(body);
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_BOMB"));
                }

                if (bombSyn1Count < Synergies.bombSyn1Quantity.Value || bombSyn2Count < Synergies.bombSyn2Quantity.Value)
                {
                    if (bombCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_BOMB"));
                    }
                }
                #endregion

                #region Eyeball
                // Unlike the other blocks, the four ingredients have no configured quantities: one
                // of each is enough, and Utils.HasVoid must also return true for the inventory.
                // TransformBodyTyrant checks for the eyeball before switching the master to
                // SYBeholderBody.
                int eyeballCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"));
                int eyeballSyn1Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.eyeballSynergy1.Value));
                int eyeballSyn2Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.eyeballSynergy2.Value));
                int eyeballSyn3Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.eyeballSynergy3.Value));
                int eyeballSyn4Count = body.inventory.GetItemCount(ItemCatalog.FindItemIndex(Synergies.eyeballSynergy4.Value));
                if (eyeballSyn1Count > 0 && eyeballSyn2Count > 0 && eyeballSyn3Count > 0 && eyeballSyn4Count > 0 && Utils.HasVoid(body.inventory) && eyeballCount == 0)
                {
                    // No synergy effect is played for this grant, unlike every other grant in the
                    // method.
                    body.inventory.GiveItem(ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"));
                }

                // Losing any one of the four ingredients, or HasVoid returning false, removes one
                // eyeball. HasVoid is called again here rather than reusing the result from the
                // give test.
                if (eyeballSyn1Count <= 0 || eyeballSyn2Count <= 0 || eyeballSyn3Count <= 0 || eyeballSyn4Count <= 0 || !Utils.HasVoid(body.inventory))
                {
                    if (eyeballCount > 0)
                    {
                        body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"));
                    }
                }
                #endregion            
            }
        }


        void FixedUpdate()
        {
            
        }
    }
    #endregion
}
