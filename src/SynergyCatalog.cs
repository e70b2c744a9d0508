/*
 * Keeps a static registry of SynergyDef objects keyed by name. The two add methods fill it.
 * Callers can look up a def by name or by its synergy item, and can check whether an inventory
 * holds every required item count. Each lookup scans all stored values in enumeration order and
 * logs a warning when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RoR2;

namespace Synergies
{
    public class SynergyCatalog
    {
        protected internal static Dictionary<string, SynergyDef> SynergyDefList = new Dictionary<string, SynergyDef>();

        protected internal static Dictionary<string, SynergyDef> GetSynergyDefList()
        {
            return SynergyDefList;
        }

        /// <summary>
        /// Rejects a null def and a null or empty name. It also skips a name already held by any
        /// stored def's own name field, so a duplicate is logged instead of reaching
        /// Dictionary.Add.
        /// </summary>
        protected internal static void AddAddonSynergyDef(SynergyDef def)
        {
            if (def == null)
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}SynergyDef is null.");
                return;
            }
            if (string.IsNullOrEmpty(def.name))
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}SynergyDef doesn't have a name. Ignoring.");
                return;
            }

            for (int i = 0; i < SynergyDefList.Count; i++)
            {
                if (SynergyDefList.Values.ElementAt(i) != null && SynergyDefList.Values.ElementAt(i).name == def.name)
                {
                    Debug.LogWarning($"{Utils.SynergyDebugKey}SynergyDef name {{{def.name}}} already exists. Ignoring.");
                    return;
                }
            }

            SynergyDefList.Add(def.name, def);
        }

        /// <summary>
        /// Only a null def or a null name is rejected here. An empty name is accepted, and a key
        /// already in the dictionary makes Dictionary.Add throw ArgumentException.
        /// </summary>
        protected internal static void AddSynergyDef(SynergyDef def)
        {
            if (def == null)
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}SynergyDef is null.");
                return;
            }
            if (def.name == null)
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}SynergyDef doesn't have a name. Ignoring.");
                return;
            }

            SynergyDefList.Add(def.name, def);
        }

        public static SynergyDef GetSynergyDefByName(string name)
        {
            SynergyDef def = null;

            // Matches on each def's name field, not on the key. A later match overwrites an
            // earlier one, so the last match in enumeration order is returned.
            for (int i = 0; i < SynergyDefList.Count; i++)
            {
                if (SynergyDefList.Values.ElementAt(i) != null && SynergyDefList.Values.ElementAt(i).name == name)
                {
                    def = SynergyDefList.Values.ElementAt(i);
                }
            }

            if (def == null)
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}Could not find SynergyDef with name {{{name}}}.");
            }

            return def;
        }

        public static SynergyDef GetSynergyDefBySynergy(ItemDef item)
        {
            SynergyDef def = null;

            // Compares SynergyItem with ==, and the last match in enumeration order wins.
            for (int i = 0; i < SynergyDefList.Count; i++)
            {
                if (SynergyDefList.Values.ElementAt(i) != null && SynergyDefList.Values.ElementAt(i).SynergyItem == item)
                {
                    def = SynergyDefList.Values.ElementAt(i);
                }
            }

            if (def == null)
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}Could not find SynergyDef with Synergy {{{item.nameToken}}}.");
            }

            return def;
        }

        protected internal static bool HasRequiredItems(SynergyDef def, Inventory inv)
        {
            if (def == null)
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}Referenced SynergyDef is null.");
                return false;
            }
            if (def.RequiredItems == null)
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}Referenced SynergyDef.RequiredItems is null.");
                return false;
            }
            if (inv == null)
            {
                Debug.LogWarning($"{Utils.SynergyDebugKey}Referenced Inventory is null.");
                return false;
            }

            // Counts satisfied pairs and returns true once every pair is met. Example: with pairs
            // ("A",1) and ("B",3) and an inventory of 1 A and 3 B, pairsMet goes 1 then 2, so the
            // result is true. An empty list never enters the loop, so it returns false.
            int pairsMet = 0;

            for (int i = 0; i < def.RequiredItems.Count; i++)
            {
                // Resolves the item name through Utils.GetItemDef on every pass, and treats Item2
                // as the minimum count.
                if (inv.GetItemCount(Utils.GetItemDef(def.RequiredItems[i].Item1)) >= def.RequiredItems[i].Item2)
                    pairsMet += 1;

                if (pairsMet == def.RequiredItems.Count)
                    return true;
            }

            return false;
        }
    }
}
