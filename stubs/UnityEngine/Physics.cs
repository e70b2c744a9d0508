// Stand-in for Unity's physics types (Physics, Ray, RaycastHit, LayerMask, colliders, Rigidbody),
// written for this project's tests. It is not Unity's code and simulates nothing: the only solid
// thing is a flat ground plane at y = 0 on layer 11, which raycasts can hit. Colliders and
// rigidbodies just hold their settings.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        // The direction is stored normalized.
        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
            set { m_Direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", m_Origin, m_Direction);
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return m_Collider != null ? m_Collider.GetComponent<Rigidbody>() : null; }
        }
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField]
        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public static class Physics
    {
        // RoR2's "World" layer; the stand-in's ground plane is on it.
        public const int GroundLayer = 11;

        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        private static GameObject s_Ground;

        // Scene object standing for the ground plane, so hits have a collider and a layer.
        // It is made again when needed after an Engine.Reset.
        public static Collider groundCollider
        {
            get
            {
                if (!s_Ground)
                {
                    s_Ground = new GameObject("Ground");
                    s_Ground.layer = GroundLayer;
                    BoxCollider box = s_Ground.AddComponent<BoxCollider>();
                    box.center = new Vector3(0f, -0.5f, 0f);
                    box.size = new Vector3(100000f, 1f, 100000f);
                }
                return s_Ground.GetComponent<BoxCollider>();
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit hit, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
        }

        // Hits the ground plane (y = 0, seen from above) when the ray goes down, the mask has
        // layer 11 and the hit is within maxDistance. Nothing else is solid.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            if ((layerMask & (1 << GroundLayer)) == 0)
            {
                return false;
            }
            Vector3 origin = ray.origin;
            Vector3 direction = ray.direction;
            if (origin.y < 0f || direction.y >= 0f)
            {
                return false;
            }
            float distance = origin.y / -direction.y;
            if (distance > maxDistance)
            {
                return false;
            }
            Vector3 point = origin + direction * distance;
            point.y = 0f;
            hitInfo.point = point;
            hitInfo.normal = Vector3.up;
            hitInfo.distance = distance;
            hitInfo.m_Collider = groundCollider;
            return true;
        }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }

        public float dynamicFriction { get; set; } = 0.6f;

        public float staticFriction { get; set; } = 0.6f;

        public float bounciness { get; set; }
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private bool m_IsTrigger;

        [SerializeField]
        private PhysicMaterial m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public PhysicMaterial material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public PhysicMaterial sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private float m_Radius = 0.5f;

        [SerializeField]
        private float m_Height = 2f;

        [SerializeField]
        private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        // 0 = X axis, 1 = Y axis, 2 = Z axis.
        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2,
        ContinuousSpeculative = 3
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    // Holds its settings only; the stand-in moves nothing by physics.
    public class Rigidbody : Component
    {
        [SerializeField]
        private float m_Mass = 1f;

        [SerializeField]
        private float m_Drag;

        [SerializeField]
        private float m_AngularDrag = 0.05f;

        [SerializeField]
        private bool m_UseGravity = true;

        [SerializeField]
        private bool m_IsKinematic;

        [SerializeField]
        private RigidbodyInterpolation m_Interpolate;

        [SerializeField]
        private CollisionDetectionMode m_CollisionDetection;

        [SerializeField]
        private RigidbodyConstraints m_Constraints;

        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyInterpolation interpolation
        {
            get { return m_Interpolate; }
            set { m_Interpolate = value; }
        }

        public CollisionDetectionMode collisionDetectionMode
        {
            get { return m_CollisionDetection; }
            set { m_CollisionDetection = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }
    }
}
