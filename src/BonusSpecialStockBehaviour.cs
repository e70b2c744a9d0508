using UnityEngine;
using RoR2;

namespace Synergies
{
    /// <summary>
    /// Adds extra charges to the special skill once someone holds ITEM_SY_POWERCELL.
    /// </summary>
    class BonusSpecialStockBehaviour : CharacterBody.ItemBehavior
    {
        private void FixedUpdate()
        {
            if (body && body.inventory)
            {
                // The item is looked up by its catalog name every physics tick.
                int itemCount = body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_POWERCELL"));
                if (itemCount > 0)
                {
                    // Stock is added only once, until the holder's count drops back to zero.
                    if (body.skillLocator && !givenBonusStock)
                    {
                        if (body.skillLocator.special)
                        {
                            givenBonusStock = true;
                            // This changes the shared skillDef asset, so every user of that skill
                            // gains the charges; with 2 items and a charge value of 1, it gains 2.
                            body.skillLocator.special.skillDef.baseMaxStock += itemCount * Synergies.cellCharge.Value;
                        }
                    }
                }
                else
                {
                    // With no items left, the flag clears and the next pickup adds stock again.
                    givenBonusStock = false;
                }
            }
        }

        /// <summary>
        /// Static, so one flag is shared by every instance of this behaviour.
        /// </summary>
        private static bool givenBonusStock;
    }
}
