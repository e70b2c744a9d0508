// Stand-in for Unity's physics types, written for this project. It simulates nothing: the only
// solid thing is a flat ground plane at y = 0 on layer 11, which raycasts can hit; colliders and
// rigidbodies just hold their settings.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        // The direction is stored normalized.
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0
    }

    public static class Physics
    {
        // RoR2's "World" layer; the ground plane is on it.
        public const int GroundLayer = 11;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Hits the ground plane (y = 0, from above) when the ray goes down, the mask has the
        // ground layer and the hit is within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            if ((layerMask & (1 << GroundLayer)) == 0 || ray.origin.y < 0f || ray.direction.y >= 0f)
            {
                return false;
            }
            float distance = ray.origin.y / -ray.direction.y;
            if (distance > maxDistance)
            {
                return false;
            }
            hitInfo.point = ray.origin + ray.direction * distance;
            hitInfo.point.y = 0f;
            hitInfo.normal = Vector3.up;
            hitInfo.distance = distance;
            return true;
        }
    }

    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material;
    }

    public class CapsuleCollider : Collider
    {
        // 0 = X axis, 1 = Y axis, 2 = Z axis.
        public int direction = 1;
    }

    public enum RigidbodyInterpolation
    {
        None = 0
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyConstraints constraints;
    }
}
