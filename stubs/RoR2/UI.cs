// Stand-in for Risk of Rain 2's HUD: the item bar that shows an inventory as icons, item icons
// with their tooltip providers, and the tooltip that shows a provider's title. Written for this
// project from what its callers need; not the game's code.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace RoR2.UI
{
    public class HGTextMeshProUGUI : TextMeshProUGUI
    {
    }

    public class TooltipProvider : MonoBehaviour
    {
        public string titleToken = "";
        public Color titleColor = Color.white;
    }

    public class TooltipController : MonoBehaviour
    {
        /// <summary>
        /// Only the title text and colour are filled in here; the game's tooltip also shows the
        /// provider's body text and sizes its panel to fit.
        /// </summary>
        public void SetTooltipProvider(TooltipProvider provider)
        {
            On.RoR2.UI.TooltipController.Chain_SetTooltipProvider((self, p) => self.SetTooltipProviderBody(p))(this, provider);
        }

        private void SetTooltipProviderBody(TooltipProvider newProvider)
        {
            Transform label = transform.Find("TooltipOffset/Panel/TitleRect/TitleLabel");
            HGTextMeshProUGUI text = label ? label.GetComponent<HGTextMeshProUGUI>() : null;
            if (text && newProvider)
            {
                text.text = Language.GetString(newProvider.titleToken);
                text.color = newProvider.titleColor;
            }
        }
    }

    public class ItemIcon : MonoBehaviour
    {
        public TooltipProvider tooltipProvider;
        public ItemIndex itemIndex = ItemIndex.None;
        public int itemCount;

        public void SetItemIndex(ItemIndex newItemIndex, int newItemCount)
        {
            On.RoR2.UI.ItemIcon.Chain_SetItemIndex((self, i, c) => self.SetItemIndexBody(i, c))(this, newItemIndex, newItemCount);
        }

        private void SetItemIndexBody(ItemIndex newItemIndex, int newItemCount)
        {
            itemIndex = newItemIndex;
            itemCount = newItemCount;
            ItemDef def = ItemCatalog.GetItemDef(newItemIndex);
            if (tooltipProvider && def)
            {
                tooltipProvider.titleToken = def.nameToken;
                ItemTierDef tierDef = ItemTierCatalog.GetItemTierDef(def.tier);
                tooltipProvider.titleColor = tierDef ? (Color)ColorCatalog.GetColor(tierDef.colorIndex) : Color.white;
            }
        }
    }

    // Shows an inventory's items, in the order they were picked up, hidden items left out.
    public class ItemInventoryDisplay : MonoBehaviour
    {
        public ItemIndex[] itemOrder = new ItemIndex[0];
        public int itemOrderCount;
        public int[] itemStacks = new int[0];
        public List<ItemIcon> itemIcons = new List<ItemIcon>();

        private Inventory inventory;

        public void SetSubscribedInventory(Inventory newInventory)
        {
            if (inventory == newInventory)
            {
                return;
            }
            if (inventory)
            {
                inventory.onInventoryChanged -= OnInventoryChanged;
            }
            inventory = newInventory;
            if (inventory)
            {
                inventory.onInventoryChanged += OnInventoryChanged;
            }
            OnInventoryChanged();
        }

        private void OnDestroy()
        {
            if (inventory)
            {
                inventory.onInventoryChanged -= OnInventoryChanged;
            }
        }

        private void OnInventoryChanged()
        {
            itemOrder = inventory ? inventory.itemAcquisitionOrder.ToArray() : new ItemIndex[0];
            itemOrderCount = itemOrder.Length;
            itemStacks = new int[ItemCatalog.itemCount];
            if (inventory)
            {
                for (int i = 0; i < itemStacks.Length; i++)
                {
                    itemStacks[i] = inventory.GetItemCount((ItemIndex)i);
                }
            }
            UpdateDisplay();
        }

        public void UpdateDisplay()
        {
            On.RoR2.UI.ItemInventoryDisplay.Chain_UpdateDisplay(self => self.UpdateDisplayBody())(this);
        }

        private void UpdateDisplayBody()
        {
            var visible = new List<ItemIndex>();
            for (int i = 0; i < itemOrderCount; i++)
            {
                ItemDef def = ItemCatalog.GetItemDef(itemOrder[i]);
                if (def && !def.hidden)
                {
                    visible.Add(itemOrder[i]);
                }
            }
            AllocateIcons(visible.Count);
            for (int i = 0; i < visible.Count; i++)
            {
                itemIcons[i].SetItemIndex(visible[i], itemStacks[(int)visible[i]]);
            }
        }

        /// <summary>
        /// New icons are bare objects holding only an icon and a tooltip provider, with no image,
        /// unlike the game, which instantiates its item icon prefab.
        /// </summary>
        public void AllocateIcons(int desiredItemCount)
        {
            while (itemIcons.Count > desiredItemCount)
            {
                ItemIcon last = itemIcons[itemIcons.Count - 1];
                itemIcons.RemoveAt(itemIcons.Count - 1);
                DestroyImmediate(last.gameObject);
            }
            while (itemIcons.Count < desiredItemCount)
            {
                var iconObject = new GameObject("ItemIcon");
                iconObject.transform.SetParent(transform, false);
                ItemIcon icon = iconObject.AddComponent<ItemIcon>();
                icon.tooltipProvider = iconObject.AddComponent<TooltipProvider>();
                itemIcons.Add(icon);
            }
        }
    }

    public class HUD : MonoBehaviour
    {
        public GameObject mainContainer;
        public CharacterMaster targetMaster;

        /// <summary>
        /// The body given to the hook chain is empty, so Awake does nothing beyond what the hooks
        /// do, while the game's HUD sets up its interface here.
        /// </summary>
        private void Awake()
        {
            On.RoR2.UI.HUD.Chain_Awake(self => { })(this);
        }

        private void Update()
        {
            On.RoR2.UI.HUD.Chain_Update(self => self.UpdateBody())(this);
        }

        // The main item bar follows the target's inventory.
        private void UpdateBody()
        {
            Transform bar = mainContainer ? mainContainer.transform.Find("MainUIArea/SpringCanvas/TopCenterCluster/ItemInventoryDisplayRoot/ItemInventoryDisplay") : null;
            ItemInventoryDisplay display = bar ? bar.GetComponent<ItemInventoryDisplay>() : null;
            if (display)
            {
                display.SetSubscribedInventory(targetMaster ? targetMaster.inventory : null);
            }
        }
    }
}
