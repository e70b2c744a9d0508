/*
 * Grants the holder barrier at an interval set by config, once for each distinct enemy within a
 * configured radius. FixedUpdate counts time while the item is held. When the delay is reached, it
 * calls EnemySearch and starts the count again.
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

namespace Synergies
{
    internal class NearbyEnemyBarrier : CharacterBody.ItemBehavior
    {
        private float stopwatch = 0f;
        private bool search = false;

        private void FixedUpdate()
        {
            if (body && body.inventory)
            {
                if (body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_SHARD")) > 0)
                {
                    stopwatch += Time.fixedDeltaTime;
                    if(stopwatch >= Synergies.shardDelay.Value)
                    {
                        search = true;
                    }

                    if (search)
                    {
                        EnemySearch();
                        // Reset to zero, not reduced by the delay, so any time past the delay is
                        // dropped.
                        stopwatch = 0;
                        search = false;
                    }
                }
            }
        }

        private void EnemySearch()
        {
            TeamMask enemyTeams = TeamMask.GetEnemyTeams(body.teamComponent.teamIndex);
            SphereSearch sphereSearch = new SphereSearch();
            sphereSearch.radius = Synergies.shardDistance.Value;
            sphereSearch.mask = LayerIndex.entityPrecise.mask;
            sphereSearch.origin = base.transform.position;
            sphereSearch.queryTriggerInteraction = QueryTriggerInteraction.UseGlobal;
            // Keeps enemy teams only, then keeps one hurtbox per entity, so a body with many
            // hurtboxes counts once.
            List<HurtBox> results = sphereSearch.RefreshCandidates().FilterCandidatesByHurtBoxTeam(enemyTeams).OrderCandidatesByDistance().FilterCandidatesByDistinctHurtBoxEntities().GetHurtBoxes();
            foreach (HurtBox barrierTarget in results)
            {
                // Barrier is added once per enemy found: three enemies at 5 each give 15, and no
                // enemies give nothing.
                body.healthComponent.AddBarrier(Synergies.shardBarrier.Value);
            }
        }
    }
}
