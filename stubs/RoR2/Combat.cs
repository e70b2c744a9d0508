// Stand-in for Risk of Rain 2's combat: damage, hurt boxes, blast, bullet and overlap attacks,
// sphere searches, damage over time, fire trails and the global hit and death events. Characters
// are points at their hurt boxes; the world is the flat ground of the Unity stand-in. Written for
// this project from what its callers need; not the game's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2
{
    /// <summary>
    /// Imitates the game's combat types over a flat world in which each hurt box counts as a single
    /// point. Blast, bullet and overlap attacks pick targets from HurtBox's list of enabled boxes
    /// on living enemy characters. They build one DamageInfo per target and pass it to
    /// GlobalEventManager.DealHit, which applies the damage and then runs the hit hook only if the
    /// hit was not rejected. DotController and DamageTrail tick in FixedUpdate and call TakeDamage
    /// directly, so their damage raises no hit event. SphereSearch is a call chain where
    /// RefreshCandidates must come first, since each later step only filters or sorts the list it
    /// left.
    /// </summary>
    [Flags]
    public enum DamageType
    {
        Generic = 0,
        BypassArmor = 2,
        SlowOnHit = 8,
        Stun1s = 16,
        IgniteOnHit = 32,
        PoisonOnHit = 64,
        BypassBlock = 128,
        DoT = 256,
        PercentIgniteOnHit = 512
    }

    public enum DamageColorIndex
    {
        Default,
        Item,
        DeathMark
    }

    public enum ProcType
    {
        HealOnHit,
        RepeatHeal,
        FatalHeal
    }

    public struct ProcChainMask
    {
        public uint mask;

        public void AddProc(ProcType procType)
        {
            mask |= 1u << (int)procType;
        }

        public bool HasProc(ProcType procType)
        {
            return (mask & (1u << (int)procType)) != 0;
        }
    }

    public enum AttackerFiltering
    {
        Default
    }

    public class DamageInfo
    {
        public float damage;
        public bool crit;
        public GameObject attacker;
        public GameObject inflictor;
        public Vector3 position;
        public Vector3 force;
        public bool rejected;
        public ProcChainMask procChainMask;
        public float procCoefficient = 1f;
        public DamageType damageType;
        public DamageColorIndex damageColorIndex;
    }

    public class DamageReport
    {
        public readonly DamageInfo damageInfo;

        public DamageReport(DamageInfo damageInfo)
        {
            this.damageInfo = damageInfo;
            attacker = damageInfo.attacker;
            attackerBody = attacker ? attacker.GetComponent<CharacterBody>() : null;
        }

        public GameObject attacker { get; }
        public CharacterBody attackerBody { get; }
    }

    public class GlobalEventManager : MonoBehaviour
    {
        private static GlobalEventManager _instance;

        public static GlobalEventManager instance => _instance ? _instance : (_instance = new GameObject("GlobalEventManager").AddComponent<GlobalEventManager>());

        public static event Action<DamageReport> onCharacterDeathGlobal;

        public static void RaiseCharacterDeath(DamageReport damageReport)
        {
            onCharacterDeathGlobal?.Invoke(damageReport);
        }

        // The game calls this after a hit lands.
        public void OnHitEnemy(DamageInfo damageInfo, GameObject victim)
        {
            // Only the hook chain runs here, around an empty body; in the game this method applies
            // the attacker's on-hit item effects.
            On.RoR2.GlobalEventManager.Chain_OnHitEnemy((self, info, v) => { })(this, damageInfo, victim);
        }

        // Deals a hit to a victim as the game's attacks do, then raises the hit event.
        public static void DealHit(HealthComponent victim, DamageInfo damageInfo)
        {
            if (!victim || !victim.alive)
            {
                return;
            }
            victim.TakeDamage(damageInfo);
            if (!damageInfo.rejected)
            {
                instance.OnHitEnemy(damageInfo, victim.gameObject);
            }
        }
    }

    public class HurtBox : MonoBehaviour
    {
        public enum DamageModifier
        {
            Normal
        }

        // How far from a line a hurt box may stand and still be struck by it.
        public const float hullRadius = 1f;

        private static readonly List<HurtBox> enabledHurtBoxes = new List<HurtBox>();

        public HealthComponent healthComponent;
        public bool isBullseye;
        public DamageModifier damageModifier;
        public HurtBoxGroup hurtBoxGroup;
        public short indexInGroup = -1;

        public TeamIndex teamIndex => healthComponent && healthComponent.body && healthComponent.body.teamComponent ? healthComponent.body.teamComponent.teamIndex : TeamIndex.None;

        private void OnEnable()
        {
            enabledHurtBoxes.Add(this);
        }

        private void OnDisable()
        {
            enabledHurtBoxes.Remove(this);
        }

        // The hurt boxes of living characters that an attacker's team may hit.
        public static IEnumerable<HurtBox> Enemies(TeamIndex attackerTeam)
        {
            TeamMask enemies = TeamMask.GetEnemyTeams(attackerTeam);
            return enabledHurtBoxes.ToArray().Where(h => h && h.healthComponent && h.healthComponent.alive && (attackerTeam == TeamIndex.None || enemies.HasTeam(h.teamIndex)));
        }

        // One hurt box a character, the nearest first.
        public static List<HurtBox> DistinctByEntity(IEnumerable<HurtBox> hurtBoxes, Vector3 from)
        {
            return hurtBoxes.OrderBy(h => (h.transform.position - from).sqrMagnitude).GroupBy(h => h.healthComponent).Select(g => g.First()).ToList();
        }
    }

    public class HurtBoxGroup : MonoBehaviour
    {
        public HurtBox[] hurtBoxes = new HurtBox[0];
        public HurtBox mainHurtBox;
        public int bullseyeCount;
    }

    public class HitBox : MonoBehaviour
    {
    }

    public class HitBoxGroup : MonoBehaviour
    {
        public string groupName;
        public HitBox[] hitBoxes = new HitBox[0];
    }

    public class BlastAttack
    {
        public enum FalloffModel
        {
            None,
            Linear
        }

        public struct HitPoint
        {
            public HurtBox hurtBox;
            public Vector3 hitPosition;
        }

        public struct Result
        {
            public int hitCount;
        }

        public GameObject attacker;
        public GameObject inflictor;
        public TeamIndex teamIndex;
        public AttackerFiltering attackerFiltering;
        public Vector3 position;
        public float radius;
        public FalloffModel falloffModel = FalloffModel.Linear;
        public float baseDamage;
        public float baseForce;
        public Vector3 bonusForce;
        public bool crit;
        public DamageType damageType;
        public DamageColorIndex damageColorIndex;
        public ProcChainMask procChainMask;
        public float procCoefficient = 1f;

        public Result Fire()
        {
            return On.RoR2.BlastAttack.Chain_Fire(self => self.FireBody())(this);
        }

        public HitPoint[] CollectHits()
        {
            return HurtBox.DistinctByEntity(HurtBox.Enemies(teamIndex).Where(h => (h.transform.position - position).sqrMagnitude <= radius * radius), position)
                .Select(h => new HitPoint { hurtBox = h, hitPosition = h.transform.position })
                .ToArray();
        }

        private Result FireBody()
        {
            HitPoint[] hits = CollectHits();
            foreach (HitPoint hit in hits)
            {
                // falloffModel is never read in this stub, so every target takes the full
                // baseDamage; in the game a Linear falloff lowers damage with distance from the
                // blast center.
                var damageInfo = new DamageInfo
                {
                    attacker = attacker,
                    inflictor = inflictor,
                    damage = baseDamage,
                    crit = crit,
                    position = hit.hitPosition,
                    force = (hit.hitPosition - position).normalized * baseForce + bonusForce,
                    procChainMask = procChainMask,
                    procCoefficient = procCoefficient,
                    damageType = damageType,
                    damageColorIndex = damageColorIndex
                };
                GlobalEventManager.DealHit(hit.hurtBox.healthComponent, damageInfo);
            }
            return new Result { hitCount = hits.Length };
        }
    }

    public class BulletAttack
    {
        public enum FalloffModel
        {
            DefaultBullet
        }

        public GameObject owner;
        public GameObject weapon;
        public Vector3 origin;
        public Vector3 aimVector;
        public float minSpread;
        public float maxSpread;
        public uint bulletCount = 1;
        public float damage = 1f;
        public float force;
        public GameObject tracerEffectPrefab;
        public string muzzleName = "";
        public GameObject hitEffectPrefab;
        public bool isCrit;
        public float radius;
        public bool smartCollision;
        public DamageType damageType;
        public float maxDistance = 200f;
        public LayerMask stopperMask;
        public FalloffModel falloffModel = FalloffModel.DefaultBullet;
        public float procCoefficient = 1f;

        // Each bullet strikes the first enemy along its ray within its reach, unless the ground
        // stops it first.
        public void Fire()
        {
            var ray = new Ray(origin, aimVector);
            float reach = maxDistance;
            if (Physics.Raycast(ray, out RaycastHit groundHit, maxDistance, stopperMask.value))
            {
                reach = groundHit.distance;
            }
            // Every bullet follows the same ray and so strikes the same target, because minSpread
            // and maxSpread are ignored here; the game scatters each bullet within that spread.
            for (uint i = 0; i < bulletCount; i++)
            {
                HurtBox target = LineAttack.FirstAlong(ray, reach, radius, TeamComponent.GetObjectTeam(owner));
                if (!target)
                {
                    continue;
                }
                var damageInfo = new DamageInfo
                {
                    attacker = owner,
                    inflictor = weapon,
                    damage = damage,
                    crit = isCrit,
                    position = target.transform.position,
                    force = ray.direction * force,
                    procCoefficient = procCoefficient,
                    damageType = damageType
                };
                if (hitEffectPrefab)
                {
                    EffectManager.SimpleEffect(hitEffectPrefab, target.transform.position, Quaternion.identity, true);
                }
                GlobalEventManager.DealHit(target.healthComponent, damageInfo);
            }
        }
    }

    public static class LineAttack
    {
        // The nearest enemy hurt box whose point lies within radius (plus the hull) of the ray.
        public static HurtBox FirstAlong(Ray ray, float reach, float radius, TeamIndex attackerTeam)
        {
            HurtBox best = null;
            float bestDistance = float.MaxValue;
            foreach (HurtBox hurtBox in HurtBox.Enemies(attackerTeam))
            {
                Vector3 offset = hurtBox.transform.position - ray.origin;
                float along = Vector3.Dot(offset, ray.direction);
                if (along < 0f || along > reach)
                {
                    continue;
                }
                float off = (offset - ray.direction * along).magnitude;
                if (off <= radius + HurtBox.hullRadius && along < bestDistance)
                {
                    best = hurtBox;
                    bestDistance = along;
                }
            }
            return best;
        }
    }

    public class OverlapAttack
    {
        public GameObject attacker;
        public GameObject inflictor;
        public TeamIndex teamIndex;
        public float damage = 1f;
        public DamageType damageType;
        public GameObject hitEffectPrefab;
        public Vector3 forceVector;
        public float pushAwayForce;
        public HitBoxGroup hitBoxGroup;
        public bool isCrit;
        public float procCoefficient = 1f;
        public ProcChainMask procChainMask;

        private readonly List<HealthComponent> ignored = new List<HealthComponent>();

        // Strikes each enemy inside the hit boxes once; hits are recorded in the given list.
        public bool Fire(List<HurtBox> hitResults = null)
        {
            bool hitAny = false;
            foreach (HitBox hitBox in hitBoxGroup.hitBoxes)
            {
                Vector3 half = hitBox.transform.lossyScale * 0.5f;
                foreach (HurtBox hurtBox in HurtBox.Enemies(teamIndex).ToList())
                {
                    Vector3 local = Quaternion.Inverse(hitBox.transform.rotation) * (hurtBox.transform.position - hitBox.transform.position);
                    if (Mathf.Abs(local.x) > half.x || Mathf.Abs(local.y) > half.y || Mathf.Abs(local.z) > half.z)
                    {
                        continue;
                    }
                    if (ignored.Contains(hurtBox.healthComponent) || (hitResults != null && hitResults.Any(h => h && h.healthComponent == hurtBox.healthComponent)))
                    {
                        continue;
                    }
                    ignored.Add(hurtBox.healthComponent);
                    hitResults?.Add(hurtBox);
                    var damageInfo = new DamageInfo
                    {
                        attacker = attacker,
                        inflictor = inflictor,
                        damage = damage,
                        crit = isCrit,
                        position = hurtBox.transform.position,
                        force = forceVector + (hurtBox.transform.position - hitBox.transform.position).normalized * pushAwayForce,
                        procChainMask = procChainMask,
                        procCoefficient = procCoefficient,
                        damageType = damageType
                    };
                    if (hitEffectPrefab)
                    {
                        EffectManager.SimpleEffect(hitEffectPrefab, hurtBox.transform.position, Quaternion.identity, true);
                    }
                    GlobalEventManager.DealHit(hurtBox.healthComponent, damageInfo);
                    hitAny = true;
                }
            }
            return hitAny;
        }
    }

    public class SphereSearch
    {
        public Vector3 origin;
        public float radius;
        public LayerMask mask;
        public QueryTriggerInteraction queryTriggerInteraction;

        private List<HurtBox> candidates = new List<HurtBox>();

        public SphereSearch RefreshCandidates()
        {
            // mask and queryTriggerInteraction are ignored here, and only hurt boxes of living
            // characters are gathered; the game instead overlaps colliders on the mask's layers.
            candidates = HurtBox.Enemies(TeamIndex.None).Where(h => (h.transform.position - origin).sqrMagnitude <= radius * radius).ToList();
            return this;
        }

        public SphereSearch FilterCandidatesByHurtBoxTeam(TeamMask teamMask)
        {
            candidates = candidates.Where(h => teamMask.HasTeam(h.teamIndex)).ToList();
            return this;
        }

        public SphereSearch OrderCandidatesByDistance()
        {
            candidates = candidates.OrderBy(h => (h.transform.position - origin).sqrMagnitude).ToList();
            return this;
        }

        public SphereSearch FilterCandidatesByDistinctHurtBoxEntities()
        {
            candidates = candidates.GroupBy(h => h.healthComponent).Select(g => g.First()).ToList();
            return this;
        }

        public List<HurtBox> GetHurtBoxes()
        {
            return new List<HurtBox>(candidates);
        }
    }

    public struct InflictDotInfo
    {
        public GameObject victimObject;
        public GameObject attackerObject;
        public DotController.DotIndex dotIndex;
        public float duration;
        public float damageMultiplier;
    }

    // Damage over time on one victim: each stack deals its damage every tick until it runs out.
    public class DotController : MonoBehaviour
    {
        public enum DotIndex
        {
            Bleed,
            Burn
        }

        public class DotStack
        {
            public DotIndex dotIndex;
            public GameObject attackerObject;
            public float timer;
            public float damage;
        }

        public delegate void OnDotInflictedServerGlobalDelegate(DotController dotController, ref InflictDotInfo inflictDotInfo);

        public static event OnDotInflictedServerGlobalDelegate onDotInflictedServerGlobal;

        private const float tickInterval = 0.25f;
        private float tickTimer;

        public readonly List<DotStack> dotStackList = new List<DotStack>();

        public static void InflictDot(ref InflictDotInfo inflictDotInfo)
        {
            GameObject victim = inflictDotInfo.victimObject;
            if (!victim || !victim.GetComponent<HealthComponent>())
            {
                return;
            }
            DotController controller = victim.GetComponent<DotController>() ?? victim.AddComponent<DotController>();
            CharacterBody attackerBody = inflictDotInfo.attackerObject ? inflictDotInfo.attackerObject.GetComponent<CharacterBody>() : null;
            float perTick = (attackerBody ? attackerBody.damage : 0f) * inflictDotInfo.damageMultiplier * tickInterval;
            controller.dotStackList.Add(new DotStack { dotIndex = inflictDotInfo.dotIndex, attackerObject = inflictDotInfo.attackerObject, timer = inflictDotInfo.duration, damage = perTick });
            onDotInflictedServerGlobal?.Invoke(controller, ref inflictDotInfo);
        }

        public void RemoveDotStackAtServer(int i)
        {
            if (i >= 0 && i < dotStackList.Count)
            {
                dotStackList.RemoveAt(i);
            }
        }

        private void FixedUpdate()
        {
            tickTimer += Time.fixedDeltaTime;
            if (tickTimer < tickInterval)
            {
                return;
            }
            tickTimer -= tickInterval;
            HealthComponent victim = GetComponent<HealthComponent>();
            foreach (DotStack stack in dotStackList.ToArray())
            {
                stack.timer -= tickInterval;
                if (victim && victim.alive)
                {
                    victim.TakeDamage(new DamageInfo { attacker = stack.attackerObject, damage = stack.damage, procCoefficient = 0f, damageType = DamageType.DoT, position = transform.position });
                }
                if (stack.timer <= 0f)
                {
                    dotStackList.Remove(stack);
                }
            }
        }
    }

    // A trail of fire: it burns enemies standing near its points every tick.
    public class DamageTrail : MonoBehaviour
    {
        public GameObject owner;
        public float damagePerSecond;
        public float radius = 1f;
        public float height = 1f;
        public float pointLifetime = 3f;
        public float damageUpdateInterval = 0.2f;

        private readonly List<KeyValuePair<Vector3, float>> points = new List<KeyValuePair<Vector3, float>>();
        private float damageTimer;

        private void OnEnable()
        {
            points.Clear();
        }

        private void FixedUpdate()
        {
            points.Add(new KeyValuePair<Vector3, float>(transform.position, Time.fixedTime + pointLifetime));
            points.RemoveAll(p => p.Value < Time.fixedTime);
            damageTimer += Time.fixedDeltaTime;
            if (damageTimer < damageUpdateInterval)
            {
                return;
            }
            damageTimer -= damageUpdateInterval;
            TeamIndex team = TeamComponent.GetObjectTeam(owner);
            foreach (HurtBox hurtBox in HurtBox.DistinctByEntity(HurtBox.Enemies(team), transform.position))
            {
                Vector3 p = hurtBox.transform.position;
                if (points.Any(point => new Vector2(p.x - point.Key.x, p.z - point.Key.z).magnitude <= radius && Mathf.Abs(p.y - point.Key.y) <= height))
                {
                    hurtBox.healthComponent.TakeDamage(new DamageInfo { attacker = owner, inflictor = gameObject, damage = damagePerSecond * damageUpdateInterval, procCoefficient = 0f, damageType = DamageType.IgniteOnHit, position = p });
                }
            }
        }
    }

    public struct LayerIndex
    {
        public int intVal;

        public LayerMask mask => new LayerMask { value = intVal >= 0 ? 1 << intVal : 0 };

        public static readonly LayerIndex defaultLayer = new LayerIndex { intVal = 0 };
        public static readonly LayerIndex world = new LayerIndex { intVal = Physics.GroundLayer };
        public static readonly LayerIndex projectile = new LayerIndex { intVal = 14 };
        public static readonly LayerIndex entityPrecise = new LayerIndex { intVal = 10 };
    }
}
