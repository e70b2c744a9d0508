/*
 * Fires a single heavy projectile the moment the state is entered, then holds the state for a
 * short attack-speed-scaled time before the authority returns to main. Entering sets the aim mode
 * and runs Fire once. The muzzle flash, sound and animation play on every peer running the state,
 * while only the authority launches the projectile.
 */
using EntityStates;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace Synergies
{
    class BeholderSecondary : BaseSkillState
    {
        public float baseDuration = 0.35f;
        private float duration;
        private string muzzleString = "EyeCenter";
        private GameObject muzzleflashEffectPrefab = Prefabs.beholderSecondaryMuzzleFlash;

        public override void OnEnter()
        {
            base.OnEnter();
            // At attack speed 2, for example, the 0.35 s base becomes 0.175 s.
            duration = baseDuration / attackSpeedStat; //Character's attack speed determines total duration

            Ray aimRay = GetAimRay(); //Obtains character's aim

            //Allows you to aim independently from your direction (like Commando double P)
            StartAimMode(aimRay, 2f, false);
            base.characterBody.SetAimTimer(2f);

            Fire();
        }
        private void Fire()
        {
            Ray aimRay = this.GetAimRay();
            if (muzzleflashEffectPrefab) //Plays Charged Muzzleflash VFX
            {
                EffectManager.SimpleMuzzleFlash(muzzleflashEffectPrefab, base.gameObject, muzzleString, false);
            }
            AkSoundEngine.PostEvent(SFX.M2Cast, base.characterBody.gameObject);
            // The projectile deals 2.6 times body damage with force 50 and launches from the aim
            // origin straight along the aim direction.
            FireProjectileInfo fireInfo = new FireProjectileInfo
            {
                crit = RollCrit(),
                damage = base.characterBody.damage * 2.6f,
                damageColorIndex = DamageColorIndex.Default,
                force = 50f,
                owner = base.gameObject,
                position = aimRay.origin,
                procChainMask = default(ProcChainMask),
                projectilePrefab = Prefabs.beholderSecondaryProjectile,
                rotation = Util.QuaternionSafeLookRotation(aimRay.direction),
                useFuseOverride = false,
                useSpeedOverride = false,
                target = null
            };
            // Building the info and posting the sound happen everywhere, but the projectile is
            // spawned by the authority alone.
            if (this.isAuthority)
            {
                ProjectileManager.instance.FireProjectile(fireInfo);
            }

            // Played after firing, using the same scaled duration as the state.
            base.PlayAnimation("Gesture, Override", "Skill1", "M1Speed.playbackRate", duration);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            base.characterBody.isSprinting = false;

            // The state ends only on the authority, once fixedAge passes the scaled duration.
            if (base.fixedAge >= this.duration && base.isAuthority)
            {
                this.outer.SetNextStateToMain();
                return;
            }
        }
        public override void OnExit()
        {
            base.OnExit();
        }
        /// <summary>
        /// Needs at least PrioritySkill to interrupt.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
