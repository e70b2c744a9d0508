using UnityEngine;
using RoR2;

namespace Synergies
{
    /// <summary>
    /// Gives its body's special skill extra charges once it holds ITEM_SY_POWERCELL.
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
                            // Only this body's special gains the charges; with 2 items and a charge
                            // value of 1, it gains 2. Losing the cell sets them back to zero.
                            body.skillLocator.special.SetBonusStockFromBody(itemCount * Synergies.cellCharge.Value);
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
        /// One flag per behaviour, so each holder gets its own charges.
        /// </summary>
        private bool givenBonusStock;
    }
}
