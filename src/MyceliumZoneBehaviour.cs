/*
 * Drops one mycelium zone projectile at the holder's feet each time the body comes to rest after
 * moving. canSpawn is armed by any step spent moving and used up by the spawn. Standing still
 * therefore yields one zone, and a body that has not moved yet yields none. Only the copy with
 * authority fires it.
 */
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
using HG;

namespace Synergies
{
    internal class MyceliumZoneBehaviour : CharacterBody.ItemBehavior
    {
        private bool canSpawn = false;

        private void FixedUpdate()
        {
            if (body && body.inventory)
            {
                if (body.inventory.GetItemCount(ItemCatalog.FindItemIndex("ITEM_SY_MYCELIUM")) > 0)
                {
                    if(body.GetNotMoving() && canSpawn && body.hasEffectiveAuthority)
                    {
                        // The zone's damage is the holder's damage times the config multiplier,
                        // and crit is rolled once per zone.
                        ProjectileManager.instance.FireProjectile(Prefabs.myceliumZone, body.footPosition, Quaternion.identity, gameObject, body.damage * Synergies.myceliumDamageMult.Value, 0f, Util.CheckRoll(body.crit, body.master), DamageColorIndex.Default, null, 1f);
                        canSpawn = false;
                    }

                    if(!body.GetNotMoving())
                    {
                        canSpawn = true;
                    }
                }
            }
        }
    }
}
