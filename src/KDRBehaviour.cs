/*
 * Turns sprinting while out of combat into a ramming attack for holders of the KDR item, on the
 * server only. The first step with the item builds a large hitbox under the character model and
 * spawns it. After that, each step the body is out of combat and sprinting fires a new overlap
 * attack through that hitbox. The attack stuns and borrows its upward and outward push from the
 * Toolbot dash. A hit plays the impact sound and resets the combat timers.
 */
using System.Collections.Generic;
using UnityEngine;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Networking;
using UnityEngine.Networking;
using RoR2.Items;
using UnityEngine.AI;
using System.Linq;
using RoR2.Audio;
using BepInEx.Configuration;
using EntityStates.AncientWispMonster;
using EntityStates.Toolbot;

namespace Synergies
{
    internal class KDRBehaviour : CharacterBody.ItemBehavior
    {
        private List<HurtBox> victimsStruck = new List<HurtBox>();
        private OverlapAttack attack;
        public static float chargeDamageCoefficient;
        private Vector3 idealDirection;
        public float speedMultiplier;

        private float hitPauseTimer;
        private bool inHitPause;

        private GameObject hitboxObject;
        private HitBoxGroup hitBoxGroup;

        /// <summary>
        /// The ratio of current to base move speed, floored at 1: base 7 at speed 10.5 gives 1.5,
        /// and a slowed body at speed 5 gets 1.
        /// </summary>
        private float GetDamageBoostFromSpeed()
        {
            return Mathf.Max(1f, body.moveSpeed / body.baseMoveSpeed);
        }

        private void FixedUpdate()
        {
            if (body && body.inventory)
            {
                if(body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_KDR")) > 0 && NetworkServer.active)
                {
                    // Built only once and parented to the character model, so the hitbox moves
                    // with the model.
                    if (hitboxObject == null)
                    {
                        hitboxObject = new UnityEngine.GameObject("KDRHitbox");
                        hitboxObject.transform.SetParent(body.modelLocator.modelTransform);
                        hitboxObject.transform.localPosition = Vector3.zero;
                        hitboxObject.transform.localRotation = Quaternion.identity;
                        // Scale 8 sets the hitbox's size around the model's origin.
                        hitboxObject.transform.localScale = new Vector3(8f, 8f, 8f);
                        hitBoxGroup = hitboxObject.AddComponent<HitBoxGroup>();
                        HitBox hitBox = hitboxObject.AddComponent<HitBox>();
                        hitboxObject.layer = LayerIndex.projectile.intVal;
                        hitBoxGroup.hitBoxes = new HitBox[]
                        {
                                hitBox
                        };
                        hitBoxGroup.groupName = "KDRCharge";
                        NetworkServer.Spawn(hitboxObject);
                    }

                    if(body.outOfCombat && body.isSprinting)
                    {
                        // A new attack is built each step, so its own record of what it has hit
                        // starts empty.
                        attack = new OverlapAttack
                        {
                            attacker = base.gameObject,
                            inflictor = base.gameObject,
                            teamIndex = TeamComponent.GetObjectTeam(base.gameObject),
                            damage = body.damage * (Synergies.kdrDamageMult.Value * GetDamageBoostFromSpeed()),
                            damageType = DamageType.Stun1s,
                            hitEffectPrefab = Resources.Load<GameObject>("prefabs/impacteffects/ImpactBeetle"),
                            forceVector = Vector3.up * ToolbotDash.upwardForceMagnitude,
                            pushAwayForce = ToolbotDash.awayForceMagnitude,
                            hitBoxGroup = hitBoxGroup,
                            isCrit = body.RollCrit()
                        };

                        if (attack.Fire(victimsStruck))
                        {
                            Util.PlaySound(ToolbotDash.impactSoundString, base.gameObject);
                            // Zeroing both stopwatches restarts the out-of-combat wait, and the
                            // attack fires only while the body is out of combat.
                            body.outOfCombatStopwatch = 0f;
                            body.outOfDangerStopwatch = 0f;
                        }
                    }
                }
            }           
        }
    }
}
