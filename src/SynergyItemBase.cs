using RoR2;
using UnityEngine;
using R2API;

namespace Synergies
{
    public partial class SynergyItemBase
    {
        /// <summary>
        /// Builds the item through ItemBase, registers its texts, and adds its SynergyDef to the
        /// catalog. Only pair synergies go into Items.synergyList, so the Crown counts them and
        /// neither itself nor the Eyeball.
        /// </summary>
        public void CreateSynergyItem()
        {
            ItemBase item = new ItemBase
            {
                ItemName = ItemName,
                ItemLangTokenName = ItemLangTokenName,
                ItemPickupDesc = ItemFullDesc,
                ItemFullDescription = "ITEM_SY_" + ItemLangTokenName + "_DESCRIPTION",
                ItemLore = "",
            };
            item.CreateItem();
            item.ItemDef.pickupIconSprite = sprite;

            // CreateDescTokens reads the effect text back from this token.
            LanguageAPI.Add("ITEM_SY_" + ItemLangTokenName + "_FULL_DESCRIPTION", ItemFullDesc);

            SynergyDef def = ScriptableObject.CreateInstance<SynergyDef>();
            def.name = item.ItemDef.name;
            def.SynergyItem = item.ItemDef;
            if (RequiredItems != null)
            {
                def.RequiredItems = RequiredItems;
                Items.synergyList.Add(item.ItemDef.name);
            }
            SynergyCatalog.AddSynergyDef(def);

            if (useCustomDesc)
            {
                SynergyItems.descIgnoreList.Add(item.ItemDef.nameToken);
            }
        }
    }
}
