// Stand-in for Risk of Rain 2's body parts: model, motor, direction, input, camera, skins and the
// other components a body prefab carries. Written for this project from what its callers need;
// not the game's code.
using System;
using System.Collections.Generic;
using System.Linq;
using KinematicCharacterController;
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2
{
    public class ModelLocator : MonoBehaviour
    {
        public Transform modelTransform;
        public Transform modelBaseTransform;
        public bool dontReleaseModelOnDeath;
        public bool autoUpdateModelTransform = true;
        public bool dontDetatchFromParent;
        public bool noCorpse;
        public bool normalizeToFloor;
        public bool preserveModel;
    }

    public class CharacterDirection : MonoBehaviour
    {
        public Vector3 moveVector;
        public Transform targetTransform;
        public Transform overrideAnimatorForwardTransform;
        public RootMotionAccumulator rootMotionAccumulator;
        public Animator modelAnimator;
        public bool driveFromRootRotation;
        public float turnSpeed = 360f;

        public Vector3 forward
        {
            get => transform.forward;
            set
            {
                value.y = 0f;
                if (value.sqrMagnitude > 0f)
                {
                    transform.rotation = Quaternion.LookRotation(value.normalized);
                }
            }
        }
    }

    public class RootMotionAccumulator : MonoBehaviour
    {
    }

    // Moves its body by velocity, the move direction and the root motion each step, on the flat
    // ground.
    public class CharacterMotor : BaseCharacterController
    {
        public float walkSpeedPenaltyCoefficient = 1f;
        public CharacterDirection characterDirection;
        public bool muteWalkMotion;
        public float mass = 100f;
        public float airControl = 0.25f;
        public bool disableAirControlUntilCollision;
        public bool generateParametersOnAwake = true;

        public Vector3 velocity;
        public Vector3 rootMotion;
        public Vector3 moveDirection;

        /// <summary>
        /// Being grounded here means standing at or below height 0.001, so only the flat plane at
        /// height zero counts as ground; the game's motor finds ground through collisions with the
        /// level.
        /// </summary>
        public bool isGrounded => transform.position.y <= 0.001f;

        /// <summary>
        /// Each fixed step moves the transform directly, adding gravity in the air, walk speed,
        /// velocity and root motion, and clamps at height zero; nothing here checks collisions with
        /// walls or other objects, as the game's motor does.
        /// </summary>
        private void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            CharacterBody body = GetComponent<CharacterBody>();
            Vector3 walk = moveDirection * (body ? body.moveSpeed : 0f);
            if (!isGrounded)
            {
                velocity += Physics.gravity * dt;
            }
            Vector3 next = transform.position + (velocity + walk) * dt + rootMotion;
            rootMotion = Vector3.zero;
            if (next.y <= 0f)
            {
                next.y = 0f;
                velocity.y = Math.Max(0f, velocity.y);
            }
            transform.position = next;
        }
    }

    public class InputBankTest : MonoBehaviour
    {
        public struct ButtonState
        {
            public bool down;
            public bool wasDown;

            public bool justPressed => down && !wasDown;

            public void PushState(bool newState)
            {
                wasDown = down;
                down = newState;
            }
        }

        public Vector3 moveVector;
        public Vector3 aimDirection = Vector3.forward;
        public ButtonState skill1;
        public ButtonState skill2;
        public ButtonState skill3;
        public ButtonState skill4;
        public ButtonState jump;
        public ButtonState sprint;

        public Vector3 aimOrigin
        {
            get
            {
                CharacterBody body = GetComponent<CharacterBody>();
                return body ? body.aimOrigin : transform.position;
            }
        }

        public Ray GetAimRay()
        {
            return new Ray(aimOrigin, aimDirection);
        }
    }

    public class CharacterCameraParams : ScriptableObject
    {
    }

    public class CameraTargetParams : MonoBehaviour
    {
        public CharacterCameraParams cameraParams;
        public Transform cameraPivotTransform;
        public Vector2 recoil;
        public bool dontRaycastToPivot;
    }

    public class TemporaryOverlay : MonoBehaviour
    {
    }

    public class CharacterModel : MonoBehaviour
    {
        [Serializable]
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }

        public CharacterBody body;
        public RendererInfo[] baseRendererInfos = new RendererInfo[0];
        public int invisibilityCount;
        public List<TemporaryOverlay> temporaryOverlays = new List<TemporaryOverlay>();
        [SerializeField]
        private SkinnedMeshRenderer mainSkinnedMeshRenderer;
    }

    public class SkinDef : ScriptableObject
    {
        [Serializable]
        public struct MeshReplacement
        {
            public Renderer renderer;
            public Mesh mesh;
        }

        [Serializable]
        public struct GameObjectActivation
        {
        }

        [Serializable]
        public struct ProjectileGhostReplacement
        {
        }

        [Serializable]
        public struct MinionSkinReplacement
        {
        }
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins = new SkinDef[0];
    }

    public class ChildLocator : MonoBehaviour
    {
        [Serializable]
        public struct NameTransformPair
        {
            public string name;
            public Transform transform;
        }

        public NameTransformPair[] transformPairs = new NameTransformPair[0];

        public Transform FindChild(string childName)
        {
            return transformPairs.FirstOrDefault(p => p.name == childName).transform;
        }
    }

    public class CharacterDeathBehavior : MonoBehaviour
    {
        public EntityStateMachine deathStateMachine;
        public EntityStates.SerializableEntityStateType deathState;
    }

    public class SfxLocator : MonoBehaviour
    {
        public string deathSound;
        public string barkSound;
        public string openSound;
        public string landingSound;
        public string fallDamageSound;
        public string aliveLoopStart;
        public string aliveLoopStop;
    }

    public class RagdollController : MonoBehaviour
    {
        public Transform[] bones;
        public MonoBehaviour[] componentsToDisableOnRagdoll;
    }

    public class AimAnimator : MonoBehaviour
    {
        public InputBankTest inputBank;
        public CharacterDirection directionComponent;
        public float pitchRangeMax;
        public float pitchRangeMin;
        public float yawRangeMin;
        public float yawRangeMax;
        public float pitchGiveupRange;
        public float yawGiveupRange;
        public float giveupDuration;
    }

    public class Interactor : MonoBehaviour
    {
        public float maxInteractionDistance = 1f;
    }

    public class InteractionDriver : MonoBehaviour
    {
        public bool highlightInteractor;
    }

    public class EquipmentSlot : MonoBehaviour
    {
        public static event Action<EquipmentSlot, EquipmentIndex> onServerEquipmentActivated;

        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public Inventory inventory => characterBody ? characterBody.inventory : null;
        public EquipmentIndex equipmentIndex => inventory ? inventory.currentEquipmentIndex : EquipmentIndex.None;

        /// <summary>
        /// Activation here only starts the cooldown from the equipment's def and raises the event;
        /// no equipment effect is carried out and no charges are spent, unlike the game's equipment
        /// slot.
        /// </summary>
        public bool ExecuteIfReady()
        {
            if (!inventory || equipmentIndex == EquipmentIndex.None || inventory.equipmentCooldown > 0f)
            {
                return false;
            }
            EquipmentDef def = EquipmentCatalog.GetEquipmentDef(equipmentIndex);
            inventory.equipmentCooldown = def ? def.cooldown : 0f;
            onServerEquipmentActivated?.Invoke(this, equipmentIndex);
            return true;
        }
    }

    // Follows the body it is attached to.
    public class NetworkedBodyAttachment : MonoBehaviour
    {
        /// <summary>
        /// The child name is ignored, so the attachment always goes under the body's root
        /// transform; the game attaches it to the named child of the body's model.
        /// </summary>
        public void AttachToGameObjectAndSpawn(GameObject newAttachedBodyObject, string attachedBodyChildName = null)
        {
            transform.SetParent(newAttachedBodyObject.transform, false);
            UnityEngine.Networking.NetworkServer.Spawn(gameObject);
        }
    }
}

