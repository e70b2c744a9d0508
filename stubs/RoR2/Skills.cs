// Stand-in for Risk of Rain 2's skills and entity-state machines: skill slots with stock,
// recharge and overrides, and state machines that run entity states. Written for this project
// from what its callers need; not the game's code.
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        public string skillName;
        public string skillNameToken;
        public string skillDescriptionToken;
        public Sprite icon;
        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public InterruptPriority interruptPriority = InterruptPriority.Any;
        public float baseRechargeInterval = 1f;
        public int baseMaxStock = 1;
        public int rechargeStock = 1;
        public int requiredStock = 1;
        public int stockToConsume = 1;
        public bool beginSkillCooldownOnSkillEnd;
        public bool canceledFromSprinting;
        public bool fullRestockOnAssign = true;
        public bool isCombatSkill = true;
        public bool mustKeyPress;
        public bool cancelSprintingOnActivation = true;
    }

    public class SkillFamily : ScriptableObject
    {
        [Serializable]
        public struct Variant
        {
            public SkillDef skillDef;
            public ViewablesCatalog.Node viewableNode;
        }

        public Variant[] variants = new Variant[0];

        /// <summary>
        /// Always the first variant in this stub, whereas the game's family picks the variant at
        /// its default variant index.
        /// </summary>
        public SkillDef defaultSkillDef => variants.Length > 0 ? variants[0].skillDef : null;
    }
}

namespace RoR2
{
    public class GenericSkill : MonoBehaviour
    {
        public enum SkillOverridePriority
        {
            /// <summary>
            /// The only level in this stub, so every override ties on priority and Assign takes the
            /// one added last; the game has several ordered levels.
            /// </summary>
            Replacement
        }

        private struct SkillOverride
        {
            public object source;
            public SkillDef skillDef;
            public SkillOverridePriority priority;
        }

        [SerializeField]
        private SkillFamily _skillFamily;

        private SkillDef baseSkill;
        private readonly List<SkillOverride> overrides = new List<SkillOverride>();
        private int bonusStockFromBody;
        private EntityState runningState;

        public int stock;
        public float rechargeStopwatch;
        public float cooldownScale = 1f;

        public SkillFamily skillFamily => _skillFamily;
        public SkillDef defaultSkillDef => _skillFamily ? _skillFamily.defaultSkillDef : null;
        public SkillDef skillDef { get; private set; }
        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public int maxStock => skillDef ? skillDef.baseMaxStock + bonusStockFromBody : 0;
        public float finalRechargeInterval => skillDef ? skillDef.baseRechargeInterval * cooldownScale : 0f;

        private void Awake()
        {
            baseSkill = defaultSkillDef;
            Assign();
        }

        // The skill in use: the highest-priority override, else the base skill.
        private void Assign()
        {
            SkillDef next = overrides.Count > 0 ? overrides.OrderBy(o => o.priority).Last().skillDef : baseSkill;
            if (next == skillDef)
            {
                return;
            }
            skillDef = next;
            rechargeStopwatch = 0f;
            stock = skillDef && skillDef.fullRestockOnAssign ? maxStock : 0;
        }

        public void SetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority)
        {
            if (!overrides.Any(o => o.source == source && o.skillDef == skillDef && o.priority == priority))
            {
                overrides.Add(new SkillOverride { source = source, skillDef = skillDef, priority = priority });
                Assign();
            }
        }

