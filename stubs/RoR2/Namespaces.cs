// Stand-in types whose only use is to give the namespaces that the plugin's using directives
// name (RoR2.Items, RoR2.Audio, RoR2.Networking, HG) a type each; not the game's code.
namespace RoR2.Items
{
    public abstract class BaseItemBodyBehavior : UnityEngine.MonoBehaviour
    {
    }
}

namespace RoR2.Audio
{
    public class NetworkSoundEventDef : UnityEngine.ScriptableObject
    {
    }
}

namespace RoR2.Networking
{
    public static class NetworkManagerSystem
    {
    }
}

namespace HG
{
    public static class ArrayUtils
    {
    }
}