namespace KinematicCharacterController
{
    public interface ICharacterController
    {
    }

    public abstract class BaseCharacterController : MonoBehaviour, ICharacterController
    {
    }

    public enum RigidbodyInteractionType
    {
        None
    }

    public enum StepHandlingMethod
    {
        None,
        Standard
    }

    /// <summary>
    /// Holds the motor's settings only and has no movement code, unlike the library's motor, which
    /// moves the capsule and resolves its collisions.
    /// </summary>
    public class KinematicCharacterMotor : MonoBehaviour
    {
        public ICharacterController CharacterController;
        public CapsuleCollider Capsule;
        public Rigidbody Rigidbody;
        public bool DetectDiscreteCollisions;
        public float GroundDetectionExtraDistance;
        public float MaxStepHeight = 0.5f;
        public float MinRequiredStepDepth = 0.1f;
        public float MaxStableSlopeAngle = 60f;
        public float MaxStableDistanceFromLedge = 0.5f;
        public bool PreventSnappingOnLedges;
        public float MaxStableDenivelationAngle = 180f;
        public RigidbodyInteractionType RigidbodyInteractionType;
        public bool PreserveAttachedRigidbodyMomentum = true;
        public bool HasPlanarConstraint;
        public Vector3 PlanarConstraintAxis = Vector3.forward;
        public StepHandlingMethod StepHandling = StepHandlingMethod.Standard;
        public bool LedgeHandling = true;
        public bool InteractiveRigidbodyHandling = true;
        public bool SafeMovement = true;
    }
}
