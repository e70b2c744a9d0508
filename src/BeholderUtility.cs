/*
 * Lets the player place a ground zone. Entering spawns a copy of the Huntress arrow-rain area
 * indicator at ten times scale and plays the cast gesture and sound. Every frame, Update moves the
 * indicator to where the aim ray meets world geometry. The authority drops the zone either when
 * primary is pressed or once 1.5 s have passed. Fire then spawns the zone projectile and an effect
 * at the indicator's position, and OnExit destroys the indicator.
 */
using EntityStates;
using EntityStates.Huntress;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;

namespace Synergies
{
    class BeholderUtility : BaseSkillState
    {
        private float duration = 1.5f;
        private GameObject areaIndicatorInstance;
        private GameObject mushroomWard;
        private uint FireID;
        private float EnergyValue = 0f;
        public override void OnEnter()
        {
            base.OnEnter();
            // Instantiated on every peer that runs the state, so each peer moves its own copy.
            areaIndicatorInstance = GameObject.Instantiate(ArrowRain.areaIndicatorPrefab);
            areaIndicatorInstance.transform.localScale = new Vector3(10, 10, 10);

            base.PlayAnimation("Gesture, Override", "Skill3", "M1Speed.playbackRate", duration);
            AkSoundEngine.PostEvent(SFX.UtilCast, base.characterBody.gameObject);
        }
        private void UpdateAreaIndicator()
        {
            if (areaIndicatorInstance)
            {
                float maxDistance = 1000f;
                RaycastHit raycastHit;
                // Only world-layer hits within 1000 units move the indicator; when the ray hits
                // nothing, it stays where it last was, which on the first frames is its
                // instantiated position.
                if (Physics.Raycast(GetAimRay(), out raycastHit, maxDistance, LayerIndex.world.mask))
                {
                    areaIndicatorInstance.transform.position = raycastHit.point;
                    // Aligns the indicator's up axis with the surface normal so it lies flat
                    // against slopes and walls.
                    areaIndicatorInstance.transform.up = raycastHit.normal;
                }
            }
        }
        /// <summary>
        /// Does nothing without the indicator. The zone gets four times the damage stat, SlowOnHit
        /// as its damage type, zero force and identity rotation; the effect copies the indicator's
        /// position and rotation.
        /// </summary>
        protected void Fire()
        {
            AkSoundEngine.PostEvent(SFX.UtilMis, base.characterBody.gameObject);
            if (this.areaIndicatorInstance)
            {
                FireProjectileInfo fireProjectileInfo = new FireProjectileInfo
                {
                    damageColorIndex = DamageColorIndex.Default,
                    owner = base.gameObject,
                    procChainMask = default(ProcChainMask),
                    rotation = Quaternion.identity,
                    useFuseOverride = false,
                    useSpeedOverride = false,
                    target = null,
                    projectilePrefab = Prefabs.beholderUtilityAreaDot,
                    crit = RollCrit(),
                    force = 0f,
                    damage = this.damageStat * 4f,
                    position = this.areaIndicatorInstance.transform.position,
                    damageTypeOverride = DamageType.SlowOnHit
                };
                ProjectileManager.instance.FireProjectile(fireProjectileInfo);
                EffectManager.SimpleEffect(Prefabs.beholderUtilityAreaEffect, this.areaIndicatorInstance.transform.position, this.areaIndicatorInstance.transform.rotation, false);
            }
        }
        public override void Update()
        {
            base.Update();
            // The indicator moves once per frame rather than once per fixed tick.
            this.UpdateAreaIndicator();
        }
        public override void OnExit()
        {
            base.OnExit();
            this.mushroomWard = null;
            EntityState.Destroy(this.areaIndicatorInstance.gameObject);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Pressing primary drops the zone early, on the authority as the timed drop.
            if (base.inputBank.skill1.down && base.isAuthority)
            {
                this.Fire();
                outer.SetNextStateToMain();
                // Returning here keeps the timed branch below from dropping a second zone in the
                // same tick.
                return;
            }

            if (base.fixedAge >= duration && base.isAuthority)
            {
                this.Fire();
                outer.SetNextStateToMain();
            }
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Pain sits above both skill priorities, so only Pain-level or stronger states can
            // interrupt the aiming.
            return InterruptPriority.Pain;
        }
    }
}
