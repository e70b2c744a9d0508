using RoR2;
using UnityEngine;
namespace Synergies
{
    /// <summary>
    /// Plain holder for an item's text tokens, model and ItemDef, with no behaviour of its own.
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
    }
}
