// Stand-in for Risk of Rain 2's projectiles: the manager fires and records them; a projectile
// strikes the first enemy on its line at once, and a damage zone hurts enemies within its radius
// until its lifetime ends. Written for this project from what its callers need; not the game's code.
using System.Collections.Generic;
using System.Linq;
using R2API;
using UnityEngine;

namespace RoR2.Projectile
{
    public struct FireProjectileInfo
    {
        public GameObject projectilePrefab;
        public Vector3 position;
        public Quaternion rotation;
        public GameObject owner;
        public GameObject target;
        public bool useSpeedOverride;
        public bool useFuseOverride;
        public float damage;
        public float force;
        public bool crit;
        public DamageColorIndex damageColorIndex;
        public ProcChainMask procChainMask;
        public DamageType? damageTypeOverride;
    }

    public class ProjectileManager : MonoBehaviour
    {
        private static ProjectileManager _instance;

        public static ProjectileManager instance => _instance ? _instance : (_instance = new GameObject("ProjectileManager").AddComponent<ProjectileManager>());

        public static readonly List<KeyValuePair<GameObject, FireProjectileInfo>> fired = new List<KeyValuePair<GameObject, FireProjectileInfo>>();

        /// <summary>
        /// Unlike the game, nothing here moves a projectile over time: the fired object is recorded
        /// in the fired list and, unless it carries a damage zone, resolved at once by Strike and
        /// destroyed.
        /// </summary>
        public void FireProjectile(FireProjectileInfo fireProjectileInfo)
        {
            if (!fireProjectileInfo.projectilePrefab)
            {
                return;
            }
            GameObject projectile = Instantiate(fireProjectileInfo.projectilePrefab, fireProjectileInfo.position, fireProjectileInfo.rotation);
            fired.Add(new KeyValuePair<GameObject, FireProjectileInfo>(projectile, fireProjectileInfo));
            ProjectileController controller = projectile.GetComponent<ProjectileController>();
            if (controller)
            {
                controller.owner = fireProjectileInfo.owner;
                controller.procChainMask = fireProjectileInfo.procChainMask;
            }
            ProjectileDamage damage = projectile.GetComponent<ProjectileDamage>();
            if (damage)
            {
                damage.damage = fireProjectileInfo.damage;
                damage.force = fireProjectileInfo.force;
                damage.crit = fireProjectileInfo.crit;
                damage.damageColorIndex = fireProjectileInfo.damageColorIndex;
                if (fireProjectileInfo.damageTypeOverride.HasValue)
                {
                    damage.damageType = fireProjectileInfo.damageTypeOverride.Value;
                }
            }
            if (controller && !projectile.GetComponent<ProjectileDotZone>())
            {
                controller.Strike();
            }
        }

        /// <summary>
        /// The speed value itself is dropped and only whether one was given reaches the info;
        /// FireProjectile in this stub reads neither the speed nor the fuse flag.
        /// </summary>
        public void FireProjectile(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit, DamageColorIndex damageColorIndex = DamageColorIndex.Default, GameObject target = null, float speedOverride = -1f)
        {
            FireProjectile(new FireProjectileInfo
            {
                projectilePrefab = prefab,
                position = position,
                rotation = rotation,
                owner = owner,
                damage = damage,
                force = force,
                crit = crit,
                damageColorIndex = damageColorIndex,
                target = target,
                useSpeedOverride = speedOverride != -1f
            });
        }
    }

    public class ProjectileController : MonoBehaviour
    {
        public float procCoefficient = 1f;
        public GameObject owner;
        public ProcChainMask procChainMask;
        // How far the projectile flies before it is spent.
        public float range = 200f;

        public TeamIndex teamIndex => TeamComponent.GetObjectTeam(owner);

        public DamageInfo MakeDamageInfo(Vector3 position)
        {
            ProjectileDamage projectileDamage = GetComponent<ProjectileDamage>();
            var damageInfo = new DamageInfo
            {
                attacker = owner,
                inflictor = gameObject,
                position = position,
                procCoefficient = procCoefficient,
                procChainMask = procChainMask,
                damage = projectileDamage ? projectileDamage.damage : 0f,
                crit = projectileDamage && projectileDamage.crit,
                damageType = projectileDamage ? projectileDamage.damageType : DamageType.Generic,
                damageColorIndex = projectileDamage ? projectileDamage.damageColorIndex : DamageColorIndex.Default,
                force = transform.forward * (projectileDamage ? projectileDamage.force : 0f)
            };
            DamageAPI.ModdedDamageTypeHolderComponent holder = GetComponent<DamageAPI.ModdedDamageTypeHolderComponent>();
            if (holder)
            {
                holder.CopyTo(damageInfo);
            }
            return damageInfo;
        }

