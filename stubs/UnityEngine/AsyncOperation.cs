// Stand-in for the Unity engine's AsyncOperation.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
