// Stand-in for Risk of Rain 2's entity states: the base state classes the skills build on, the
// character main, death and stun states, and the few game states the plugin names. Written for this
// project from what its callers need; not the game's code.
using System;
using RoR2;
using UnityEngine;

namespace EntityStates
{
    public enum InterruptPriority
    {
        Any,
        Skill,
        PrioritySkill,
        Pain,
        Stun,
        Frozen,
        Death
    }

    [Serializable]
    public struct SerializableEntityStateType
    {
        [SerializeField]
        private string _typeName;

        public SerializableEntityStateType(Type stateType)
        {
            _typeName = stateType != null ? stateType.AssemblyQualifiedName : null;
        }

        public Type stateType => string.IsNullOrEmpty(_typeName) ? null : Type.GetType(_typeName);
    }

    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge;
        public float age;

        public GameObject gameObject => outer ? outer.gameObject : null;
        public Transform transform => outer ? outer.transform : null;
        public CharacterBody characterBody => gameObject ? gameObject.GetComponent<CharacterBody>() : null;
        public SkillLocator skillLocator => gameObject ? gameObject.GetComponent<SkillLocator>() : null;
        public InputBankTest inputBank => gameObject ? gameObject.GetComponent<InputBankTest>() : null;
        public CharacterMotor characterMotor => gameObject ? gameObject.GetComponent<CharacterMotor>() : null;
        public CharacterDirection characterDirection => gameObject ? gameObject.GetComponent<CharacterDirection>() : null;
        public ModelLocator modelLocator => gameObject ? gameObject.GetComponent<ModelLocator>() : null;
        /// <summary>
        /// Always true in this stub; in the game a state has authority only when its object's
        /// network identity grants it local authority, so authority-only code runs here on every
        /// body.
        /// </summary>
        public bool isAuthority => true;

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual void FixedUpdate()
        {
            fixedAge += Time.fixedDeltaTime;
        }

        public virtual void Update()
        {
            age += Time.deltaTime;
        }

        public virtual InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }

        protected Transform GetModelTransform()
        {
            return modelLocator ? modelLocator.modelTransform : null;
        }

        protected Animator GetModelAnimator()
        {
            Transform model = GetModelTransform();
            return model ? model.GetComponent<Animator>() : null;
        }

        protected void PlayAnimation(string layerName, string animationStateName)
        {
            Animator animator = GetModelAnimator();
            if (animator)
            {
                animator.Play(animationStateName, animator.GetLayerIndex(layerName));
            }
        }

        /// <summary>
        /// The duration is ignored here and the playback-rate parameter stays at 1, unlike the
        /// game, which sets that parameter so the clip plays out over the given duration.
        /// </summary>
        protected void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration)
        {
            Animator animator = GetModelAnimator();
            if (animator)
            {
                animator.SetFloat(playbackRateParam, 1f);
                animator.Play(animationStateName, animator.GetLayerIndex(layerName));
            }
        }

        public static void Destroy(UnityEngine.Object obj)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    public class BaseState : EntityState
    {
        protected float attackSpeedStat = 1f;
        protected float damageStat;
        protected float critStat;
        protected float moveSpeedStat;

        public override void OnEnter()
        {
            base.OnEnter();
            if (characterBody)
            {
                attackSpeedStat = characterBody.attackSpeed;
                damageStat = characterBody.damage;
                critStat = characterBody.crit;
                moveSpeedStat = characterBody.moveSpeed;
            }
        }

        public Ray GetAimRay()
        {
            if (inputBank)
            {
                return inputBank.GetAimRay();
            }
            return new Ray(transform.position, transform.forward);
        }

        /// <summary>
        /// The snap argument is ignored and the facing is set outright, whereas the game snaps only
        /// when asked and otherwise turns the body toward the aim direction gradually.
        /// </summary>
        protected void StartAimMode(Ray aimRay, float duration = 2f, bool snap = false)
        {
            if (characterDirection)
            {
                characterDirection.forward = aimRay.direction;
            }
            if (characterBody)
            {
                characterBody.SetAimTimer(duration);
            }
        }

        protected bool RollCrit()
        {
            return characterBody && characterBody.RollCrit();
        }
    }

    public class BaseSkillState : BaseState
    {
    }

    public class Idle : EntityState
    {
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Any;
        }
    }

    public class BaseCharacterMain : BaseState
    {
    }

    // The ordinary main state: moves and jumps from the input bank and runs the skill slots.
    public class GenericCharacterMain : BaseCharacterMain
    {
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!inputBank)
            {
                return;
            }
            if (characterMotor)
            {
                characterMotor.moveDirection = inputBank.moveVector;
                if (inputBank.jump.justPressed && characterMotor.isGrounded)
                {
                    characterMotor.velocity.y = characterBody ? characterBody.jumpPower : 0f;
                }
            }
            if (characterDirection && inputBank.moveVector != Vector3.zero)
            {
                characterDirection.moveVector = inputBank.moveVector;
            }
            if (characterBody)
            {
                characterBody.isSprinting = inputBank.sprint.down && inputBank.moveVector != Vector3.zero;
            }
            if (skillLocator)
            {
                HandleSkill(skillLocator.primary, inputBank.skill1);
                HandleSkill(skillLocator.secondary, inputBank.skill2);
                HandleSkill(skillLocator.utility, inputBank.skill3);
                HandleSkill(skillLocator.special, inputBank.skill4);
            }
        }

        private static void HandleSkill(GenericSkill skill, InputBankTest.ButtonState button)
        {
            if (skill && skill.skillDef && (skill.skillDef.mustKeyPress ? button.justPressed : button.down))
            {
                skill.ExecuteIfReady();
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Any;
        }
    }

    public class GenericCharacterDeath : BaseState
    {
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Death;
        }
    }

    // A stunned body takes no input or skills until the stun ends, then goes back to its main state.
    public class StunState : BaseState
    {
        public float stunDuration = 1f;

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (fixedAge >= stunDuration)
            {
                outer.SetNextStateToMain();
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Frozen;
        }
    }
}

namespace EntityStates.BrotherMonster
{
    // The King's dash: a short burst along the move direction.
    public class SlideIntroState : BaseState
    {
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (characterMotor && inputBank)
            {
                characterMotor.rootMotion += inputBank.moveVector * (moveSpeedStat * Time.fixedDeltaTime);
            }
            if (fixedAge >= 0.2f)
            {
                outer.SetNextStateToMain();
            }
        }
    }

    // The King's leap toward the sky before the ground smash.
    public class EnterSkyLeap : BaseState
    {
        public static float baseDuration = 0.5f;

        public override void OnEnter()
        {
            base.OnEnter();
            PlayAnimation("Body", "EnterSkyLeap");
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (fixedAge >= baseDuration)
            {
                outer.SetNextStateToMain();
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}

namespace EntityStates.Huntress
{
    public class ArrowRain : BaseState
    {
        public static GameObject areaIndicatorPrefab => LegacyResourcesAPI.Load<GameObject>("Prefabs/HuntressArrowRainIndicator");
    }
}

namespace EntityStates.Toolbot
{
    public class ToolbotDash : BaseState
    {
        public static float upwardForceMagnitude = 300f;
        public static float awayForceMagnitude = 600f;
        public static string impactSoundString = "Play_MULT_shift_hit";
    }
}

namespace EntityStates.AncientWispMonster
{
    // Named by the plugin's using directives only.
    public class ChargeRHCannon : BaseState
    {
    }
}
