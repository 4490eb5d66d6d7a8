// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (coroutines, print); no renderer.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, false);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Console.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        /// <summary>
        /// Writes to the console instead of the Unity log, with "Null" for a null message as Unity
        /// prints.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message ?? "Null");
    }
}
