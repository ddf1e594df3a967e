// Stand-in for UnityEngine.Behaviour: a component that can be enabled, with Awake, OnEnable, OnDisable and OnDestroy called as Unity orders them.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                Invoke(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Invoke(string method)
        {
            if (!destroyed) World.Call(this, method, null, false);
        }

        internal void Activate()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                Invoke("Awake");
            }
            if (enabledField) Invoke("OnEnable");
        }

        internal void Deactivate(bool stopRoutines)
        {
            if (awoken && enabledField) Invoke("OnDisable");
            if (stopRoutines && this is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal override void Dispose()
        {
            if (awoken && !destroyed) Invoke("OnDestroy");
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
            destroyed = true;
        }
    }
}
