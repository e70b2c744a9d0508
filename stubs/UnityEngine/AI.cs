// Stand-in for Unity's navigation (UnityEngine.AI), written for this project's tests. It is not
// Unity's code. The plugin only has "using UnityEngine.AI;", so the namespace must exist; this one
// empty agent type is all that is in it.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}
