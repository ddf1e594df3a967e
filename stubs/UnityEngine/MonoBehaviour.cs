// Stand-in for UnityEngine.MonoBehaviour: the scripts' base, with coroutines run on simulated time and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
                c.done = true;
                return c;
            }
            routines.Add(c);
            Coroutine.all.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            foreach (var m in World.Methods(GetType(), methodName))
                if (m.GetParameters().Length == 0) return StartCoroutine((IEnumerator)m.Invoke(this, null));
            return null;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines) if (c.routine == routine) c.done = true;
        }

        public void StopCoroutine(string methodName)
        {
            // Also stops routines started from an IEnumerator; Unity stops only those started by
            // this name.
            foreach (Coroutine c in routines) if (c.methodName == methodName) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }

    }
}