        public void UnsetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority)
        {
            if (overrides.RemoveAll(o => o.source == source && o.skillDef == skillDef && o.priority == priority) > 0)
            {
                Assign();
            }
        }

        public void SetBonusStockFromBody(int newBonusStockFromBody)
        {
            bonusStockFromBody = newBonusStockFromBody;
            stock = Math.Min(stock, maxStock);
        }

        public void Reset()
        {
            rechargeStopwatch = 0f;
            stock = maxStock;
        }

        public bool CanExecute()
        {
            if (!skillDef || stock < skillDef.requiredStock)
            {
                return false;
            }
            EntityStateMachine machine = EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName);
            return machine && machine.CanInterruptState(skillDef.interruptPriority);
        }

        // Puts the skill's activation state on its state machine, spending stock.
        public bool ExecuteIfReady()
        {
            if (!CanExecute())
            {
                return false;
            }
            EntityStateMachine machine = EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName);
            EntityState state = EntityStateCatalog.InstantiateState(skillDef.activationState);
            machine.SetInterruptState(state, skillDef.interruptPriority);
            stock -= skillDef.stockToConsume;
            runningState = state;
            if (characterBody && skillDef.cancelSprintingOnActivation)
            {
                characterBody.isSprinting = false;
            }
            return true;
        }

        private void FixedUpdate()
        {
            if (!skillDef || stock >= maxStock)
            {
                return;
            }
            if (skillDef.beginSkillCooldownOnSkillEnd && runningState != null && runningState.outer && runningState.outer.state == runningState)
            {
                return;
            }
            rechargeStopwatch += Time.fixedDeltaTime;
            if (rechargeStopwatch >= finalRechargeInterval)
            {
                rechargeStopwatch = 0f;
                stock = Math.Min(stock + skillDef.rechargeStock, maxStock);
            }
        }
    }

    public class SkillLocator : MonoBehaviour
    {
        [Serializable]
        public struct PassiveSkill
        {
            public bool enabled;
            public string skillNameToken;
            public string skillDescriptionToken;
            public Sprite icon;
        }

        public GenericSkill primary;
        public GenericSkill secondary;
        public GenericSkill utility;
        public GenericSkill special;
        public PassiveSkill passiveSkill;

        public IEnumerable<GenericSkill> allSkills => GetComponents<GenericSkill>();

        public void ApplyAmmoPack()
        {
            foreach (GenericSkill skill in allSkills)
            {
                skill.Reset();
            }
        }
    }

    public static class EntityStateCatalog
    {
        public static EntityState InstantiateState(SerializableEntityStateType stateType)
        {
            return stateType.stateType != null ? (EntityState)Activator.CreateInstance(stateType.stateType, true) : null;
        }
    }

    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public SerializableEntityStateType initialStateType;
        public SerializableEntityStateType mainStateType;

        private EntityState nextState;

        public EntityState state { get; private set; }

        private void Start()
        {
            if (state == null)
            {
                SetState(EntityStateCatalog.InstantiateState(initialStateType.stateType != null ? initialStateType : mainStateType) ?? new Idle());
            }
        }

        public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName)
        {
            return gameObject.GetComponents<EntityStateMachine>().FirstOrDefault(m => m.customName == customName);
        }

        public void SetState(EntityState newState)
        {
            nextState = null;
            EntityState previous = state;
            state = newState;
            previous?.OnExit();
            newState.outer = this;
            newState.OnEnter();
        }

        public void SetNextState(EntityState newNextState)
        {
            nextState = newNextState;
        }

        public void SetNextStateToMain()
        {
            SetNextState(EntityStateCatalog.InstantiateState(mainStateType) ?? new Idle());
        }

        public bool CanInterruptState(InterruptPriority interruptPriority)
        {
            EntityState current = nextState ?? state;
            return current == null || current.GetMinimumInterruptPriority() <= interruptPriority;
        }

        public bool SetInterruptState(EntityState newNextState, InterruptPriority interruptPriority)
        {
            if (!CanInterruptState(interruptPriority))
            {
                return false;
            }
            SetNextState(newNextState);
            return true;
        }

        private void FixedUpdate()
        {
            if (state == null)
            {
                Start();
            }
            if (nextState != null)
            {
                SetState(nextState);
            }
            state.FixedUpdate();
        }

        private void Update()
        {
            state?.Update();
        }

        private void OnDestroy()
        {
            state?.OnExit();
        }
    }
}
