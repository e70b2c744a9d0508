/*
 * Static helpers used across the mod: item lookups by name, inventory checks, searches for assets
 * and scene objects, and a revive routine. Each helper stands alone, and none keeps state between
 * calls.
 */
using System;
using System.Linq;
using R2API;
using R2API.Utils;
using RoR2;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

namespace Synergies
{
	public class Utils
	{
        public const string SynergyDebugKey = "[Synergies] ";

        public static bool ItemIsVisible(ItemIndex itemIndex)
        {
            ItemDef itemDef = ItemCatalog.GetItemDef(itemIndex);
            return itemDef != null && itemDef.hidden && itemDef.nameToken.Contains("ITEM_SY_");
        }

        public static GameObject CreateModel(GameObject main)
        {
            // Each named child must exist, because Transform.Find returns null for a missing name
            // and reading .gameObject from that throws. Unity carries out Destroy at the end of
            // the frame.
            UnityEngine.Object.Destroy(main.transform.Find("ModelBase").gameObject);
            UnityEngine.Object.Destroy(main.transform.Find("CameraPivot").gameObject);
            UnityEngine.Object.Destroy(main.transform.Find("AimOrigin").gameObject);
           
            // Returns the asset from the bundle itself, not an instance, and does not attach it to
            // main.
            return Synergies.MainAssetBundle.LoadAsset<GameObject>("beholdermdl");
        }

        public static bool HasVoid(Inventory inventory)
        {
            bool voidPickup = false;

            if (!inventory)
            {
                // A null inventory counts as holding no void item, and an empty one also ends with
                // false.
                return false;
            }

            // The first void item found ends the search, wherever it stands in the acquisition
            // order.
            for (int i = 0; i < inventory.itemAcquisitionOrder.Count; i++)
            {
                ItemDef itemDef = ItemCatalog.GetItemDef(inventory.itemAcquisitionOrder[i]);
                if (itemDef)
                {
                    // Any of the four void tiers counts as a void pickup.
                    if(itemDef.tier == ItemTier.VoidBoss || itemDef.tier == ItemTier.VoidTier1 || itemDef.tier == ItemTier.VoidTier2 || itemDef.tier == ItemTier.VoidTier3)
                    {
                        voidPickup = true;
                        break;
                    }
					else
					{						
						voidPickup = false;
					}
                }
            }
            return voidPickup;
        }

        public static Sprite LoadSprite(string name)
        {
            Sprite sprite = new UnityEngine.Sprite();
            Sprite bundleSprite = Synergies.MainAssetBundle.LoadAsset<Sprite>(name);

            if (bundleSprite)
            {
                sprite = bundleSprite;
            }
            return sprite;
        }

        public static void SynergyResurrect(CharacterMaster self)
        {
            // The body respawns where it died unless it was killed by an unsafe area. In that case
            // a safe spot near the death point is searched, and the death point is used again if
            // none is found.
            Vector3 respawnPosition = self.deathFootPosition;
            if (self.killedByUnsafeArea)
            {
                Vector3? safePosition = TeleportHelper.FindSafeTeleportDestination(self.deathFootPosition, self.bodyPrefab.GetComponent<CharacterBody>(), RoR2Application.rng);
                respawnPosition = safePosition ?? self.deathFootPosition;
            }

            // The respawn faces a random yaw, and 3 seconds of immunity follow.
            self.Respawn(respawnPosition, Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f));
            self.GetBody().AddTimedBuff(RoR2Content.Buffs.Immune, 3f);

            GameObject reviveEffect = UnityEngine.Resources.Load<GameObject>("Prefabs/Effects/HippoRezEffect");
            if (self.bodyInstanceObject)
            {
                EntityStateMachine[] components = self.bodyInstanceObject.GetComponents<EntityStateMachine>();
                foreach (EntityStateMachine entityStateMachine in components)
                {
                    // Each state machine on the body gets its main state as its initial state.
                    entityStateMachine.initialStateType = entityStateMachine.mainStateType;
                }
                if (reviveEffect)
                {
                    // The revive effect plays at the respawn point with the body's rotation and is
                    // sent to clients.
                    EffectManager.SpawnEffect(reviveEffect, new EffectData
                    {
                        origin = respawnPosition,
                        rotation = self.bodyInstanceObject.transform.rotation
                    }, true);
                }
            }
        }

		/// <summary>
		/// True once the summed stacks of items named in synergyList reach needed; needed of 0 or
		/// less returns true at the first listed item.
		/// </summary>
		public static bool HasSynergies(Inventory inv, int needed)
        {
			if(!inv)
			{
				return false;
			}

			int total = 0;
            // Walks every catalog index in order. Example: if the list names two items held at 2
            // and 1 and needed is 3, it returns true at the second item. With needed 4 it returns
            // false.
            for (ItemIndex itemIndex = 0; itemIndex < (ItemIndex)ItemCatalog.itemCount; itemIndex++)
            {
                if (Items.synergyList.Contains(ItemCatalog.GetItemDef(itemIndex).name))
                {
                    total += inv.GetItemCount(itemIndex);

                    if (total >= needed)
                    {
                        return true;
                    }
				}
			}
			return false;
        }

        public static GameObject FindInActiveObjectByName(string name)
        {
            // FindObjectsOfTypeAll returns loaded objects, including inactive ones and assets. The
            // hideFlags filter drops objects marked hidden. The first name match is returned and
            // null if there is none. With duplicate names, which one is returned depends on the
            // array order.
            Transform[] objs = Resources.FindObjectsOfTypeAll<Transform>();
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].hideFlags == HideFlags.None)
                {
                    if (objs[i].name == name)
                    {
                        return objs[i].gameObject;
                    }
                }
            }
            return null;
        }

        public static TMP_FontAsset FindFont(string name)
        {
            // The same name search as above, applied to TextMeshPro font assets.
            TMP_FontAsset[] objs = Resources.FindObjectsOfTypeAll<TMP_FontAsset>();
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].hideFlags == HideFlags.None)
                {
                    if (objs[i].name == name)
                    {
                        return objs[i];
                    }
                }
            }
            return null;
        }

        public static Material FindMaterial(string name)
        {
            // The same name search, applied to materials.
            Material[] objs = Resources.FindObjectsOfTypeAll<Material>();
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].hideFlags == HideFlags.None)
                {
                    if (objs[i].name == name)
                    {
                        return objs[i];
                    }
                }
            }
            return null;
        }

        public static string GetItemColor(string itemName)
        {
            Color itemColor = ColorCatalog.GetColor(ItemTierCatalog.GetItemTierDef(ItemCatalog.GetItemDef(ItemCatalog.FindItemIndex(itemName)).tier).colorIndex);
            // Item name leads to index, definition, tier, colour index and colour. The result is
            // RGBA hex with no leading '#', for example "FF0000FF" for opaque red.
            return ColorUtility.ToHtmlStringRGBA(itemColor);
        }

        public static ItemDef GetItemDef(string itemName)
        {
            ItemDef itemDef = ItemCatalog.GetItemDef(ItemCatalog.FindItemIndex(itemName));
            // Unity's boolean check also treats a destroyed definition as absent, so that case
            // returns null too.
            if (itemDef)
            {
                return itemDef;
            }
            return null;
        }
    }
}
