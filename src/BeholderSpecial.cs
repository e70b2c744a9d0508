/*
 * Holds a four-second beam. Entering sets the aim timer, starts the intro gesture, posts the
 * activation and loop sounds, has the server spawn a body attachment and builds the laser visual
 * at the eye. FixedUpdate then runs two timers scaled by attack speed: at attack speed 1 it fires
 * a damaging hitscan every 0.15 s and a zero-damage hitscan every 0.6 s, both only on the
 * authority. OnExit undoes the setup: it destroys the attachment on the server, stops the loop,
 * posts the deactivation sound, sets the animator flag and removes the laser visual.
 */
using EntityStates;
using RoR2;
using RoR2.Networking;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace Synergies
{
    partial class BeholderSpecial : BaseState
    {
        /// <summary>
        /// Loaded synchronously from Addressables whenever the state object is created; only the
        /// damaging hitscan uses it as its hit effect.
        /// </summary>
        public GameObject hitEffectPrefab = Addressables.LoadAssetAsync<GameObject>("RoR2/DLC1/VoidRaidCrab/VoidRaidCrabImpact1.prefab").WaitForCompletion();

        private GameObject laserEffect;
        private Animator animator;
        /// <summary>
        /// A fixed length in seconds; unlike the primary and secondary, it is not divided by attack
        /// speed.
        /// </summary>
        private float duration = 4f;
        private float fireFrequency = 1f;
        private float passivefireFrequency = 1f;
        /// <summary>
        /// Both timers gather fixed delta time and are reset to zero when their attack fires.
        /// </summary>
        private float fireTimer;
        private float passivefireTimer;
        private Transform parentTransform;
        private Transform laserPoint;
        private LineRenderer laserLineComponent;
        private Vector3 laserDirection;
        /// <summary>
        /// Holds the playing ID that PostEvent returns for the loop sound, so OnExit can stop that
        /// sound; OnExit then reuses the field for the deactivation sound.
        /// </summary>
        private uint ID;
        private NetworkedBodyAttachment attachment;
        public override void OnEnter()
        {
            base.OnEnter();
            Ray aimRay = base.GetAimRay();
            base.characterBody.SetAimTimer(duration);
            animator = GetModelAnimator();

            // Cleared on entry; OnExit sets it back to true.
            animator.SetBool("Skill4Over", false);
            base.PlayAnimation("Gesture, Override", "Skill4In");

            AkSoundEngine.PostEvent(SFX.SpecialActv, base.characterBody.gameObject);
            ID = AkSoundEngine.PostEvent(SFX.SpecialLoop, base.characterBody.gameObject);
            // Only the server instantiates the attachment, attaches it to the body and spawns it;
            // OnExit destroys it under the same server check.
            if (NetworkServer.active)
            {
                attachment = GameObject.Instantiate(Prefabs.beholderShieldAttachment).GetComponent<NetworkedBodyAttachment>();
                attachment.AttachToGameObjectAndSpawn(base.characterBody.gameObject, null);
            }

            this.SpawnEffect();
        }
        /// <summary>
        /// The laser visual is created only when the model has a ChildLocator; otherwise
        /// laserEffect stays null and OnExit skips it. laserLineComponent and laserPoint come from
        /// the spawned effect's children named LaserStart and LaserEnd.
        /// </summary>
        private void SpawnEffect()
        {
            Transform modelTransform = base.GetModelTransform();
            Ray aimRay = GetAimRay();

            //Raycast logic only serves to get the laser's direction, which will always be whatever the player's aim direction happens to be
            float maxDistance = 1000f;
            Vector3 castOrigin = aimRay.origin + (aimRay.direction * maxDistance);
            RaycastHit raycastHit;
            Vector3 hitPoint;
            if (Physics.Raycast(aimRay, out raycastHit, maxDistance, LayerIndex.world.mask | LayerIndex.defaultLayer.mask | LayerIndex.entityPrecise.mask))
                hitPoint = raycastHit.point;

            Vector3 origin = aimRay.origin;


            if (modelTransform) //if character's model is not null
            {
                ChildLocator childLocator = modelTransform.GetComponent<ChildLocator>();
                if (childLocator)
                {
                    this.parentTransform = childLocator.FindChild("EyeCenter");
                    // Laser visual is created locally on every peer that runs the state, at the
                    // position obtained earlier. It is parented to EyeCenter so it moves with the eye.
                    this.laserEffect = GameObject.Instantiate(Prefabs.beholderLaserProjectileEffect, parentTransform.position, parentTransform.rotation);
                    this.laserEffect.transform.parent = parentTransform;
                    this.laserLineComponent = this.laserEffect.transform.Find("LaserStart").gameObject.GetComponent<LineRenderer>();
                    this.laserPoint = this.laserEffect.transform.Find("LaserEnd");
                }
            }
        }
        /// <summary>
        /// On the authority, fires one spreadless bullet of radius 1 along the aim ray. It reaches
        /// up to 80 units, stops at world geometry, deals the full damage stat with
        /// PercentIgniteOnHit and rolls its own crit.
        /// </summary>
        private void Attack()
        {
            if (base.isAuthority)
            {
                //Create a hitscan for the lazer
                Ray aimRay = GetAimRay();
                BulletAttack attack = new BulletAttack
                {
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    stopperMask = LayerIndex.world.mask,
                    owner = gameObject,
                    weapon = gameObject,
                    origin = aimRay.origin,
                    aimVector = aimRay.direction,
                    minSpread = 0f,
                    maxSpread = 0f,
                    bulletCount = 1,
                    damage = this.damageStat,
                    force = 40f,
                    tracerEffectPrefab = null,
                    muzzleName = "MuzzleBeam",
                    hitEffectPrefab = hitEffectPrefab,
                    isCrit = Util.CheckRoll(this.critStat, base.characterBody.master),
                    radius = 1f,
                    smartCollision = true,
                    damageType = DamageType.PercentIgniteOnHit,
                    maxDistance = 80f,
                };
                attack.Fire();
            }
        }
        /// <summary>
        /// Uses the same ray, radius and range as Attack, but with zero damage, no crit, no hit
        /// effect and BypassBlock as its damage type.
        /// </summary>
        private void AttackPassive()
        {
            if (base.isAuthority)
            {
                //Create a hitscan for the lazer
                Ray aimRay = GetAimRay();
                BulletAttack attack = new BulletAttack
                {
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    stopperMask = LayerIndex.world.mask,
                    owner = gameObject,
                    weapon = gameObject,
                    origin = aimRay.origin,
                    aimVector = aimRay.direction,
                    minSpread = 0f,
                    maxSpread = 0f,
                    bulletCount = 1,
                    damage = 0f,
                    force = 40f,
                    tracerEffectPrefab = null,
                    muzzleName = "MuzzleBeam",
                    hitEffectPrefab = null,
                    isCrit = false,
                    radius = 1f,
                    smartCollision = true,
                    damageType = DamageType.BypassBlock,
                    maxDistance = 80f,
                };
                attack.Fire();
            }
        }
        public override void OnExit()
        {
            base.OnExit();
            if (NetworkServer.active && attachment)
            {
                Destroy(attachment.gameObject);
            }

            // Stops the loop started in OnEnter before the deactivation sound overwrites the
            // field.
            AkSoundEngine.StopPlayingID(this.ID);
            ID = AkSoundEngine.PostEvent(SFX.SpecialDeactv, base.characterBody.gameObject);

            animator.SetBool("Skill4Over", true);

            if (laserEffect)
            {
                Destroy(this.laserEffect);
            }
        }
        public override void Update()
        {
            base.Update();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();

            UpdatePointer();
            base.characterBody.isSprinting = false;

            fireTimer += Time.fixedDeltaTime;
            passivefireTimer += Time.fixedDeltaTime;
            // Example at attack speed 2: the damaging interval is 0.15 / 2 = 0.075 s and the
            // zero-damage one is 0.6 / 2 = 0.3 s. The check is strict, and the timer resets to
            // zero instead of being reduced, so the real spacing is the first whole number of
            // ticks that exceeds the interval.
            float speedMultiplier = fireFrequency * base.characterBody.attackSpeed;
            float fireInterval = 0.15f / speedMultiplier;
            float passivespeedMultiplier = passivefireFrequency * base.characterBody.attackSpeed;
            float passivefireInterval = 0.6f / passivespeedMultiplier;
            // Attack and AttackPassive check authority themselves, so on other peers the timers
            // tick and reset without firing anything.
            if (fireTimer > fireInterval)
            {
                Attack();
                fireTimer = 0f;
            }
            if (passivefireTimer > passivefireInterval)
            {
                AttackPassive();
                passivefireTimer = 0f;
            }

            //Stops after a few seconds
            if (base.fixedAge >= this.duration && base.isAuthority)
            {
                this.outer.SetNextStateToMain();
                return;
            }
        }
        /// <summary>
        /// Skill is a lower bar than the PrioritySkill used by the primary and secondary, so more
        /// states can cut the beam short.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
