/*
 * A static registry of prefabs, materials, buffs, an expansion, a spawn card and damage types
 * shared across the mod. Only Crosshair is loaded here, when the class is first initialized. Every
 * other field has no initializer and stays null until assigned, and the Beholder skill states read
 * several of them, so those fields must be filled before the skills run.
 */
using BepInEx;
using RoR2;
using RoR2.ExpansionManagement;
using R2API;
using UnityEngine;
using RoR2.Projectile;

namespace Synergies
{

    class Prefabs
    {
        //Prefabs
        public static GameObject Crosshair = LegacyResourcesAPI.Load<GameObject>("prefabs/crosshair/standardcrosshair");

        //Synergy
        public static GameObject synergyEffect;
        public static GameObject molotovTrail;
        public static GameObject kingBody;
        public static GameObject beholderBody;
        public static GameObject myceliumZone;
        public static GameObject reactorExplosionEffect;
        public static GameObject synergyInteractable;
        public static SpawnCard synergyInteractableCard;

        //Beholder
        public static GameObject beholderPrimaryProjectile; //Primary Skill
        public static GameObject beholderPrimaryProjectileImpactEffect;
        public static GameObject beholderPrimaryProjectileGhost;

        //Beholder secondary
        public static GameObject beholderSecondaryProjectile; //Beholder
        public static GameObject beholderSecondaryMuzzleFlash;
        public static GameObject beholderSecondaryProjectileChild;
        public static GameObject beholderSecondaryProjectileGhost;

        //Beholder utility
        public static GameObject beholderUtilityProjectile; //Beholder
        public static GameObject beholderUtilityProjectileGhost;

        public static GameObject beholderLaserProjectileEffect; //Beholder Special - Spawns the laser's effect

        /// <summary>
        /// BeholderSpecial instantiates this on the server and reads a NetworkedBodyAttachment from
        /// the copy.
        /// </summary>
        public static GameObject beholderShieldAttachment;

        /// <summary>
        /// BeholderUtility fires this as the projectile placed at its area indicator.
        /// </summary>
        public static GameObject beholderUtilityAreaDot;
        public static GameObject beholderUtilityAreaEffect;

        public static Material tmpMat;

        public static ExpansionDef synergyExpansion;

        public static BuffDef beholderPassive;
        public static BuffDef horseDashCD;

        public static Material tmpMat1;

        public static DamageAPI.ModdedDamageType beholderTrueDamage;

        public static DamageAPI.ModdedDamageType beholderPassiveStack;

    }
}
