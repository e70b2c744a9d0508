/*
 * Sets off a blast around the holder of the reactor item when its shield runs out, then strips the
 * shields of whatever the blast reaches. The check runs every physics step. canExplode carries
 * state from one step to the next so that one depletion gives one blast. Only the server resolves
 * the blast.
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
using RoR2.Audio;
using BepInEx.Configuration;
using EntityStates.AncientWispMonster;
using RoR2.Projectile;

namespace Synergies
{
    internal class ExplodeOnShieldBreak : CharacterBody.ItemBehavior
    {
        private bool canExplode = false;
        private List<HurtBox> victimsStruck = new List<HurtBox>();

        private void FixedUpdate()
        {
            if (body && body.inventory)
            {
                if (body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_REACTOR")) > 0)
                {
                    // canExplode gates this to the frame shield first reads zero; it is not
                    // re-armed until shield is seen above zero again. The server runs it for every
                    // holder, so the shields it strips are the ones the game keeps.
                    if(body.healthComponent.shield == 0 && canExplode && NetworkServer.active)
                    {
                        // Damage is flat over the whole radius and scales with the holder's
                        // damage: damage 12 and a multiplier of 3 give 36 to each target. Crit is
                        // rolled once per blast, so every target is either crit or not.
                        BlastAttack blast = new BlastAttack()
                        {
                            position = body.corePosition,
                            baseDamage = body.damage * Synergies.reactorDamageMult.Value,
                            baseForce = 0,
                            radius = Synergies.reactorRadius.Value,
                            attacker = gameObject,
                            inflictor = gameObject,
                            teamIndex = body.teamComponent.teamIndex,
                            crit = Util.CheckRoll(body.crit, body.master)
                        };
                        blast.procChainMask = default(ProcChainMask);
                        // A proc coefficient of zero keeps the blast from triggering on-hit items.
                        blast.procCoefficient = 0f;
                        blast.falloffModel = BlastAttack.FalloffModel.None;
                        blast.damageColorIndex = DamageColorIndex.Default;
                        blast.damageType = DamageType.Generic;
                        blast.attackerFiltering = AttackerFiltering.Default;
                        blast.Fire();

                        // The effect's scale takes the blast radius so the visual matches the area
                        // hit. The last argument sends the effect to clients.
                        EffectManager.SpawnEffect(Prefabs.reactorExplosionEffect, new EffectData
                        {
                            origin = body.corePosition,
                            scale = Synergies.reactorRadius.Value,
                            rotation = Util.QuaternionSafeLookRotation(body.transform.forward)
                        }, true);

                        // CollectHits runs its own query over the same sphere, separate from Fire.
                        // Each hurtbox it returns with shield left has that shield set to zero.
                        var hits = blast.CollectHits();
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].hurtBox && hits[i].hurtBox.healthComponent && hits[i].hurtBox.healthComponent.shield > 0)
                            {
                                hits[i].hurtBox.healthComponent.shield = 0;
                            }
                        }

                        canExplode = false;
                    }

                    // This is checked after the blast, so a step where shield reads zero never
                    // re-arms it.
                    if(body.healthComponent.shield > 0)
                    {
                        canExplode = true;
                    }
                }
            }
        }
    }
}
