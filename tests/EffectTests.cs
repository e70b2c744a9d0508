/*
 * Drives each synergy item through the game's own flow and checks its visible result. Each test
 * builds a fresh world through Game.Holder or Game.NewWorld, advances simulated time with
 * Engine.Step, lands hits with Game.Hit and then reads buffs, health, armor, skill stocks,
 * cooldowns or spawned objects. Expected values come from the plugin's static config entries on
 * Synergies, so a test that changes one restores it in a finally block.
 */
using System.Linq;
using EntityStates;
using RoR2;
using UnityEngine;
using Xunit;

namespace Synergies.Tests
{
    // Jobs 8-19: each synergy item, given to a player, shows its effect through its own code.
    public class EffectTests
    {
        [Fact]
        public void GoldenHorseshoeDashesAlongTheMoveDirectionOnceItsCooldownHasPassed()
        {
            CharacterBody body = Game.Holder("ITEM_SY_HORSETHREAD");
            body.inputBank.moveVector = Vector3.right;
            Engine.Step(1f);
            // Too early: the key does nothing.
            Input.PressKey(Synergies.horseDashKey.Value);
            Engine.Step(0.02f);
            Assert.False(body.HasBuff(Prefabs.horseDashCD));
            // Elapsed time reaches 1 + 0.02 + (horseDashCD − 1) = horseDashCD + 0.02 s, just past
            // the cooldown, so the next press dashes.
            Engine.Step(Synergies.horseDashCD.Value - 1f);
            // Position is sampled just before the dash so the range below measures only the last
            // 0.2 s.
            float x = body.transform.position.x;
            Input.PressKey(Synergies.horseDashKey.Value);
            Engine.Step(0.2f);
            Assert.True(body.HasBuff(Prefabs.horseDashCD));
            // Walking 0.2 s × 7 = 1.4, and the dash 7 steps × 7 × 10 × 0.02 = 9.8, all along x.
            Assert.InRange(body.transform.position.x - x, 11.1f, 11.3f);
            // The move vector has no z part, so the dash adds none either, to three decimal
            // places.
            Assert.Equal(0f, body.transform.position.z, 3);
        }

        [Fact]
        public void PowerCellGivesEachHoldersSpecialItsChargesPerItem()
        {
            Game.NewWorld();
            CharacterMaster[] holders = { Game.Player(), Game.Player("SYBeholderBody") };
            CharacterBody monster = Game.Monster(new Vector3(5f, 0f, 0f)).GetBody();
            int monsterStock = monster.skillLocator.special.maxStock;
            foreach (CharacterMaster holder in holders)
            {
                Game.Give(holder, "ITEM_SY_POWERCELL", 2);
            }
            // Stocks are read only after one 0.02 s step, which lets the change land on the next
            // update if it is not applied at once.
            Engine.Step(0.02f);
            foreach (CharacterMaster holder in holders)
            {
                GenericSkill special = holder.GetBody().skillLocator.special;
                // Two cells, so the stock rises by twice cellCharge over the skill definition's
                // base, for both the Commando and the other body.
                Assert.Equal(special.skillDef.baseMaxStock + 2 * Synergies.cellCharge.Value, special.maxStock);
            }
            // The skill asset is shared: a monster Commando without the cell keeps its stock.
            Assert.Equal(monsterStock, monster.skillLocator.special.maxStock);
        }

        [Fact]
        public void ReinvigoratingSporeGivesArmorOnlyWhileStandingStill()
        {
            CharacterBody body = Game.Holder("ITEM_SY_REINVSPORE");
            body.inputBank.moveVector = Vector3.forward;
            Engine.Step(2f);
            Assert.Equal(0f, body.armor);
            body.inputBank.moveVector = Vector3.zero;
            // After 1.1 s standing still the full sporeArmorMult is on; 0.1 s of walking again
            // takes all of it away.
            Engine.Step(1.1f);
            Assert.Equal(Synergies.sporeArmorMult.Value, body.armor);
            body.inputBank.moveVector = Vector3.forward;
            Engine.Step(0.1f);
            Assert.Equal(0f, body.armor);
        }

        [Fact]
        public void IridescentPearlScalesEveryCooldownByItsStacks()
        {
            CharacterBody body = Game.Holder("ITEM_SY_IRIPEARL", 3);
            // Each stack adds pearlCD to a base of 1, so three stacks give 1 + 3 × pearlCD on
            // every skill, matched to four decimals for float rounding.
            Assert.All(body.skillLocator.allSkills, s => Assert.Equal(1f + 3 * Synergies.pearlCD.Value, s.cooldownScale, 4));
        }

