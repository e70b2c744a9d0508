/*
 * Gives the holder of the boots item a damaging fire trail while it sprints. The trail's radius
 * and damage come from config. Each server physics step reads the item stack. The first step with
 * the item clones the molotov trail under the body and spawns it on the network. Later steps set
 * its damage from current damage and speed and show it only while sprinting. Losing the item or
 * the behaviour destroys the trail.
 */
using System;
using UnityEngine;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Networking;
using UnityEngine.Networking;
using RoR2.Items;
using UnityEngine.AI;
using RoR2.Audio;
using BepInEx.Configuration;
using EntityStates.AncientWispMonster;

namespace Synergies
{
    internal class BootsTrailBehaviour : CharacterBody.ItemBehavior
    {
        private DamageTrail fireTrail;

        private void FixedUpdate()
        {
            if (body && body.inventory)
            {
                if (body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_BOOTS")) > 0)
                {
                    if(fireTrail != null && NetworkServer.active)
                    {
                        if (body.isSprinting)
                        {
                            // Damage per second grows with both damage and speed: damage 12, a
                            // multiplier of 0.1 and move speed 10 give 12 per second. It is
                            // refreshed every step, so speed and damage changes apply at once.
                            fireTrail.damagePerSecond = body.damage * (Synergies.bootsDamageMult.Value * body.moveSpeed);
                            fireTrail.gameObject.SetActive(value: true);
                        }
                        else
                        {
                            fireTrail.gameObject.SetActive(value: false);
                        }
                    }
                    
                    // This runs after the sprint toggle above, so a trail built on this step stays
                    // active until the next step checks sprinting.
                    if (fireTrail == null && NetworkServer.active)
                    {
                        // The molotov's FireTrail clone is a registered networked prefab, so its
                        // NetworkIdentity has the asset ID that clients spawn it from.
                        fireTrail = UnityEngine.Object.Instantiate(Prefabs.molotovTrail, base.transform).GetComponent<DamageTrail>();
                        // The trail is a child of the body's transform, so it follows the body
                        // after this first placement at the feet.
                        fireTrail.transform.position = body.footPosition;
                        fireTrail.owner = gameObject;

                        fireTrail.damagePerSecond = body.damage * (Synergies.bootsDamageMult.Value * body.moveSpeed);
                        fireTrail.radius = Synergies.bootsTrailRadius.Value;
                        fireTrail.height = 5;

                        NetworkServer.Spawn(fireTrail.gameObject);
                    }
                }
                else if(fireTrail != null)
                {
                    UnityEngine.Object.Destroy(fireTrail.gameObject);
                    // Cleared so that picking the item up again builds a new trail.
                    fireTrail = null;
                }
            }
        }

        // The behaviour goes with the item, so the trail goes with it.
        private void OnDestroy()
        {
            if (fireTrail != null)
            {
                UnityEngine.Object.Destroy(fireTrail.gameObject);
            }
        }
    }
}
