/*
 * Two item behaviours change a master's body while it holds a marker item: ITEM_SY_EYEBALL leads
 * to SYBeholderBody and ITEM_SY_CROWN to SynergiesKingBody. While enabled, each hooks
 * CharacterMaster.OnInventoryChanged to recompute luck and set up gummy clones, and removes the
 * hook on disable. The body checks run every physics step, on the server only.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using R2API;
using R2API.Utils;

namespace Synergies
{
    #region TransformBodyTyrant
    class TransformBodyTyrant : CharacterBody.ItemBehavior
    {
        void OnEnable()
        {
            On.RoR2.CharacterMaster.OnInventoryChanged += CharacterMaster_OnInventoryChanged;
        }

        /// <summary>
        /// The On hook is static, so this runs for every master's inventory change, and orig is not
        /// invoked. Luck restarts at zero each time: 3 Clover and 1 LunarBadLuck give luck 2.
        /// </summary>
        private void CharacterMaster_OnInventoryChanged(On.RoR2.CharacterMaster.orig_OnInventoryChanged orig, CharacterMaster self)
        {
            self.luck = 0f;
            self.luck += self.inventory.GetItemCount(RoR2Content.Items.Clover);
            self.luck -= self.inventory.GetItemCount(RoR2Content.Items.LunarBadLuck);
            self.SetUpGummyClone();
        }

        void OnDisable()
        {
            On.RoR2.CharacterMaster.OnInventoryChanged -= CharacterMaster_OnInventoryChanged;
        }

        void FixedUpdate()
        {
            // Skipping masters already on the King body lets the crown's body win when both items
            // are held. The prefab checks also stop a repeat transform on every step.
            if (this.body && this.body.inventory && body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL")) > 0 
                && this.body.master.bodyPrefab != BodyCatalog.FindBodyPrefab("SYBeholderBody") && this.body.master.bodyPrefab != BodyCatalog.FindBodyPrefab("SynergiesKingBody") && NetworkServer.active)
            {         
                this.body.master.TransformBody("SYBeholderBody");
            }
        }
    }
    #endregion

    #region TransformBodyKing
    class TransformBodyKing : CharacterBody.ItemBehavior
    {
        void OnEnable()
        {
            On.RoR2.CharacterMaster.OnInventoryChanged += CharacterMaster_OnInventoryChanged;
        }

        private void CharacterMaster_OnInventoryChanged(On.RoR2.CharacterMaster.orig_OnInventoryChanged orig, CharacterMaster self)
        {
            // Same arithmetic as the Tyrant hook, with the luck field read and written through
            // reflection helpers.
            self.SetFieldValue("luck", 0f);
            self.SetFieldValue("luck", self.GetFieldValue<float>("luck") + self.inventory.GetItemCount(RoR2Content.Items.Clover));
            self.SetFieldValue("luck", self.GetFieldValue<float>("luck") - self.inventory.GetItemCount(RoR2Content.Items.LunarBadLuck));
            self.SetUpGummyClone();
        }

        void OnDisable()
        {
            On.RoR2.CharacterMaster.OnInventoryChanged -= CharacterMaster_OnInventoryChanged;
        }

        void FixedUpdate()
        {
            if (body && body.inventory && body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_CROWN")) > 0 && this.body.master.bodyPrefab != BodyCatalog.FindBodyPrefab("SynergiesKingBody") && NetworkServer.active)
            {
                this.body.master.TransformBody("SynergiesKingBody");
            }
        }
    }
    #endregion
}
