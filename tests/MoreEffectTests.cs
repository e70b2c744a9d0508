/*
 * Checks, one test per synergy item, that the item shows its effect in the simulated game: damage
 * trails, reflected hits, shield, barrier and money gains, skill refills, a summoned ally and
 * widened blasts. Each test makes a holder with Game.Holder or Game.Give, advances time with
 * Engine.Step, then reads health, shield, buffs, components or fired projectiles. Tests that
 * change a shared config value save it first and restore it in a finally block, so a failing
 * assert cannot leak the change into later tests. The expected numbers assume a damage stat of 12
 * and a full health of 110, as the asserts use them.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using Xunit;

namespace Synergies.Tests
{
    // Jobs 20-31: each synergy item, given directly, shows its effect through its own code.
    public class MoreEffectTests
    {
        /// <summary>
        /// Spawns a monster at (x, 0, z) on Game.Monster's default team and returns its body; the
        /// shard test relies on that team differing from TeamIndex.Player.
        /// </summary>
        private static CharacterBody Enemy(float x, float z)
        {
            return Game.Monster(new Vector3(x, 0f, z)).GetBody();
        }

        /// <summary>
        /// RecalculateStats runs before the recharge so the body's maximum shield already includes
        /// the new base when RechargeShield is called.
        /// </summary>
        private static void GiveShield(CharacterBody body, float shield)
        {
            body.baseMaxShield = shield;
            body.RecalculateStats();
            body.healthComponent.RechargeShield(shield);
        }

        [Fact]
        public void BlazingBootsBurnOnlyWhileSprintingWithDpsFromMoveSpeed()
        {
            // Before any sprint the trail exists but is inactive, and the enemy one unit away is
            // still at full health after half a second.
            CharacterBody body = Game.Holder("ITEM_SY_BOOTS");
            CharacterBody enemy = Enemy(1f, 0f);
            Engine.Step(0.5f);
            // Passing true includes inactive children; without it the inactive trail would not be
            // found and the NotNull check would fail.
            DamageTrail trail = body.GetComponentInChildren<DamageTrail>(true);
            Assert.NotNull(trail);
            Assert.False(trail.gameObject.activeSelf);
            Assert.Equal(enemy.maxHealth, enemy.healthComponent.health);

            // Both the sprint button and a move direction are set, so the body is actually
            // sprinting rather than only holding the key.
            body.inputBank.sprint.down = true;
            body.inputBank.moveVector = Vector3.forward;
            Engine.Step(0.5f);
            Assert.True(trail.gameObject.activeSelf);
            // damage × bootsDamageMult × moveSpeed (7 sprinting at 1.45)
            Assert.Equal(12f * 0.25f * 7f * 1.45f, trail.damagePerSecond, 3);
            // The asserted rate is 12 × 0.25 = 3, × 7 = 21, × 1.45 = 30.45 per second, and half a
            // second of it lowers the enemy's health.
            Assert.True(enemy.healthComponent.health < enemy.maxHealth);

            // Without the pair, a pass takes the item away, and the trail goes with it.
            body.gameObject.AddComponent<SynergyBehaviour>().AddSynergy();
            // A new enemy at the same spot must stay at full health for a whole second, showing
            // the trail is gone and not just inactive.
            CharacterBody fresh = Enemy(1f, 0f);
            Engine.Step(1f);
            Assert.Null(body.GetComponentInChildren<DamageTrail>(true));
            Assert.Equal(fresh.maxHealth, fresh.healthComponent.health);
        }

        [Fact]
        public void SpikedShieldReflectsOnlyWhileBarrierIsLeft()
        {
            CharacterBody body = Game.Holder("ITEM_SY_SHIELD");
            CharacterBody enemy = Enemy(3f, 0f);
            // With no barrier the enemy's 10 hit on the holder sends nothing back.
            Game.Hit(enemy, body, 10f);
            Assert.Equal(enemy.maxHealth, enemy.healthComponent.health);

            // The 60 barrier absorbs the following 10 hit and leaves 50, the barrier value the
            // expected reflection uses.
            body.healthComponent.AddBarrier(60f);
            var hit = new DamageInfo { attacker = enemy.gameObject, damage = 10f, position = body.corePosition };
            // TakeDamage is called with a kept DamageInfo instead of Game.Hit so the test can read
            // the hit's damage afterwards.
            body.healthComponent.TakeDamage(hit);
            // 10 × 0.5 × (1 + 50 barrier / 110 full health); the incoming hit keeps its damage.
            Assert.Equal(enemy.maxHealth - 10f * 0.5f * (1f + 50f / 110f), enemy.healthComponent.health, 3);
            // The reflection asserted above is 5 × (1 + 0.4545) ≈ 7.27 of the enemy's health.
            Assert.Equal(10f, hit.damage);

            // The reflection is the holder's hit.
            CharacterBody killer = null;
            System.Action<DamageReport> death = report => killer = report.attackerBody;
            // The handler is on a global static event, so it is removed in the finally block even
            // when the hit throws.
            GlobalEventManager.onCharacterDeathGlobal += death;
            try
            {
                // At 1 health the reflected hit kills the enemy, so the death report names the
                // body that dealt the reflection.
                enemy.healthComponent.health = 1f;
                Game.Hit(enemy, body, 10f);
            }
            finally
            {
                GlobalEventManager.onCharacterDeathGlobal -= death;
            }
            Assert.Equal(body, killer);
        }

        [Fact]
        public void MolotovLeavesABurningTrailAtTheVictimsFeet()
        {
            float chance = Synergies.molotovChance.Value;
            // At 100 every qualifying hit leaves a trail, so the outcome does not depend on a
            // roll.
            Synergies.molotovChance.Value = 100f;
            try
            {
                CharacterBody body = Game.Holder("ITEM_SY_MOLOTOV");
                CharacterBody enemy = Enemy(4f, 2f);
                // With the fourth argument at 0 the hit leaves no trail at all.
                Game.Hit(body, enemy, 1f, 0f);
                Assert.Null(enemy.GetComponentInChildren<DamageTrail>());

                Game.Hit(body, enemy, 1f);
                DamageTrail trail = enemy.GetComponentInChildren<DamageTrail>();
                // The trail sits at the victim's feet and deals 5 × 12 × 0.5 = 30 per second,
                // which a one-second step shows as lost health.
                Assert.Equal(enemy.footPosition, trail.transform.position);
                Assert.Equal(5f * 12f * 0.5f, trail.damagePerSecond, 3);
                float health = enemy.healthComponent.health;
                Engine.Step(1f);
                Assert.True(enemy.healthComponent.health < health);
            }
            finally
            {
                // Restores the saved chance for the tests that follow.
                Synergies.molotovChance.Value = chance;
            }
        }

        [Fact]
        public void ObserversRelicRechargesShieldByTheHealPlusOne()
        {
            CharacterBody body = Game.Holder("ITEM_SY_RELIC");
            GiveShield(body, 50f);
            // The shield is emptied after the 50 recharge so the gain from the heal can be read
            // directly.
            body.healthComponent.shield = 0f;
            body.healthComponent.Heal(5f, default(ProcChainMask));
            // A heal of 5 gives 5 + 1 = 6 shield.
            Assert.Equal(6f, body.healthComponent.shield);
        }

        [Fact]
        public void CrystalizedMyceliumDropsOneZoneEachStopAfterMoving()
        {
            // A new world starts with the recorded projectiles empty of this player's zones.
            Game.NewWorld();
            CharacterMaster master = Game.Player();
            CharacterBody body = master.GetBody();
            // Counts the fired projectiles whose owner is this body and whose prefab is the
            // mycelium zone.
            int Zones() => ProjectileManager.fired.Count(f => f.Value.owner == body.gameObject && f.Value.projectilePrefab == Prefabs.myceliumZone);
            // Given while standing still: nothing until it moves.
            Engine.Step(1.5f);
            Game.Give(master, "ITEM_SY_MYCELIUM");
            Engine.Step(2f);
            Assert.Equal(0, Zones());

            // Half a second of moving, then three seconds standing, makes exactly one zone,
            // dropped where the body's feet are.
            body.inputBank.moveVector = Vector3.forward;
            Engine.Step(0.5f);
            body.inputBank.moveVector = Vector3.zero;
            Engine.Step(3f);
            Assert.Equal(1, Zones());
            Assert.Equal(body.footPosition, ProjectileManager.fired.Last().Value.position);
        }

        [Fact]
        public void LostTibbersRevivesAtTheDeathSpotImmuneForThreeSeconds()
        {
            float chance = Synergies.tibbersRevChance.Value;
            try
            {
                // With the chance at 0 the first holder's death does not revive it.
                Synergies.tibbersRevChance.Value = 0f;
                CharacterBody unlucky = Game.Holder("ITEM_SY_TIBBERS");
                CharacterMaster unluckyMaster = unlucky.master;
                CharacterBody enemy = Enemy(20f, 0f);
                // The second holder dies at (5, 0, 3), the spot the revived body must appear at.
                CharacterMaster master = Game.Player("CommandoBody", new Vector3(5f, 0f, 3f));
                Game.Give(master, "ITEM_SY_TIBBERS");
                Game.Hit(enemy, unlucky, 1000f);
                // The chance is raised only after the unlucky death, so the second death always
                // revives.
                Synergies.tibbersRevChance.Value = 100f;
                Game.Hit(enemy, master.GetBody(), 1000f);
                Assert.Null(master.GetBody());

                // The revive comes back to the main thread: after its 2 s, it waits for a step.
                var watch = Stopwatch.StartNew();
                Thread.Sleep(2500);
                Assert.Null(master.GetBody());
                while (!master.GetBody() && watch.ElapsedMilliseconds < 10000)
                {
                    Engine.Step(0.02f);
                }
                CharacterBody revived = master.GetBody();
                Assert.NotNull(revived);
                Assert.Equal(new Vector3(5f, 0f, 3f), revived.footPosition);
                // The holder that died at chance 0 stays dead.
                Assert.Null(unluckyMaster.GetBody());
                // Immunity is present 2.9 s after the revive and gone by 3.1 s.
                Engine.Step(2.9f);
                Assert.True(revived.HasBuff(RoR2Content.Buffs.Immune));
                Engine.Step(0.2f);
                Assert.False(revived.HasBuff(RoR2Content.Buffs.Immune));
            }
            finally
            {
                Synergies.tibbersRevChance.Value = chance;
            }
        }

        [Fact]
        public void ArcReactorBlastsOnceWhenShieldBreaksAndStripsEnemyShields()
        {
            CharacterBody body = Game.Holder("ITEM_SY_REACTOR");
            // Crit is zeroed so the blast damage checked below is exact.
            body.baseCrit = 0f;
            CharacterBody bare = Enemy(3f, 0f);
            CharacterBody shielded = Enemy(0f, 3f);
            // This enemy has 100 shield of its own; the other has none.
            GiveShield(shielded, 100f);
            // Spawned without shield: nothing to break yet.
            Engine.Step(0.5f);
            Assert.Equal(bare.maxHealth, bare.healthComponent.health);

            // The holder gets its 50 shield only now, then the enemy's 50 hit takes it all.
            GiveShield(body, 50f);
            Engine.Step(0.1f);
            Game.Hit(bare, body, 50f);
            Engine.Step(1f);
            // One blast of damage × reactorDamageMult
            Assert.Equal(bare.maxHealth - 12f * 5f, bare.healthComponent.health, 3);
            Assert.Equal(0f, shielded.healthComponent.shield);
            Assert.Equal(shielded.maxHealth, shielded.healthComponent.health);
        }

        [Fact]
        public void OmarsWalletPaysForDamageToDeathMarkedEnemies()
        {
            CharacterBody body = Game.Holder("ITEM_SY_OMAR");
            CharacterBody enemy = Enemy(3f, 0f);
            // An unmarked enemy pays nothing.
            Game.Hit(body, enemy, 30f);
            Assert.Equal(0u, body.master.money);

            enemy.AddTimedBuff(RoR2Content.Buffs.DeathMark, 7f);
            // The same 30 hit on a marked enemy pays 30 × 0.05 = 1.5, rounded up to 2.
            Game.Hit(body, enemy, 30f);
            // ceil(30 × 0.05)
            Assert.Equal(2u, body.master.money);
        }

        [Fact]
        public void PridwensShardGivesBarrierPerNearbyEnemyEveryDelay()
        {
            CharacterBody body = Game.Holder("ITEM_SY_SHARD");
            // Two enemies are 3 and 10 units away, one is 50 away, and a player-team monster
            // stands about 2.8 away; only the two near enemies count.
            Enemy(3f, 0f);
            Enemy(0f, -10f);
            Enemy(50f, 0f);
            Game.Monster(new Vector3(2f, 0f, 2f), TeamIndex.Player);
            // Nothing by 4.8 s, then 2 enemies × 10 = 20 barrier by 5.2 s.
            Engine.Step(4.8f);
            Assert.Equal(0f, body.healthComponent.barrier);
            Engine.Step(0.4f);
            Assert.Equal(2f * 10f, body.healthComponent.barrier);
        }

        [Fact]
        public void WarPlansRefillsTheSkillsOnEquipmentUse()
        {
            CharacterBody body = Game.Holder("ITEM_SY_WAR");
            // The equipment gives ExecuteIfReady something to fire; every skill is emptied first
            // so the refill is visible.
            body.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("CommandMissile"));
            foreach (GenericSkill skill in body.skillLocator.allSkills)
            {
                skill.stock = 0;
            }
            Assert.True(body.equipmentSlot.ExecuteIfReady());
            Assert.All(body.skillLocator.allSkills, skill => Assert.Equal(skill.maxStock, skill.stock));
        }

        [Fact]
        public void MoonJellieSummonsABoostedEliteJellyfishAlly()
        {
            float size = Synergies.jellyfishSize.Value;
            // Size 2 must show as a model scale of (2, 2, 2).
            Synergies.jellyfishSize.Value = 2f;
            try
            {
                CharacterBody body = Game.Holder("ITEM_SY_JELLYFISH");
                body.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("CommandMissile"));
                Assert.True(body.equipmentSlot.ExecuteIfReady());
                // Single expects exactly one master with a jellyfish body; the body check comes
                // first because a master may have none.
                CharacterMaster jelly = Object.FindObjectsOfType<CharacterMaster>().Single(m => m.GetBody() && m.GetBody().baseNameToken == "JELLYFISH_BODY_NAME");
                Assert.Equal(TeamIndex.Player, jelly.teamIndex);
                Assert.Equal(10, jelly.inventory.GetItemCount(RoR2Content.Items.BoostHp));
                Assert.Equal(10, jelly.inventory.GetItemCount(RoR2Content.Items.BoostDamage));
                Assert.Equal(30, jelly.inventory.GetItemCount(RoR2Content.Items.HealthDecay));
                Assert.Equal(Vector3.one * 2f, jelly.GetBody().modelLocator.modelTransform.localScale);
                Assert.StartsWith("Elite", EquipmentCatalog.GetEquipmentDef(jelly.inventory.currentEquipmentIndex).name);
                // 30 HealthDecay items: it lives 30 seconds.
                Engine.Step(29.8f);
                Assert.True(jelly.GetBody().healthComponent.alive);
                Engine.Step(0.4f);
                Assert.False(jelly);
            }
            finally
            {
                Synergies.jellyfishSize.Value = size;
            }
        }

        [Fact]
        public void MoabWidensBlastsOnlyUnderWarbanner()
        {
            CharacterBody body = Game.Holder("ITEM_SY_BOMB");
            CharacterBody enemy = Enemy(5f, 0f);
            // The blast is centred at height 1 with radius 2 and the enemy is about 5.1 away, so
            // it misses; with no falloff a hit deals exactly the base 10.
            var blast = new BlastAttack { attacker = body.gameObject, teamIndex = TeamIndex.Player, position = Vector3.up, radius = 2f, baseDamage = 10f, falloffModel = BlastAttack.FalloffModel.None };
            Assert.Equal(0, blast.Fire().hitCount);

            // Under Warbanner the same blast object hits the enemy, its radius now 2 + 5 = 7, for
            // exactly 10 damage.
            body.AddBuff(RoR2Content.Buffs.Warbanner);
            Assert.Equal(1, blast.Fire().hitCount);
            Assert.Equal(2f + 5f, blast.radius);
            Assert.Equal(enemy.maxHealth - 10f, enemy.healthComponent.health, 3);
        }
    }
}