        [Fact]
        public void FamishedFangsHealsOnHitButNotForAHitInAHealChain()
        {
            CharacterBody body = Game.Holder("ITEM_SY_FAMISHFANGS", 2);
            CharacterBody monster = Game.Monster(new Vector3(5f, 0f, 0f)).GetBody();
            // Starting at 50 of the 110 full health leaves room for the 5-point heal to show.
            body.healthComponent.health = 50f;
            Game.Hit(body, monster, 100f, 0.5f);
            // 2 stacks × 0.5 × 100 × 0.05
            Assert.Equal(55f, body.healthComponent.health, 3);
            var chain = new ProcChainMask();
            chain.AddProc(ProcType.RepeatHeal);
            // A hit whose proc chain already carries RepeatHeal heals nothing, so health stays at
            // 55 even at the higher proc coefficient of 1.
            Game.Hit(body, monster, 5f, 1f, chain);
            Assert.Equal(55f, body.healthComponent.health, 3);
        }

        [Fact]
        public void PeaceFlagHealsOnLeavingCombat()
        {
            CharacterBody body = Game.Holder("ITEM_SY_PEACEFLAG");
            body.healthComponent.health = 10f;
            // No heal at 6.9 s and a full peaceHealMult heal by 7.1 s, so leaving combat falls
            // between them for a body that has never fought.
            Engine.Step(6.9f);
            Assert.Equal(10f, body.healthComponent.health);
            Engine.Step(0.2f);
            Assert.Equal(10f + Synergies.peaceHealMult.Value, body.healthComponent.health);
        }

        [Fact]
        public void FungalPigmentsTurnsAHealAtFullHealthIntoBarrierUpToTheCap()
        {
            HealthComponent health = Game.Holder("ITEM_SY_FUNGIES").healthComponent;
            health.health = 50f;
            health.Heal(10f, default(ProcChainMask));
            Assert.Equal(0f, health.barrier);
            health.health = health.fullHealth;
            // The cap is 0.5 × 110 = 55: the second heal starts under it, the third does not.
            health.Heal(40f, default(ProcChainMask));
            health.Heal(40f, default(ProcChainMask));
            health.Heal(40f, default(ProcChainMask));
            // Barrier goes 0 → 40 → 80: the cap is checked before each heal, not applied as a
            // clamp, so the second heal may pass 55.
            Assert.Equal(80f, health.barrier);
        }

        [Fact]
        public void AdrenalineShotBuffsOnHitAndDodgesHitsWhileSprinting()
        {
            float chance = Synergies.adrenalineProcChance.Value;
            // Forcing a 100 chance makes the on-hit buff certain; the entry is static, hence the
            // restore in finally.
            Synergies.adrenalineProcChance.Value = 100f;
            try
            {
                CharacterBody body = Game.Holder("ITEM_SY_ADRENALINE");
                CharacterBody monster = Game.Monster(new Vector3(5f, 0f, 0f)).GetBody();
                Game.Hit(body, monster, 10f);
                Assert.True(body.HasBuff(Synergies.adrenalineBuff));
                Game.Hit(monster, body, 10f);
                // Not sprinting, the 10-point hit lands: 110 − 10 = 100.
                Assert.Equal(100f, body.healthComponent.health);
                body.inputBank.moveVector = Vector3.forward;
                body.inputBank.sprint.PushState(true);
                Engine.Step(0.02f);
                Game.Hit(monster, body, 10f);
                // Sprinting, the same hit leaves health at 100 and a bear effect is spawned for
                // the dodge.
                Assert.Equal(100f, body.healthComponent.health);
                Assert.Contains(EffectManager.spawned, e => e.Key == HealthComponent.AssetReferences.bearEffectPrefab);
            }
            finally
            {
                Synergies.adrenalineProcChance.Value = chance;
            }
        }

        [Fact]
        public void SerratedDirkTurnsABleedIntoOneHit()
        {
            CharacterBody body = Game.Holder("ITEM_SY_DIRK");
            CharacterBody monster = Game.Monster(new Vector3(5f, 0f, 0f)).GetBody();
            var burn = new InflictDotInfo { victimObject = monster.gameObject, attackerObject = body.gameObject, dotIndex = DotController.DotIndex.Burn, duration = 4f, damageMultiplier = 1f };
            DotController.InflictDot(ref burn);
            var bleed = burn;
            bleed.dotIndex = DotController.DotIndex.Bleed;
            DotController.InflictDot(ref bleed);
            // Only the burn remains in the list, so the bleed was never added as a damage over
            // time.
            Assert.Equal(DotController.DotIndex.Burn, Assert.Single(monster.GetComponent<DotController>().dotStackList).dotIndex);
            // 2.4 × 12 damage × (1 + 0.5)
            Assert.Equal(110f - 43.2f, monster.healthComponent.health, 3);
        }

