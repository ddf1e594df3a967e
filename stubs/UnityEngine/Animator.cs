// Stand-in for UnityEngine.Animator: a store of parameters by name or hash, and the current state the host sets; plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public readonly List<string> triggers = new List<string>();
        public string currentState = "";
        public string currentTag = "";
        public float speed = 1f;

        public static int StringToHash(string name)
        {
            int hash = 0;
            // This hash differs from Unity's, so an id taken from Unity does not match here.
            foreach (char c in name) hash = unchecked(hash * 31 + c);
            names[hash] = name;
            return hash;
        }

        T Get<T>(int id) { return parameters.TryGetValue(id, out object v) && v is T t ? t : default(T); }

        /// <summary>
        /// Any name is stored here, while Unity accepts only parameters defined in the controller
        /// and warns on others.
        /// </summary>
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetTrigger(int id) { triggers.Add(names.TryGetValue(id, out string n) ? n : id.ToString()); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(currentState, currentTag); }
    }
}
