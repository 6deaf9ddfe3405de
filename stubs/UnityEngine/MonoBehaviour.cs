// Stand-in for the Unity engine's MonoBehaviour: a script whose Start, Update, OnGUI and coroutines the frame loop runs.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; the frame loop goes on with it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }
    }
}
