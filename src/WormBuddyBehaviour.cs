/*
 * Keeps one enlarged, strengthened magma worm with the holder of the corrupt item, on the server.
 * While no worm is tracked, each step counts down a cooldown. When it runs out, a spawn request
 * goes out near the holder. The spawn callback stores the worm's master, buffs it, marks it elite
 * and registers it under a deployable slot made once per behaviour. A destroyed worm compares
 * equal to null in Unity, so the countdown resumes after it dies.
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
    internal class WormBuddyBehaviour : CharacterBody.ItemBehavior
    {
        /// <summary>
        /// Starts at zero, so the first worm is requested on the first step that qualifies.
        /// </summary>
        private float wormResummonCooldown = 0;
        private DeployableSlot bigWorm;
        private bool bigWormRegistered;
        private CharacterMaster wormMaster;

		private int DeployableCount(CharacterMaster master, int count)
		{
			master = body.master;
			count = master.GetDeployableCount(bigWorm);
			return count;
		}

		private void FixedUpdate()
        {
			if (NetworkServer.active && body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_CORRUPT")) > 0)
            {
				// The slot is registered once, so the worm stays tracked under it.
				if (!bigWormRegistered)
				{
					bigWorm = DeployableAPI.RegisterDeployableSlot(DeployableCount);
					bigWormRegistered = true;
				}
				body.master.GetDeployableCount(bigWorm);

				if (wormMaster == null)
				{
                    wormResummonCooldown -= Time.fixedDeltaTime;
					if (wormResummonCooldown <= 0)
					{
						SpawnCard spawnCard = (SpawnCard)Resources.Load("SpawnCards/CharacterSpawnCards/cscmagmaworm");
						// The worm is placed approximately, 40 to 60 units from the holder.
						DirectorSpawnRequest directorSpawnRequest = new DirectorSpawnRequest(spawnCard, new DirectorPlacementRule
						{
							placementMode = DirectorPlacementRule.PlacementMode.Approximate,
							minDistance = 40f,
							maxDistance = 60f,
							spawnOnTarget = base.transform
						}, RoR2Application.rng);
						{
							directorSpawnRequest.summonerBodyObject = base.gameObject;
							directorSpawnRequest.onSpawnedServer += delegate (SpawnCard.SpawnResult spawnResult)
						   {
							   GameObject spawnedInstance = spawnResult.spawnedInstance;
							   if (!spawnedInstance)
							   {
								   return;
							   }
							   wormMaster = spawnedInstance.GetComponent<CharacterMaster>();
							   if (wormMaster)
							   {
								   // GiveItem takes a whole stack count, so the division drops any
								   // remainder: a config value of 25 gives 2 stacks, and anything
								   // below 10 gives none.
								   wormMaster.inventory.GiveItem(RoR2Content.Items.BoostDamage, Synergies.corruptWormDamageMult.Value/10);
								   wormMaster.inventory.GiveItem(RoR2Content.Items.BoostHp, Synergies.corruptWormHealthMult.Value/10);

	                               float sizeRatio = Synergies.corruptWormSize.Value / 100f;
	                               // A size of 50 gives a ratio of 0.5 and a scale of 0.015, and a
	                               // size of 0 leaves 0.01.
	                               float scale = 0.01f * (1 + sizeRatio);
	                           
	                               wormMaster.GetBody().modelLocator.modelTransform.localScale = new Vector3(scale, scale, scale);
								   wormMaster.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("ElitePoisonEquipment"));
								   wormMaster.GetBody().isElite = true;

								   Deployable deployable = wormMaster.gameObject.GetComponent<Deployable>();
								   if (deployable)
								   {
									   // Ties the worm to the holder's master under the slot
									   // registered above.
									   body.master.AddDeployable(deployable, bigWorm);
								   }
							   }
						   };
						}
						DirectorCore.instance.TrySpawnObject(directorSpawnRequest);

	                    // If wormMaster is still unset once the request returns, a retry comes
	                    // after 1 second; otherwise the next summon waits 30 seconds.
	                    if(wormMaster == null)
	                    {
	                        wormResummonCooldown = 1f;
	                    }
	                    else
	                    {
	                        wormResummonCooldown = 30f;
	                    }
					}
				}
			}
		}
	}
}
