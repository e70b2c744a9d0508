// Stand-in for R2API (the modding API): language tokens, prefab clones, content registration into
// the game stand-in's catalogs, modded damage types, stat hooks, skins and deployable slots.
// Written for this project from what its callers need; not R2API's code.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EntityStates;
using RoR2;
using RoR2.ExpansionManagement;
using RoR2.Skills;
using UnityEngine;

namespace R2API
{
    public static class LanguageAPI
    {
        public static void Add(string key, string value)
        {
            Language.SetString(key, value);
        }
    }

    public static class PrefabAPI
    {
        // The copy is kept out of the running world, as a prefab.
        public static GameObject InstantiateClone(GameObject g, string nameToSet, bool registerNetwork = true)
        {
            // registerNetwork is ignored in this stub, so the clone is never registered for
            // networking; R2API registers the clone as a network prefab when registerNetwork is
            // true.
            GameObject clone = UnityEngine.Object.Instantiate(g, Engine.PrefabRoot);
            clone.name = nameToSet;
            return clone;
        }
    }

    public static class ContentAddition
    {
        public static bool AddItemDef(ItemDef itemDef) => ContentManager.Add(ContentManager.itemDefs, itemDef);
        public static bool AddItemTierDef(ItemTierDef itemTierDef) => ContentManager.Add(ContentManager.itemTierDefs, itemTierDef);
        public static bool AddBuffDef(BuffDef buffDef) => ContentManager.Add(ContentManager.buffDefs, buffDef);
        public static bool AddBody(GameObject bodyPrefab) => ContentManager.Add(ContentManager.bodyPrefabs, bodyPrefab);
        public static bool AddMaster(GameObject masterPrefab) => ContentManager.Add(ContentManager.masterPrefabs, masterPrefab);
        public static bool AddSurvivorDef(SurvivorDef survivorDef) => ContentManager.Add(ContentManager.survivorDefs, survivorDef);
        public static bool AddSkillDef(SkillDef skillDef) => ContentManager.Add(ContentManager.skillDefs, skillDef);
        public static bool AddSkillFamily(SkillFamily skillFamily) => ContentManager.Add(ContentManager.skillFamilies, skillFamily);
        public static bool AddExpansionDef(ExpansionDef expansionDef) => ContentManager.Add(ContentManager.expansionDefs, expansionDef);
        public static bool AddEffect(GameObject effect) => ContentManager.Add(ContentManager.effectPrefabs, effect);
        public static bool AddProjectile(GameObject projectile) => ContentManager.Add(ContentManager.projectilePrefabs, projectile);
        public static bool AddNetworkedObject(GameObject networkedObject) => ContentManager.Add(ContentManager.networkedObjectPrefabs, networkedObject);

        public static SerializableEntityStateType AddEntityState<T>(out bool wasAdded) where T : EntityState
        {
            wasAdded = ContentManager.Add(ContentManager.entityStateTypes, typeof(T));
            return new SerializableEntityStateType(typeof(T));
        }
    }

    public static class DamageAPI
    {
        public struct ModdedDamageType : IEquatable<ModdedDamageType>
        {
            internal int index;

            public bool Equals(ModdedDamageType other) => index == other.index;
            public override bool Equals(object obj) => obj is ModdedDamageType other && Equals(other);
            public override int GetHashCode() => index;
        }

        private static int reserved;
        private static readonly ConditionalWeakTable<DamageInfo, HashSet<int>> types = new ConditionalWeakTable<DamageInfo, HashSet<int>>();

        public static ModdedDamageType ReserveDamageType()
        {
            return new ModdedDamageType { index = ++reserved };
        }

        public static void AddModdedDamageType(this DamageInfo damageInfo, ModdedDamageType damageType)
        {
            types.GetOrCreateValue(damageInfo).Add(damageType.index);
        }

        public static bool HasModdedDamageType(this DamageInfo damageInfo, ModdedDamageType damageType)
        {
            return types.TryGetValue(damageInfo, out HashSet<int> set) && set.Contains(damageType.index);
        }

