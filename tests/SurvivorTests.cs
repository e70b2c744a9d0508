/*
 * Checks the two custom survivors and the items that lead to them: the crown turns its holder into
 * the King and sets luck, the eyeball gives Beholder skills and then its body, the Beholder's four
 * skills fire with the expected timing and numbers, its passive stacks burst, and the King's
 * skills enter their states. Spawn starts a new world and clears the record of fired projectiles,
 * so each test counts from zero; Bolt fires a primary projectile by hand to drive the passive
 * without the skill. Config switches for playable survivors are checked by running the example
 * program in separate processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using EntityStates.BrotherMonster;
using RoR2;
using RoR2.Projectile;
using RoR2.Skills;
using UnityEngine;
using Xunit;

namespace Synergies.Tests
{
    public class SurvivorTests
    {
        /// <summary>
        /// A shortcut to the projectile record that every test shares; it is cleared in Spawn and
        /// between skill checks.
        /// </summary>
        private static readonly List<KeyValuePair<GameObject, FireProjectileInfo>> fired = ProjectileManager.fired;

        private static CharacterBody Spawn(string bodyName)
        {
            Game.NewWorld();
            fired.Clear();
            CharacterMaster player = Game.Player(bodyName);
            // One step lets the new body finish setting up before the test reads it.
            Engine.Step(0.02f);
            return player.GetBody();
        }

        private static SkillDef[] Skills(CharacterBody body)
        {
            SkillLocator s = body.skillLocator;
            // Primary, secondary, utility and special, in that order, so arrays from two calls
            // compare slot by slot.
            return new[] { s.primary.skillDef, s.secondary.skillDef, s.utility.skillDef, s.special.skillDef };
        }

        [Fact]
        public void TheCrownTurnsItsHolderIntoTheKingAndSetsLuck()
        {
            CharacterMaster player = Spawn("CommandoBody").master;
            Game.Give(player, "ITEM_SY_CROWN");
            Engine.Step(0.02f);
            // The body changes one step after the give; the check uses StartsWith because the
            // instance name carries a suffix.
            Assert.StartsWith("SynergiesKingBody", player.GetBody().name);

            int gummies = player.gummyClonesSetUp;
            Game.Give(player, "Clover", 3);
            Game.Give(player, "LunarBadLuck");
            // 3 Clover minus 1 LunarBadLuck leaves luck 2, and two more gummy clones are set up.
            Assert.Equal(2f, player.luck);
            Assert.Equal(gummies + 2, player.gummyClonesSetUp);
        }

        [Fact]
        public void TheEyeballGivesTheBeholderSkillsThenItsBody()
        {
            CharacterBody body = Spawn("CommandoBody");
            CharacterMaster player = body.master;
            Game.Give(player, "ITEM_SY_EYEBALL");
            // The skills change at once on the give, the body only after a step.
            Assert.Equal(new[] { Survivors.BeholderPrimary, Survivors.BeholderSecondary, Survivors.BeholderUtility, Survivors.BeholderSpecial }, Skills(body));
            Engine.Step(0.02f);
            Assert.Equal("SY_BEHOLDER_NAME", player.GetBody().baseNameToken);

            // The King keeps its own skills and its body.
            CharacterBody king = Spawn("SynergiesKingBody");
            SkillDef[] kingSkills = Skills(king);
            Game.Give(king.master, "ITEM_SY_EYEBALL");
            Engine.Step(0.02f);
            // Given to the King, the eyeball changes neither the body nor its skills.
            Assert.Same(king, king.master.GetBody());
            Assert.Equal(kingSkills, Skills(king));
        }

        [Fact]
        public void TheBeholderIsBuiltAndItsSkillsFire()
        {
            CharacterBody body = Spawn("SYBeholderBody");
            Assert.Equal(95f, body.maxHealth);
            Assert.Equal(12f, body.damage);
            Assert.Equal("ModelBase", body.modelLocator.modelTransform.parent.name);
            Assert.Single(body.modelLocator.modelTransform.GetComponent<ModelSkinController>().skins);
            Assert.Same(body.healthComponent, body.modelLocator.modelTransform.GetComponent<HurtBoxGroup>().mainHurtBox.healthComponent);
            Assert.Same(BodyCatalog.FindBodyPrefab("SYBeholderBody"), MasterCatalog.FindMasterPrefab("SYBeholderMaster").GetComponent<CharacterMaster>().bodyPrefab);
            CharacterBody monster = Game.Monster(new Vector3(0f, 0f, 1.5f)).GetBody();
            monster.healthComponent.health = 5000f;
            // Crit is zeroed so each projectile's damage is exact.
            body.baseCrit = 0f;
            body.RecalculateStats();

            // Primary: 20 bolts of 50% as its state ends.
            Assert.True(body.skillLocator.primary.ExecuteIfReady());
            Engine.Step(0.5f);
            // Nothing at 0.5 s; by 0.7 s twenty bolts of 6, half of 12.
            Assert.Empty(fired);
            Engine.Step(0.2f);
            Assert.Equal(20, fired.Count(f => f.Value.projectilePrefab == Prefabs.beholderPrimaryProjectile && f.Value.damage == 6f));

            // Each bolt strikes the monster, each third stack bursts for 8% of its 110 full health.
            Assert.Equal(5000f - 20 * 6f - 6 * 8.8f, monster.healthComponent.health, 2);

            // Secondary: one 260% projectile at once, spending a charge.
            fired.Clear();
            Assert.True(body.skillLocator.secondary.ExecuteIfReady());
            Engine.Step(0.02f);
            // One charge is spent, one left; the first projectile is the 12 × 2.6 = 31.2
            // secondary, out of five fired in all.
            Assert.Equal(1, body.skillLocator.secondary.stock);
            Assert.Same(Prefabs.beholderSecondaryProjectile, fired[0].Value.projectilePrefab);
            Assert.Equal(12f * 2.6f, fired[0].Value.damage, 3);
            Assert.Equal(5, fired.Count);

            // Utility: the rift drops on the aimed ground point on a primary press, 400% with slow.
            fired.Clear();
            // Aimed 45° down from an eye 1.66 high, the ground point lies 1.66 ahead.
            body.inputBank.aimDirection = new Vector3(0f, -1f, 1f);
            Assert.True(body.skillLocator.utility.ExecuteIfReady());
            Engine.Step(0.1f);
            // The rift waits for a primary press; then one area of 48, 400% of 12, drops with
            // slow.
            Assert.Empty(fired);
            body.inputBank.skill1.down = true;
            Engine.Step(0.02f);
            body.inputBank.skill1.down = false;
            FireProjectileInfo rift = fired.Single().Value;
            Assert.Same(Prefabs.beholderUtilityAreaDot, rift.projectilePrefab);
            Assert.Equal(48f, rift.damage);
            Assert.Equal(DamageType.SlowOnHit, rift.damageTypeOverride);
            Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 0f, 1.66f), rift.position), 3);

            // Special: 4 s of laser with the shield; damage hits each 0.16 s, empty ones each 0.62 s.
            var hits = new List<DamageInfo>();
            // The hook calls the original first, then records every hit, so the laser's hits can
            // be counted by damage type.
            On.RoR2.GlobalEventManager.hook_OnHitEnemy record = (orig, self, info, victim) => { orig(self, info, victim); hits.Add(info); };
            On.RoR2.GlobalEventManager.OnHitEnemy += record;
            try
            {
                body.inputBank.aimDirection = Vector3.forward;
                Assert.True(body.skillLocator.special.ExecuteIfReady());
                Engine.Step(0.02f);
                Transform eye = body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild("EyeCenter");
                Transform laserEnd = eye.GetChild(0).Find("LaserEnd");
                Assert.NotNull(body.GetComponentInChildren<NetworkedBodyAttachment>());
                // The laser's end follows the aim: 80 units out, then the ground point.
                Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 1.66f, 80f), laserEnd.position), 3);
                body.inputBank.aimDirection = new Vector3(0f, -1f, 1f);
                Engine.Step(0.02f);
                Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 0f, 1.66f), laserEnd.position), 3);
                body.inputBank.aimDirection = Vector3.forward;
                Engine.Step(4f);
                // Over 4 s, 4 / 0.16 = 25 igniting hits and 4 / 0.62 ≈ 6.45, so 6 blocking hits;
                // then the attachment and the laser are gone.
                Assert.Equal(25, hits.Count(h => h.damageType == DamageType.PercentIgniteOnHit));
                Assert.Equal(6, hits.Count(h => h.damageType == DamageType.BypassBlock));
                Assert.Null(body.GetComponentInChildren<NetworkedBodyAttachment>());
                Assert.Equal(0, eye.childCount);
            }
            finally
            {
                // Removed in the finally block so the hook cannot remain on the global event after
                // a failed assert.
                On.RoR2.GlobalEventManager.OnHitEnemy -= record;
            }
        }

        private static void Bolt(CharacterBody owner)
        {
            // A bare primary projectile of damage 1 at height 1 from the given owner, with no
            // skill state involved.
            ProjectileManager.instance.FireProjectile(new FireProjectileInfo { projectilePrefab = Prefabs.beholderPrimaryProjectile, owner = owner.gameObject, position = Vector3.up, rotation = Quaternion.identity, damage = 1f });
        }

        [Fact]
        public void ThreeStacksBurstAndABurstKillResetsTheSpecial()
        {
            CharacterBody body = Spawn("SYBeholderBody");
            CharacterBody monster = Game.Monster(new Vector3(0f, 0f, 5f)).GetBody();
            Bolt(body);
            Bolt(body);
            // Two bolts leave 2 stacks; the third bursts and clears them, so 110 − 3 − 8.8 = 98.2
            // is left.
            Assert.Equal(2, monster.GetBuffCount(Prefabs.beholderPassive));
            Bolt(body);
            Assert.Equal(0, monster.GetBuffCount(Prefabs.beholderPassive));
            Assert.Equal(110f - 3f - 8.8f, monster.healthComponent.health, 3);

            Assert.True(body.skillLocator.special.ExecuteIfReady());
            // The special is spent to 0, and the enemy set to 10 health so the next burst kills
            // it.
            Assert.Equal(0, body.skillLocator.special.stock);
            monster.healthComponent.health = 10f;
            Bolt(body);
            Bolt(body);
            Bolt(body);
            Assert.False(monster.healthComponent.alive);
            // A kill by a burst gives back one charge of the special.
            Assert.Equal(1, body.skillLocator.special.stock);
        }

        [Fact]
        public void TheKingQuickStepsAndSmashes()
        {
            CharacterBody king = Spawn("SynergiesKingBody");
            GenericSkill step = king.skillLocator.utility;
            // Both skills are registered content with names of their own.
            Assert.Contains(step.skillDef, ContentManager.skillDefs);
            Assert.Contains(king.skillLocator.special.skillDef, ContentManager.skillDefs);
            Assert.Equal("Quick Step", Language.GetString(step.skillDef.skillNameToken));
            Assert.Equal("Ground Smash", Language.GetString(king.skillLocator.special.skillDef.skillNameToken));
            EntityStateMachine machine = EntityStateMachine.FindByCustomName(king.gameObject, "Body");
            // Quick Step starts with 2 charges; one use enters SlideIntroState and leaves 1.
            Assert.Equal(2, step.stock);
            Assert.True(step.ExecuteIfReady());
            Engine.Step(0.02f);
            Assert.IsType<SlideIntroState>(machine.state);
            Assert.Equal(1, step.stock);

            // The smash starts empty and is ready after its 12 s.
            Engine.Step(12f);
            Assert.True(king.skillLocator.special.ExecuteIfReady());
            Engine.Step(0.02f);
            Assert.IsType<EnterSkyLeap>(machine.state);
        }

        [Fact]
        public void TheConfigListsMithrixAndHidesTheBeholder()
        {
            // Another start, in its own process, with both switches turned over.
            string dir = Path.Combine(Path.GetTempPath(), "synergies-list-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "BepInEx", "config"));
            // The file makes Mithrix playable and the Beholder not.
            File.WriteAllText(Path.Combine(dir, "BepInEx", "config", Synergies.ModGuid + ".cfg"), "[Faded Crown]\nPlayable Mithrix = true\n[Eye of the Beholder]\nPlayable Beholder = false\n");
            // The example exits 0 when Mithrix is chosen and 1 for the Beholder.
            foreach (var (survivor, exitCode) in new[] { ("Mithrix", 0), ("Beholder", 1) })
            {
                var start = new ProcessStartInfo("dotnet", "\"" + typeof(Example.Program).Assembly.Location + "\" --survivor " + survivor) { WorkingDirectory = dir, RedirectStandardOutput = true };
                using (Process process = Process.Start(start))
                {
                    process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Assert.Equal(exitCode, process.ExitCode);
                }
            }
        }

        [Fact]
        public void TheCrownOutranksTheEyeAndSkillsComeBackWithoutIt()
        {
            CharacterBody body = Spawn("CommandoBody");
            SkillDef[] own = Skills(body);
            Game.Give(body.master, "ITEM_SY_EYEBALL");
            // Removing the eyeball brings the original skills back.
            body.inventory.RemoveItem(ItemCatalog.FindItemIndex("ITEM_SY_EYEBALL"));
            Assert.Equal(own, Skills(body));

            CharacterMaster beholder = Spawn("SYBeholderBody").master;
            // The crown on a Beholder still makes the King.
            Game.Give(beholder, "ITEM_SY_CROWN");
            Engine.Step(0.02f);
            Assert.StartsWith("SynergiesKingBody", beholder.GetBody().name);
        }

        [Fact]
        public void TheRiftDropsByItselfAfterOneAndAHalfSeconds()
        {
            CharacterBody body = Spawn("SYBeholderBody");
            Assert.True(body.skillLocator.utility.ExecuteIfReady());
            // With no press the rift drops by itself between 1.4 s and 1.6 s.
            Engine.Step(1.4f);
            Assert.Empty(fired);
            Engine.Step(0.2f);
            Assert.Single(fired);
        }

        [Fact]
        public void OnlyTheBeholdersTaggedOrPoisonHitsStackAndStacksWearOff()
        {
            CharacterBody body = Spawn("SYBeholderBody");
            CharacterBody monster = Game.Monster(new Vector3(0f, 0f, 5f)).GetBody();
            // A bolt from another player adds no stack.
            Bolt(Game.Player().GetBody());
            Assert.Equal(0, monster.GetBuffCount(Prefabs.beholderPassive));
            // Poison damage from the Beholder adds a stack, and its own bolt a second one.
            monster.healthComponent.TakeDamage(new DamageInfo { attacker = body.gameObject, damageType = DamageType.PoisonOnHit });
            Bolt(body);
            Assert.Equal(2, monster.GetBuffCount(Prefabs.beholderPassive));
            // After 6.1 s the stacks have worn off, so the next bolt starts again at 1.
            Engine.Step(6.1f);
            Bolt(body);
            Assert.Equal(1, monster.GetBuffCount(Prefabs.beholderPassive));
        }
    }
}
