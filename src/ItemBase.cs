using RoR2;
using R2API;
using UnityEngine;
namespace Synergies
{
    /// <summary>
    /// Holder for an item's text tokens, model and ItemDef; CreateItem builds the ItemDef from them.
    /// </summary>
    public class ItemBase
    {
        //Interal
        public string ItemName;
        public string ItemLangTokenName;
        public string ItemPickupDesc;
        public string ItemFullDescription;
        public string ItemLore;

        public GameObject ItemModel;
        public ItemDef ItemDef;

        /// <summary>
        /// Builds the hidden synergy-tier ItemDef from the fields above, registers its texts and
        /// adds it to the game's items.
        /// </summary>
        public void CreateItem()
        {
            ItemDef = ScriptableObject.CreateInstance<ItemDef>();
            ItemDef.name = "ITEM_SY_" + ItemLangTokenName;
            ItemDef.nameToken = "ITEM_SY_" + ItemLangTokenName + "_NAME";
            ItemDef.pickupToken = "ITEM_SY_" + ItemLangTokenName + "_PICKUP";
            ItemDef.descriptionToken = ItemFullDescription;
            ItemDef.loreToken = "ITEM_SY_" + ItemLangTokenName + "_LORE";
            ItemDef._itemTierDef = Items.SynergyTierDef;
            ItemDef.hidden = true;
            ItemDef.canRemove = false;
            ItemDef.pickupModelPrefab = ItemModel;

            LanguageAPI.Add(ItemDef.nameToken, ItemName);
            LanguageAPI.Add(ItemDef.pickupToken, ItemPickupDesc);
            LanguageAPI.Add(ItemDef.loreToken, ItemLore);
            ContentAddition.AddItemDef(ItemDef);
        }
    }
}
