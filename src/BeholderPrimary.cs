/*
 * Runs a primary attack as an entity state. On entry it picks one of three tentacle muzzles at
 * random, plays the matching gesture stretched to the attack-speed-scaled duration, and posts the
 * cast sound. FixedUpdate then keeps refreshing the aim ray until the duration runs out, and the
 * authority returns the machine to its main state. The volley itself is fired from OnExit, so it
 * goes out whenever the state ends and uses the last aim ray that FixedUpdate stored.
 * ProjectileInfo turns that ray plus an offset into one projectile's launch data, and Fire calls
 * it once for each projectile in the spread.
 */
using EntityStates;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace Synergies
{
    class BeholderPrimary : BaseSkillState
    {
        private float baseDuration = 0.6f;
        private float duration;
        private GameObject muzzleflashEffectPrefab = RoR2.LegacyResourcesAPI.Load<GameObject>("prefabs/effects/muzzleflashes/muzzleflashlunarneedle");
        private ModelLocator modelLocator;
        private Animator animator;
        private string muzzleString;
        /// <summary>
        /// Shared by ProjectileInfo and Fire. It is set on entry and refreshed every fixed tick, so
        /// the volley fired on exit follows the latest aim.
        /// </summary>
        private Ray aimRay;

        public override void OnEnter()
        {
            base.OnEnter();

            // The 0.6 s base is divided by attack speed, so at attack speed 1.5 the state lasts
            // 0.4 s and the gesture passed this duration is stretched to match.
            duration = baseDuration / attackSpeedStat;
            aimRay = GetAimRay();

            //Allows you to aim independtly from your direction (like Commando double P)
            StartAimMode(aimRay, 2f, false);
            base.characterBody.SetAimTimer(2f);

            //Chooses a muzzle and plays the corresponding animation
            switch (Random.Range(1, 4))
            {
                // Random.Range on integers excludes the upper bound, so the roll is 1, 2 or 3 and
                // exactly one case runs; each case sets the muzzleString that Fire later uses for
                // the muzzle flash.
                case 1:
                    base.PlayAnimation("Gesture, Override", "Attack1", "M1Speed.playbackRate", duration);
                    muzzleString = "TentacleL";
                    break;
                case 2:
                    base.PlayAnimation("Gesture, Override", "Attack2", "M1Speed.playbackRate", duration);
                    muzzleString = "TentacleR";
                    break;
                case 3:
                    base.PlayAnimation("Gesture, Override", "Attack3", "M1Speed.playbackRate", duration);
                    muzzleString = "TentacleC";
                    break;
            }
            AkSoundEngine.PostEvent(SFX.M1Cast, base.characterBody.gameObject);
        }
        /// <summary>
        /// Adds rot to both the x and z parts of the aim direction and roty to y, in world axes,
        /// then looks along the result; LookRotation ignores length, so only the angle changes.
        /// Example: aim (0,0,1) with rot 0.1 gives (0.1,0,1.1), about 5 degrees to the side. Each
        /// call rolls its own crit and deals half the body's damage.
        /// </summary>
        private FireProjectileInfo ProjectileInfo(float rot = 0f, float roty = 0f)
        {
            Quaternion rotation = Quaternion.LookRotation(new Vector3(aimRay.direction.x + rot, aimRay.direction.y + roty, aimRay.direction.z + rot));
            FireProjectileInfo fireProjectileInfo = new FireProjectileInfo
            {
                crit = RollCrit(),
                damage = base.characterBody.damage * 0.5f,
                damageColorIndex = DamageColorIndex.Default,
                force = 25f,
                owner = base.gameObject,
                position = aimRay.origin,
                procChainMask = default(ProcChainMask),
                projectilePrefab = Prefabs.beholderPrimaryProjectile,
                rotation = rotation,
                useFuseOverride = false,
                useSpeedOverride = false,
                target = null
            };
            return fireProjectileInfo;
        }

        /// <summary>
        /// Posts the sound and muzzle flash, then fires 20 projectiles: four on the vertical and
        /// horizontal axes around the centre, then two rows of eight whose sideways offset runs
        /// from -0.15 to 0.15 while the vertical offset grows toward the edges, one row above and
        /// its mirror below. At half damage each, all 20 hitting adds up to ten times body damage.
        /// </summary>
        private void Fire()
        {
            AkSoundEngine.PostEvent(SFX.WCast, base.characterBody.gameObject);
            EffectManager.SimpleMuzzleFlash(muzzleflashEffectPrefab, gameObject, muzzleString, false);
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0f, 0.12f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0f, -0.12f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0.1f, 0f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(-0.1f, 0f));

            ProjectileManager.instance.FireProjectile(ProjectileInfo(-0.15f, 0.16f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(-0.1f, 0.12f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(-0.05f, 0.08f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0f, 0.04f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0f, 0.04f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0.05f, 0.08f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0.1f, 0.12f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0.15f, 0.16f));

            ProjectileManager.instance.FireProjectile(ProjectileInfo(-0.15f, -0.16f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(-0.1f, -0.12f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(-0.05f, -0.08f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0f, -0.04f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0f, -0.04f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0.05f, -0.08f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0.1f, -0.12f));
            ProjectileManager.instance.FireProjectile(ProjectileInfo(0.15f, -0.16f));
        }
        public override void OnExit()
        {
            base.OnExit();
            // Only the authority fires, and it does so on exit rather than at the timer check, so
            // a state that is interrupted early still launches its volley.
            if (base.isAuthority)
            {
                Fire();
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            //Updates aim direction
            aimRay = GetAimRay();
            // Forced off on every tick so the body stays out of sprint while attacking.
            base.characterBody.isSprinting = false;

            // Only the authority ends the state, once fixedAge reaches the scaled duration.
            if (base.fixedAge >= this.duration && base.isAuthority)
            {
                this.outer.SetNextStateToMain();
                return;
            }
        }
        /// <summary>
        /// The lowest priority another state needs in order to interrupt this one.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
