// Stand-in for Risk of Rain 2's content definitions and catalogs (items, tiers, colours, buffs,
// equipment, bodies, masters, survivors, skills, expansions, language). Content registered through
// R2API lands in ContentManager; ItemCatalog.Init builds the item indexes from the vanilla items
// and the added ones. Written for this project from what its callers need; not the game's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RoR2.ExpansionManagement;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public enum ItemIndex
    {
        None = -1
    }

    public enum ItemTier
    {
        Tier1,
        Tier2,
        Tier3,
        Lunar,
        Boss,
        NoTier,
        VoidTier1,
        VoidTier2,
        VoidTier3,
        VoidBoss
    }

    public enum BuffIndex
    {
        None = -1
    }

    public enum EquipmentIndex
    {
        None = -1
    }

    public enum HullClassification
    {
        Human,
        Golem
    }

    public class ItemDef : ScriptableObject
    {
        public ItemIndex itemIndex = ItemIndex.None;
        public string nameToken;
        public string pickupToken;
        public string descriptionToken;
        public string loreToken;
        public ItemTierDef _itemTierDef;
        public ItemTier deprecatedTier;
        public bool hidden;
        public bool canRemove = true;
        public Sprite pickupIconSprite;
        public GameObject pickupModelPrefab;

        public ItemTier tier
        {
            get => _itemTierDef ? _itemTierDef.tier : deprecatedTier;
            set
            {
                _itemTierDef = null;
                deprecatedTier = value;
            }
        }
    }

    public class ItemTierDef : ScriptableObject
    {
        public enum PickupRules
        {
            Default
        }

        public ItemTier tier;
        public Texture bgIconTexture;
        public ColorCatalog.ColorIndex colorIndex;
        public bool isDroppable = true;
        public bool canScrap = true;
        public bool canRestack = true;
        public PickupRules pickupRules;
    }

    public class BuffDef : ScriptableObject
    {
        public BuffIndex buffIndex = BuffIndex.None;
        public Sprite iconSprite;
        public Color buffColor = Color.white;
        public bool canStack;
        public bool isDebuff;
        public EliteDef eliteDef;
    }

    public class EliteDef : ScriptableObject
    {
    }

    public class EquipmentDef : ScriptableObject
    {
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
        public float cooldown = 45f;
    }

    public class UnlockableDef : ScriptableObject
    {
    }

    public class SurvivorDef : ScriptableObject
    {
        public string cachedName;
        public UnlockableDef unlockableDef;
        public string descriptionToken;
        public string outroFlavorToken;
        public Color primaryColor;
        public GameObject bodyPrefab;
        public GameObject displayPrefab;
        public float desiredSortPosition;
        public bool hidden;
    }

    // Where added content waits; the catalogs read it.
    public static class ContentManager
    {
        public static readonly List<ItemDef> itemDefs = new List<ItemDef>();
        public static readonly List<ItemTierDef> itemTierDefs = new List<ItemTierDef>();
        public static readonly List<BuffDef> buffDefs = new List<BuffDef>();
        public static readonly List<EquipmentDef> equipmentDefs = new List<EquipmentDef>();
        public static readonly List<GameObject> bodyPrefabs = new List<GameObject>();
        public static readonly List<GameObject> masterPrefabs = new List<GameObject>();
        public static readonly List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
        public static readonly List<SkillDef> skillDefs = new List<SkillDef>();
        public static readonly List<SkillFamily> skillFamilies = new List<SkillFamily>();
        public static readonly List<ExpansionDef> expansionDefs = new List<ExpansionDef>();
        public static readonly List<GameObject> effectPrefabs = new List<GameObject>();
        public static readonly List<GameObject> projectilePrefabs = new List<GameObject>();
        public static readonly List<GameObject> networkedObjectPrefabs = new List<GameObject>();
        public static readonly List<Type> entityStateTypes = new List<Type>();

        public static bool Add<T>(List<T> list, T content)
        {
            if (content == null || list.Contains(content))
            {
                return false;
            }
            list.Add(content);
            if (content is BuffDef buffDef)
            {
                buffDef.buffIndex = (BuffIndex)(buffDefs.Count - 1);
            }
            if (content is EquipmentDef equipmentDef)
            {
                equipmentDef.equipmentIndex = (EquipmentIndex)(equipmentDefs.Count - 1);
            }
            return true;
        }
    }

    public static class ItemCatalog
    {
        private static ItemDef[] itemDefs = new ItemDef[0];
        private static readonly Dictionary<string, ItemIndex> itemNameToIndex = new Dictionary<string, ItemIndex>();
        private static readonly Stack<ItemIndex[]> orderBuffers = new Stack<ItemIndex[]>();

        public static int itemCount => itemDefs.Length;

        public static ReadOnlyCollection<ItemDef> allItemDefs => Array.AsReadOnly(itemDefs);

        // The game's catalog start: indexes every item registered so far.
        public static void Init()
        {
            On.RoR2.ItemCatalog.Chain_Init(InitBody)();
        }

        private static void InitBody()
        {
            itemDefs = ContentManager.itemDefs.ToArray();
            itemNameToIndex.Clear();
            for (int i = 0; i < itemDefs.Length; i++)
            {
                itemDefs[i].itemIndex = (ItemIndex)i;
                itemNameToIndex[itemDefs[i].name] = (ItemIndex)i;
            }
            orderBuffers.Clear();
        }

        public static ItemDef GetItemDef(ItemIndex itemIndex)
        {
            int i = (int)itemIndex;
            return i >= 0 && i < itemDefs.Length ? itemDefs[i] : null;
        }

        public static ItemIndex FindItemIndex(string itemName)
        {
            return itemName != null && itemNameToIndex.TryGetValue(itemName, out ItemIndex index) ? index : ItemIndex.None;
        }

        public static ItemIndex[] RequestItemOrderBuffer()
        {
            return orderBuffers.Count > 0 ? orderBuffers.Pop() : new ItemIndex[itemCount];
        }

        public static void ReturnItemOrderBuffer(ItemIndex[] buffer)
        {
            if (buffer.Length == itemCount)
            {
                orderBuffers.Push(buffer);
            }
        }
    }

    public static class ItemTierCatalog
    {
        public static ItemTierDef GetItemTierDef(ItemTier itemTier)
        {
            return ContentManager.itemTierDefs.LastOrDefault(t => t.tier == itemTier);
        }
    }

    public static class ColorCatalog
    {
        public enum ColorIndex
        {
            Tier1Item,
            Tier2Item,
            Tier3Item,
            LunarItem,
            Blood,
            BossItem,
            VoidItem
        }

        private static readonly Color32[] colors =
        {
            new Color32(255, 255, 255, 255),
            new Color32(119, 255, 23, 255),
            new Color32(231, 84, 58, 255),
            new Color32(48, 127, 255, 255),
            new Color32(206, 0, 0, 255),
            new Color32(255, 235, 4, 255),
            new Color32(237, 127, 205, 255),
        };

        public static Color32 GetColor(ColorIndex colorIndex)
        {
            int i = (int)colorIndex;
            return i >= 0 && i < colors.Length ? colors[i] : new Color32(255, 255, 255, 255);
        }
    }

    public static class BuffCatalog
    {
        public static int buffCount => ContentManager.buffDefs.Count;

        public static BuffDef GetBuffDef(BuffIndex buffIndex)
        {
            int i = (int)buffIndex;
            return i >= 0 && i < ContentManager.buffDefs.Count ? ContentManager.buffDefs[i] : null;
        }
    }

    public static class EquipmentCatalog
    {
        public static EquipmentDef GetEquipmentDef(EquipmentIndex equipmentIndex)
        {
            int i = (int)equipmentIndex;
            return i >= 0 && i < ContentManager.equipmentDefs.Count ? ContentManager.equipmentDefs[i] : null;
        }

        public static EquipmentIndex FindEquipmentIndex(string equipmentName)
        {
            EquipmentDef def = ContentManager.equipmentDefs.FirstOrDefault(e => e.name == equipmentName);
            return def ? def.equipmentIndex : EquipmentIndex.None;
        }
    }

    public static class BodyCatalog
    {
        public static GameObject FindBodyPrefab(string bodyName)
        {
            return ContentManager.bodyPrefabs.LastOrDefault(b => b && b.name == bodyName);
        }
    }

    public static class MasterCatalog
    {
        public static GameObject FindMasterPrefab(string masterName)
        {
            return ContentManager.masterPrefabs.LastOrDefault(m => m && m.name == masterName);
        }
    }

    public static class SurvivorCatalog
    {
        public static SurvivorDef FindSurvivorDefFromBody(GameObject bodyPrefab)
        {
            return ContentManager.survivorDefs.FirstOrDefault(s => s.bodyPrefab == bodyPrefab);
        }
    }

    public static class ViewablesCatalog
    {
        public class Node
        {
            /// <summary>
            /// The constructor body is empty in this stub, so a node keeps none of its arguments;
            /// the game's Node records its name, folder flag and parent, and attaches itself to
            /// that parent.
            /// </summary>
            public Node(string name, bool isFolder, Node parent = null)
            {
            }
        }
    }

    // The game's strings, in English.
    public class Language
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string token)
        {
            return token != null && strings.TryGetValue(token, out string value) ? value : token;
        }

        public static void SetString(string token, string value)
        {
            strings[token] = value;
        }
    }
}

namespace RoR2.ExpansionManagement
{
    public class ExpansionDef : ScriptableObject
    {
        public string nameToken;
        public string descriptionToken;
    }
}
