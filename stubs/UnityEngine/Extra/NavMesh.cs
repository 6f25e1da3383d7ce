// Stand-in for Unity's UnityEngine.AI.NavMesh: gives the UnityEngine.AI namespace that src imports; src calls none of its members.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
    }
}
