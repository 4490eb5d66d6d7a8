// Stand-in for the Unity engine (UnityEngine): coroutines and their yield instructions; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;          // what the routine waits for
        internal float resumeAt;       // for WaitForSeconds
        internal int frame;            // the frame it yielded in
        internal bool done;
    }

    public static partial class EngineHost
    {
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        // Runs the routine until it yields something to wait for, or ends.
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex); co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                object yielded = e.Current;
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (yielded is Coroutine other && other.done) continue;
                co.wait = yielded;
                co.frame = Time.frames;
                if (yielded is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        // Resumes the routines whose wait is over: the ones after Update, or (endOfFrame) the WaitForEndOfFrame ones.
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                object w = co.wait;
                bool ready = endOfFrame ? w is WaitForEndOfFrame
                    : co.frame == Time.frames ? false   // a routine that yields in a frame resumes in a later one
                    : w is WaitForSeconds ? Time.time >= co.resumeAt - 1e-4f
                    : w is Coroutine other ? other.done
                    : w is WWW www ? www.isDone
                    : !(w is WaitForEndOfFrame);
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