        // Flies along its forward line at once: the first enemy on it is struck, then any impact
        // explosion goes off where it stopped.
        public void Strike()
        {
            var line = new Ray(transform.position, transform.forward);
            float reach = range;
            if (Physics.Raycast(line, out RaycastHit groundHit, range, LayerIndex.world.mask.value))
            {
                reach = groundHit.distance;
            }
            HurtBox target = LineAttack.FirstAlong(line, reach, 0f, teamIndex);
            Vector3 impact = target ? target.transform.position : line.GetPoint(reach);
            if (target)
            {
                GlobalEventManager.DealHit(target.healthComponent, MakeDamageInfo(impact));
            }
            transform.position = impact;
            ProjectileImpactExplosion explosion = GetComponent<ProjectileImpactExplosion>();
            if (explosion)
            {
                explosion.Detonate(target ? target.healthComponent : null);
            }
            Destroy(gameObject);
        }
    }

    public class ProjectileDamage : MonoBehaviour
    {
        public float damage;
        public bool crit;
        public float force;
        public DamageColorIndex damageColorIndex;
        public DamageType damageType;
    }

    /// <summary>
    /// Empty in this stub, so no speed or lifetime is applied; in the game this component drives
    /// the projectile forward at its set speed and destroys it when its lifetime runs out.
    /// </summary>
    public class ProjectileSimple : MonoBehaviour
    {
    }

    // On impact: a blast at the impact point, and child projectiles fanned out from it.
    public class ProjectileImpactExplosion : MonoBehaviour
    {
        public float blastRadius;
        public float blastDamageCoefficient = 1f;
        public float blastProcCoefficient = 1f;
        public GameObject impactEffect;
        public bool fireChildren;
        public GameObject childrenProjectilePrefab;
        public int childrenCount;
        public float childrenDamageCoefficient = 1f;

        public void Detonate(HealthComponent struck)
        {
            ProjectileController controller = GetComponent<ProjectileController>();
            ProjectileDamage projectileDamage = GetComponent<ProjectileDamage>();
            float damage = projectileDamage ? projectileDamage.damage : 0f;
            if (blastRadius > 0f && controller)
            {
                new BlastAttack
                {
                    attacker = controller.owner,
                    inflictor = gameObject,
                    teamIndex = controller.teamIndex,
                    position = transform.position,
                    radius = blastRadius,
                    baseDamage = damage * blastDamageCoefficient,
                    procCoefficient = blastProcCoefficient,
                    falloffModel = BlastAttack.FalloffModel.None
                }.Fire();
            }
            if (impactEffect)
            {
                EffectManager.SimpleEffect(impactEffect, transform.position, transform.rotation, true);
            }
            if (fireChildren && childrenProjectilePrefab && controller)
            {
                for (int i = 0; i < childrenCount; i++)
                {
                    Vector3 direction = Quaternion.AngleAxis(360f * i / childrenCount, Vector3.up) * Vector3.forward;
                    ProjectileManager.instance.FireProjectile(new FireProjectileInfo
                    {
                        projectilePrefab = childrenProjectilePrefab,
                        position = transform.position + Vector3.up,
                        rotation = Quaternion.LookRotation(direction),
                        owner = controller.owner,
                        damage = damage * childrenDamageCoefficient,
                        crit = projectileDamage && projectileDamage.crit
                    });
                }
            }
        }
    }

    // A zone that hurts every enemy within its radius each reset, until its lifetime ends.
    public class ProjectileDotZone : MonoBehaviour
    {
        public float damageCoefficient = 1f;
        public float procCoefficient = 0.2f;
        public float resetFrequency = 2f;
        public float lifetime = 5f;
        /// <summary>
        /// The game's zone hurts whatever overlaps its hit boxes; this stub uses a sphere of this
        /// radius around the zone instead.
        /// </summary>
        public float radius = 5f;

        private float resetTimer;
        private float age;

        private void FixedUpdate()
        {
            age += Time.fixedDeltaTime;
            if (age >= lifetime)
            {
                Destroy(gameObject);
                return;
            }
            resetTimer -= Time.fixedDeltaTime;
            if (resetTimer > 0f)
            {
                return;
            }
            resetTimer = 1f / resetFrequency;
            ProjectileController controller = GetComponent<ProjectileController>();
            if (!controller)
            {
                return;
            }
            foreach (HurtBox hurtBox in HurtBox.DistinctByEntity(HurtBox.Enemies(controller.teamIndex).Where(h => (h.transform.position - transform.position).sqrMagnitude <= radius * radius), transform.position))
            {
                DamageInfo damageInfo = controller.MakeDamageInfo(hurtBox.transform.position);
                damageInfo.damage *= damageCoefficient;
                damageInfo.procCoefficient = procCoefficient;
                GlobalEventManager.DealHit(hurtBox.healthComponent, damageInfo);
            }
        }
    }
}
