// Stand-in for Risk of Rain 2's world: the run and its stages, the director that spawns from
// spawn cards, teleporter and boss groups, interactables, effects, chat, sounds and the game's
// utility helpers. Written for this project from what its callers need; not the game's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RoR2.ExpansionManagement;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public class Xoroshiro128Plus
    {
        private readonly System.Random random;

        public Xoroshiro128Plus(ulong seed)
        {
            // The seed is folded to 32 bits for System.Random, so seeds that fold to the same int
            // give the same values, and no seed reproduces the sequence of the game's
            // xoroshiro128+ generator.
            random = new System.Random((int)(seed ^ (seed >> 32)));
        }

        public float nextNormalizedFloat => (float)random.NextDouble();

        public float RangeFloat(float minInclusive, float maxExclusive) => minInclusive + (maxExclusive - minInclusive) * nextNormalizedFloat;
    }

    public static class RoR2Application
    {
        public static Xoroshiro128Plus rng = new Xoroshiro128Plus(0UL);
    }

    public class SceneDef : ScriptableObject
    {
        public string baseSceneName;
    }

    public class Run : MonoBehaviour
    {
        public static Run instance { get; private set; }

        // Expansions the run turns off; every other registered one is enabled.
        public readonly List<ExpansionDef> disabledExpansions = new List<ExpansionDef>();

        private void OnEnable()
        {
            instance = this;
        }

        private void OnDisable()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public bool IsExpansionEnabled(ExpansionDef expansionDef)
        {
            return expansionDef && ContentManager.expansionDefs.Contains(expansionDef) && !disabledExpansions.Contains(expansionDef);
        }
    }

    public class Stage : MonoBehaviour
    {
        public static Stage instance { get; private set; }

        public static event Action<Stage> onStageStartGlobal;

        public SceneDef sceneDef;

        private void OnEnable()
        {
            instance = this;
        }

        private void OnDisable()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        private void Start()
        {
            onStageStartGlobal?.Invoke(this);
        }
    }

    public class SpawnCard : ScriptableObject
    {
        public struct SpawnResult
        {
            public GameObject spawnedInstance;
            public bool success;
        }

        public GameObject prefab;
        public bool sendOverNetwork;
        public HullClassification hullSize;
        public Navigation.MapNodeGroup.GraphType nodeGraphType;
        public bool occupyPosition;

        // Interactables and objects are placed as they are; characters come with their master.
        public virtual SpawnResult DoSpawn(Vector3 position, Quaternion rotation, DirectorSpawnRequest spawnRequest)
        {
            GameObject spawned = UnityEngine.Object.Instantiate(prefab, position, rotation);
            if (sendOverNetwork)
            {
                NetworkServer.Spawn(spawned);
            }
            return new SpawnResult { spawnedInstance = spawned, success = true };
        }
    }

    public class InteractableSpawnCard : SpawnCard
    {
        public bool orientToFloor;
    }

    public class CharacterSpawnCard : SpawnCard
    {

        public override SpawnResult DoSpawn(Vector3 position, Quaternion rotation, DirectorSpawnRequest spawnRequest)
        {
            GameObject masterObject = UnityEngine.Object.Instantiate(prefab, position, rotation);
            CharacterMaster master = masterObject.GetComponent<CharacterMaster>();
            if (spawnRequest.teamIndexOverride.HasValue)
            {
                master.teamIndex = spawnRequest.teamIndexOverride.Value;
            }
            else if (spawnRequest.summonerBodyObject)
            {
                master.teamIndex = TeamComponent.GetObjectTeam(spawnRequest.summonerBodyObject);
            }
            master.SpawnBody(position, rotation);
            return new SpawnResult { spawnedInstance = masterObject, success = true };
        }
    }

    public class DirectorPlacementRule
    {
        public enum PlacementMode
        {
            Direct,
            Approximate,
            NearestNode,
            Random
        }

        public PlacementMode placementMode;
        public float minDistance;
        public float maxDistance;
        public Transform spawnOnTarget;
        public Vector3? position;

        public Vector3 targetPosition => spawnOnTarget ? spawnOnTarget.position : position ?? Vector3.zero;
    }

    public class DirectorSpawnRequest
    {
        public SpawnCard spawnCard;
        public DirectorPlacementRule placementRule;
        public Xoroshiro128Plus rng;
        public GameObject summonerBodyObject;
        public TeamIndex? teamIndexOverride;
        public Action<SpawnCard.SpawnResult> onSpawnedServer;

        public DirectorSpawnRequest(SpawnCard spawnCard, DirectorPlacementRule placementRule, Xoroshiro128Plus rng)
        {
            this.spawnCard = spawnCard;
            this.placementRule = placementRule;
            this.rng = rng;
        }
    }

    // Spawns from spawn cards on the flat ground near the rule's target, between its distances.
    public class DirectorCore : MonoBehaviour
    {
        private static DirectorCore _instance;

        public static DirectorCore instance => _instance ? _instance : (_instance = new GameObject("DirectorCore").AddComponent<DirectorCore>());

        // Half the stage's width, where a random placement may land.
        public float stageRadius = 100f;

        public GameObject TrySpawnObject(DirectorSpawnRequest directorSpawnRequest)
        {
            SpawnCard card = directorSpawnRequest.spawnCard;
            DirectorPlacementRule rule = directorSpawnRequest.placementRule;
            if (!card || !card.prefab)
            {
                return null;
            }
            Xoroshiro128Plus rng = directorSpawnRequest.rng ?? RoR2Application.rng;
            Vector3 position;
            if (rule.placementMode == DirectorPlacementRule.PlacementMode.Random)
            {
                position = new Vector3(rng.RangeFloat(-stageRadius, stageRadius), 0f, rng.RangeFloat(-stageRadius, stageRadius));
            }
            else if (rule.placementMode == DirectorPlacementRule.PlacementMode.Direct)
            {
                position = rule.targetPosition;
            }
            else
            {
                // Approximate and NearestNode both land on a random point of a circle at height 0
                // around the target. The card's hull size, graph type and occupyPosition are
                // ignored, whereas the game places spawns on navigation nodes.
                float angle = rng.RangeFloat(0f, 360f);
                float distance = rng.RangeFloat(rule.minDistance, Math.Max(rule.minDistance, rule.maxDistance));
                Vector3 target = rule.targetPosition;
                position = new Vector3(target.x, 0f, target.z) + Quaternion.Euler(0f, angle, 0f) * Vector3.forward * distance;
            }
            SpawnCard.SpawnResult result = card.DoSpawn(position, Quaternion.identity, directorSpawnRequest);
            directorSpawnRequest.onSpawnedServer?.Invoke(result);
            return result.spawnedInstance;
        }
    }

    public class TeleporterInteraction : MonoBehaviour
    {
        public static TeleporterInteraction instance { get; private set; }

        public bool isCharged;

        private void OnEnable()
        {
            instance = this;
        }

        private void OnDisable()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }

    public class BossGroup : MonoBehaviour
    {
        public static event Action<BossGroup> onBossGroupDefeatedServer;

        public readonly List<CharacterMaster> members = new List<CharacterMaster>();
        public bool defeated { get; private set; }

        // Raised once, on the server, when no member has a living body.
        private void FixedUpdate()
        {
            if (!defeated && members.Count > 0 && members.All(m => !m || !m.GetBody()))
            {
                defeated = true;
                onBossGroupDefeatedServer?.Invoke(this);
            }
        }
    }

    public class BarrelInteraction : MonoBehaviour
    {
        public string displayNameToken = "";
        public string contextToken = "";
        public int goldReward;
        public uint expReward;
        [SerializeField]
        private bool opened;

        public bool Networkopened
        {
            get => opened;
            set => opened = value;
        }

        public void OnInteractionBegin(Interactor activator)
        {
            On.RoR2.BarrelInteraction.Chain_OnInteractionBegin((self, a) => self.OnInteractionBeginBody(a))(this, activator);
        }

        private void OnInteractionBeginBody(Interactor activator)
        {
            if (opened)
            {
                return;
            }
            // Only gold is paid here; expReward is never granted, unlike the game's barrel, which
            // also gives experience.
            Networkopened = true;
            CharacterBody body = activator ? activator.GetComponent<CharacterBody>() : null;
            if (body && body.master)
            {
                body.master.GiveMoney((uint)goldReward);
            }
        }
    }

    public class InfiniteTowerSafeWardController : MonoBehaviour
    {
        public void RandomizeLocation(Xoroshiro128Plus rng)
        {
            On.RoR2.InfiniteTowerSafeWardController.Chain_RandomizeLocation((self, r) => self.RandomizeLocationBody(r))(this, rng);
        }

        private void RandomizeLocationBody(Xoroshiro128Plus rng)
        {
            transform.position = new Vector3(rng.RangeFloat(-50f, 50f), 0f, rng.RangeFloat(-50f, 50f));
        }
    }

    public class LocalUser
    {
        public CharacterMaster cachedMaster;

        public CharacterBody cachedBody => cachedMaster ? cachedMaster.GetBody() : null;
    }

    public static class LocalUserManager
    {
        private static readonly List<LocalUser> localUsers = new List<LocalUser>();

        public static readonly ReadOnlyCollection<LocalUser> readOnlyLocalUsersList = localUsers.AsReadOnly();

        public static LocalUser AddUser(CharacterMaster master)
        {
            var user = new LocalUser { cachedMaster = master };
            localUsers.Add(user);
            return user;
        }

        public static void ClearUsers()
        {
            localUsers.Clear();
        }
    }

    public class EffectData
    {
        public Vector3 origin;
        public Quaternion rotation = Quaternion.identity;
        public float scale = 1f;
    }

    public class EffectComponent : MonoBehaviour
    {
    }

    public static class EffectManager
    {
        public static readonly List<KeyValuePair<GameObject, EffectData>> spawned = new List<KeyValuePair<GameObject, EffectData>>();

        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit)
        {
            if (!effectPrefab)
            {
                return;
            }
            spawned.Add(new KeyValuePair<GameObject, EffectData>(effectPrefab, effectData));
            GameObject effect = UnityEngine.Object.Instantiate(effectPrefab, effectData.origin, effectData.rotation);
            // transmit is ignored, so nothing is sent to clients as it is in the game, and the
            // copy is destroyed after 2 seconds whatever the effect's own lifetime.
            UnityEngine.Object.Destroy(effect, 2f);
        }

        public static void SimpleEffect(GameObject effectPrefab, Vector3 position, Quaternion rotation, bool transmit)
        {
            SpawnEffect(effectPrefab, new EffectData { origin = position, rotation = rotation }, transmit);
        }

        public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject obj, string muzzleName, bool transmit)
        {
            ModelLocator modelLocator = obj ? obj.GetComponent<ModelLocator>() : null;
            ChildLocator childLocator = modelLocator && modelLocator.modelTransform ? modelLocator.modelTransform.GetComponent<ChildLocator>() : null;
            Transform muzzle = childLocator ? childLocator.FindChild(muzzleName) : null;
            Transform at = muzzle ? muzzle : obj.transform;
            SpawnEffect(effectPrefab, new EffectData { origin = at.position, rotation = at.rotation }, transmit);
        }
    }

    public static class Chat
    {
        public static readonly List<string> log = new List<string>();

        public static void AddMessage(string message)
        {
            log.Add(message);
        }
    }

    public static class Util
    {
        public static Quaternion QuaternionSafeLookRotation(Vector3 forward)
        {
            return forward.sqrMagnitude > float.Epsilon ? Quaternion.LookRotation(forward) : Quaternion.identity;
        }

        // A percent roll, with the master's luck as extra tries.
        public static bool CheckRoll(float percentChance, CharacterMaster effectOriginMaster = null)
        {
            // Negative luck counts as zero extra tries here, while in the game it makes the roll
            // harder. Positive luck adds tries: luck 2 gives 3 tries, so a 25% chance passes about
            // 58% of the time.
            int tries = 1 + (effectOriginMaster ? Math.Max(0, (int)effectOriginMaster.luck) : 0);
            for (int i = 0; i < tries; i++)
            {
                if (UnityEngine.Random.Range(0f, 100f) < percentChance)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool HasEffectiveAuthority(NetworkIdentity networkIdentity)
        {
            // This stub always returns true for any identity, even null, whereas the game checks
            // whether this side has network authority over the object.
            return true;
        }

        public static uint PlaySound(string soundString, GameObject gameObject)
        {
            return AkSoundEngine.PostEvent(soundString, gameObject);
        }
    }

    public static class TeleportHelper
    {
        // The nearest ground point to where a body may safely stand.
        public static Vector3? FindSafeTeleportDestination(Vector3 characterFootPosition, CharacterBody characterBodyOrPrefabComponent, Xoroshiro128Plus rng)
        {
            // Ignores the body and rng and never returns null: it just drops the point to height
            // 0. The game searches the node graph for a free spot and can give null.
            return new Vector3(characterFootPosition.x, 0f, characterFootPosition.z);
        }
    }

    public static class LegacyResourcesAPI
    {
        public static T Load<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(path);
        }
    }
}

namespace RoR2.Navigation
{
    public class MapNodeGroup : MonoBehaviour
    {
        public enum GraphType
        {
            Ground
        }
    }
}

// The game's sound engine: posted events get playing ids, which can be stopped.
public static class AkSoundEngine
{
    private static uint nextPlayingId = 1;

    public static readonly List<KeyValuePair<uint, object>> posted = new List<KeyValuePair<uint, object>>();
    public static readonly HashSet<uint> playing = new HashSet<uint>();

    public static uint PostEvent(uint eventId, GameObject gameObject)
    {
        return Post(eventId);
    }

    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        return Post(eventName);
    }

    private static uint Post(object soundEvent)
    {
        // Every post gets a new nonzero id, even for an unknown event, whereas Wwise returns 0
        // when a post fails. Nothing stops on its own, so an id stays in playing until
        // StopPlayingID.
        uint id = nextPlayingId++;
        posted.Add(new KeyValuePair<uint, object>(id, soundEvent));
        playing.Add(id);
        return id;
    }

    public static void StopPlayingID(uint playingId)
    {
        playing.Remove(playingId);
    }
}
