// Stand-in for Unity's old networking layer (UNet), written for this project. It is always the
// host: the server is active, and spawned objects are recorded in NetworkServer.spawned.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        // Objects passed to Spawn, in order.
        public static readonly List<GameObject> spawned = new List<GameObject>();

        public static bool active => true;

        // As in Unity, an object without a NetworkIdentity is refused with an error.
        public static void Spawn(GameObject obj)
        {
            if (obj == null)
            {
                Debug.LogError("NetworkServer.Spawn: the object is null.");
            }
            else if (obj.GetComponent<NetworkIdentity>() == null)
            {
                Debug.LogError("SpawnObject " + obj.name + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj.name);
            }
            else if (!spawned.Contains(obj))
            {
                spawned.Add(obj);
            }
        }
    }

    public sealed class NetworkIdentity : MonoBehaviour
    {
    }
}
