// Stand-in for UnityEngine.Coroutine: one running IEnumerator, resumed once per frame when what it waits for is over.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done;
        object waiting;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            methodName = routine?.GetType().Name.Split('>')[0].TrimStart('<');
        }

        bool Ready()
        {
            if (waiting is Coroutine c) return c.done;
            if (waiting is CustomYieldInstruction y) return !y.keepWaiting;
            return Time.time >= resumeAt;
        }

        internal void Step()
        {
            if (routine == null || !routine.MoveNext())
            {
                Finish();
                return;
            }
            waiting = routine.Current;
            // Null and every other yielded value wait only a tiny time here; Unity gives
            // WaitForFixedUpdate and WaitForEndOfFrame their own points in the frame.
            resumeAt = waiting is WaitForSeconds w ? Time.time + w.seconds : Time.time + 1e-6f;
        }

        void Finish()
        {
            done = true;
            owner.routines.Remove(this);
        }

        internal static void RunAll()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) continue;
                if (c.Ready()) c.Step();
            }
            all.RemoveAll(c => c.done || !c.owner);
        }
    }
}
