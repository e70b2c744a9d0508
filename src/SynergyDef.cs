/*
 * Holds a synergy's result item and the item-name and minimum-count pairs it requires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RoR2;

namespace Synergies
{
    public class SynergyDef : ScriptableObject
    {
        public ItemDef SynergyItem;
        public List<Tuple<string, int>> RequiredItems = new List<Tuple<string, int>>();
    }
}
