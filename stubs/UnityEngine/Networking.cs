// Stand-in for Unity's old networking layer (UnityEngine.Networking / UNet), written for this
// project's tests. It is not Unity's code. The stand-in is always a host: the server and client are
// both active and every object has authority. Spawned objects are recorded in NetworkServer.spawned.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [Serializable]
    public struct NetworkInstanceId : IEquatable<NetworkInstanceId>
    {
        private readonly uint m_Value;

        public NetworkInstanceId(uint value)
        {
            m_Value = value;
        }

        public uint Value
        {
            get { return m_Value; }
        }

        public bool IsEmpty()
        {
            return m_Value == 0;
        }

        public static NetworkInstanceId Invalid
        {
            get { return new NetworkInstanceId(uint.MaxValue); }
        }

        public static NetworkInstanceId Zero
        {
            get { return new NetworkInstanceId(0); }
        }

        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b)
        {
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b)
        {
            return a.m_Value != b.m_Value;
        }

        public bool Equals(NetworkInstanceId other)
        {
            return m_Value == other.m_Value;
        }

        public override bool Equals(object obj)
        {
            return obj is NetworkInstanceId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (int)m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }

    public class NetworkConnection
    {
    }

    public static class NetworkServer
    {
        private static readonly bool s_Active = true;
        private static uint s_NextNetId = 1;

        // Objects passed to Spawn (and not yet destroyed through NetworkServer.Destroy), in order.
        public static readonly List<GameObject> spawned = new List<GameObject>();

        public static bool active
        {
            get { return s_Active; }
        }

        // Records the object and gives its NetworkIdentity a netId. As in Unity, an object
        // without a NetworkIdentity is refused with an error.
        public static void Spawn(GameObject obj)
        {
            if (obj == null)
            {
                Debug.LogError("NetworkServer.Spawn: the object is null.");
                return;
            }
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError("SpawnObject " + obj.name + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj.name);
                return;
            }
            if (identity.netId.IsEmpty())
            {
                identity.m_NetId = new NetworkInstanceId(s_NextNetId++);
            }
            if (!spawned.Contains(obj))
            {
                spawned.Add(obj);
            }
        }

        public static void Destroy(GameObject obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return;
            }
            spawned.Remove(obj);
            Object.Destroy(obj);
        }

        public static void UnSpawn(GameObject obj)
        {
            spawned.Remove(obj);
        }

        internal static void ResetSpawned()
        {
            spawned.Clear();
        }
    }

    public static class NetworkClient
    {
        public static bool active
        {
            get { return true; }
        }
    }

    public sealed class NetworkIdentity : MonoBehaviour
    {
        internal NetworkInstanceId m_NetId;

        // Zero until NetworkServer.Spawn.
        public NetworkInstanceId netId
        {
            get { return m_NetId; }
        }

        public bool isServer
        {
            get { return true; }
        }

        public bool isClient
        {
            get { return true; }
        }

        public bool hasAuthority
        {
            get { return true; }
        }

        public bool isLocalPlayer
        {
            get { return true; }
        }

        public bool localPlayerAuthority { get; set; }

        public bool serverOnly { get; set; }

        public NetworkConnection connectionToClient
        {
            get { return null; }
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer
        {
            get { return true; }
        }

        public bool isClient
        {
            get { return true; }
        }

        public bool hasAuthority
        {
            get { return true; }
        }

        public bool isLocalPlayer
        {
            get { return true; }
        }

        public bool localPlayerAuthority
        {
            get { return true; }
        }

        public NetworkInstanceId netId
        {
            get
            {
                NetworkIdentity identity = GetComponent<NetworkIdentity>();
                return identity != null ? identity.netId : NetworkInstanceId.Zero;
            }
        }

        public NetworkIdentity netIdentity
        {
            get { return GetComponent<NetworkIdentity>(); }
        }

        // Nothing is sent over a network in the stand-in.
        public void SetDirtyBit(uint dirtyBit)
        {
        }
    }

    // Marker attributes of UNet; they change nothing in the stand-in.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ServerAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ServerCallbackAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientCallbackAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute
    {
    }
}