        // Carries modded damage types on a projectile or attack prefab; its hits get them.
        public class ModdedDamageTypeHolderComponent : MonoBehaviour
        {
            [SerializeField]
            private List<int> held = new List<int>();

            public void Add(ModdedDamageType damageType)
            {
                if (!held.Contains(damageType.index))
                {
                    held.Add(damageType.index);
                }
            }

            public void CopyTo(DamageInfo damageInfo)
            {
                foreach (int index in held)
                {
                    damageInfo.AddModdedDamageType(new ModdedDamageType { index = index });
                }
            }
        }
    }

    public static class RecalculateStatsAPI
    {
        public class StatHookEventArgs : EventArgs
        {
            public float armorAdd;
            public float cooldownMultAdd;
            public float damageMultAdd;
            public float moveSpeedMultAdd;
            public float healthMultAdd;
            public float baseShieldAdd;
        }

        public delegate void StatHookEventHandler(CharacterBody sender, StatHookEventArgs args);

        public static event StatHookEventHandler GetStatCoefficients;

        // Called by the game stand-in's CharacterBody.RecalculateStats.
        public static StatHookEventArgs Collect(CharacterBody body)
        {
            var args = new StatHookEventArgs();
            GetStatCoefficients?.Invoke(body, args);
            return args;
        }
    }

    public static class LoadoutAPI
    {
        public struct SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public Sprite Icon;
            public string NameToken;
            public UnlockableDef UnlockableDef;
            public GameObject RootObject;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
            public string Name;
        }

        public static SkinDef CreateNewSkinDef(SkinDefInfo skin)
        {
            // Only Name reaches the new SkinDef in this stub; R2API's version also copies the
            // info's base skins, icon, name token, unlockable, root object, renderer infos and
            // replacement arrays into it.
            SkinDef skinDef = ScriptableObject.CreateInstance<SkinDef>();
            skinDef.name = skin.Name;
            return skinDef;
        }

        public static Sprite CreateSkinIcon(Color top, Color right, Color bottom, Color left)
        {
            // The texture is left unpainted in this stub, so the four colours only show up in the
            // sprite's name; R2API draws them into the icon's texture.
            var texture = new Texture2D(2, 2);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            sprite.name = "SkinIcon " + ColorUtility.ToHtmlStringRGB(top) + ColorUtility.ToHtmlStringRGB(right) + ColorUtility.ToHtmlStringRGB(bottom) + ColorUtility.ToHtmlStringRGB(left);
            return sprite;
        }
    }

    public static class DeployableAPI
    {
        public delegate int GetDeployableSameSlotLimit(CharacterMaster self, int deployableCountMultiplier);

        private static readonly List<GetDeployableSameSlotLimit> limits = new List<GetDeployableSameSlotLimit>();

        public static DeployableSlot RegisterDeployableSlot(GetDeployableSameSlotLimit getDeployableSameSlotLimit)
        {
            // The callbacks stored here are never read again in this stub, so a registered slot
            // has no limit; R2API calls them to get the slot's same-slot limit.
            limits.Add(getDeployableSameSlotLimit);
            return (DeployableSlot)((int)DeployableSlot.Count + limits.Count - 1);
        }
    }
}

namespace R2API.Utils
{
    public static class Reflection
    {
        private const System.Reflection.BindingFlags AllInstance = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

        private static System.Reflection.FieldInfo FindField(Type type, string fieldName)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo field = t.GetField(fieldName, AllInstance | System.Reflection.BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(type.FullName, fieldName);
        }

        public static T GetFieldValue<T>(this object instance, string fieldName)
        {
            return (T)FindField(instance.GetType(), fieldName).GetValue(instance);
        }

        public static void SetFieldValue<TValue>(this object instance, string fieldName, TValue value)
        {
            FindField(instance.GetType(), fieldName).SetValue(instance, value);
        }
    }
}