        [Fact]
        public void SoulOfASacrificedRemnantClearsTheEquipmentCooldownOnAKill()
        {
            CharacterBody body = Game.Holder("ITEM_SY_REMNANT");
            CharacterBody monster = Game.Monster(new Vector3(5f, 0f, 0f)).GetBody();
            body.inventory.SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex("CommandMissile"));
            Assert.True(body.equipmentSlot.ExecuteIfReady());
            Game.Hit(body, monster, 10f);
            // A hit that does not kill leaves the missile's full 45 s cooldown.
            Assert.Equal(45f, body.inventory.equipmentCooldown);
            // 1000 damage far exceeds the monster's 110 health, so this hit kills and the cooldown
            // is cleared.
            Game.Hit(body, monster, 1000f);
            Assert.Equal(0f, body.inventory.equipmentCooldown);
        }

        [Fact]
        public void CorruptedPerforatorSummonsAPoisonWormAllyAndResummons30SecondsAfterLosingIt()
        {
            CharacterBody body = Game.Holder("ITEM_SY_CORRUPT");
            System.Func<CharacterMaster[]> worms = () => Object.FindObjectsOfType<CharacterMaster>().Where(m => m.name.StartsWith("MagmaWorm")).ToArray();
            Engine.Step(0.02f);
            CharacterMaster worm = Assert.Single(worms());
            Assert.Equal(TeamIndex.Player, worm.teamIndex);
            // Config 100 / 10 boost items each, and a scale of 0.01 × (1 + 50 / 100).
            Assert.Equal(10, worm.inventory.GetItemCount(RoR2Content.Items.BoostDamage));
            Assert.Equal(10, worm.inventory.GetItemCount(RoR2Content.Items.BoostHp));
            Assert.Equal(0.015f, worm.GetBody().modelLocator.modelTransform.localScale.x, 5);
            Assert.Equal(EquipmentCatalog.FindEquipmentIndex("ElitePoisonEquipment"), worm.inventory.currentEquipmentIndex);
            Assert.True(worm.GetBody().isElite);
            Assert.Equal(body.master, worm.GetComponent<Deployable>().ownerMaster);
            Engine.Step(5f);
            Assert.Single(worms());
            // Killed, the worm's master goes with its body.
            worm.GetBody().healthComponent.TakeDamage(new DamageInfo { damage = 1e9f });
            // 29.9 s after the kill there is still no worm; 0.2 s more, past 30 s, brings one
            // back.
            Engine.Step(29.9f);
            Assert.Empty(worms());
            Engine.Step(0.2f);
            Assert.Single(worms());
        }

        [Fact]
        public void KdrStunsAnEnemyInItsBoxOnceWhenSprintingOutOfCombat()
        {
            CharacterBody body = Game.Holder("ITEM_SY_KDR");
            CharacterBody monster = Game.Monster(new Vector3(0f, 0f, 2f)).GetBody();
            // Zero crit keeps a critical strike from changing the exact damage checked below.
            body.baseCrit = 0f;
            // 5.1 s of standing still leaves the monster untouched: the box only hits while
            // sprinting.
            Engine.Step(5.1f);
            Assert.Equal(110f, monster.healthComponent.health);
            body.inputBank.moveVector = Vector3.forward;
            body.inputBank.sprint.PushState(true);
            Engine.Step(0.1f);
            // 12 damage × 4 × the sprint's speed boost of 1.45
            Assert.Equal(110f - 69.6f, monster.healthComponent.health, 3);
            Assert.IsType<StunState>(EntityStateMachine.FindByCustomName(monster.gameObject, "Body").state);
            Engine.Step(5.1f);
            // The monster is put back 2 units ahead, in the box again; unchanged health after
            // another sprint step shows the stun fires only once here.
            monster.transform.position = body.transform.position + Vector3.forward * 2f;
            Engine.Step(0.1f);
            Assert.Equal(110f - 69.6f, monster.healthComponent.health, 3);
        }
    }
}
