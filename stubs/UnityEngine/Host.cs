// The engine stand-in's own host API, for the example and the tests: runs frames in Unity's order and clears the world.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public static event Action BeforeFrame;
        public static event Action Resetting;

        public static void Frame(float dt = 0.02f)
        {
            Time.deltaTime = dt;
            Time.now += dt;
            Time.frameCount++;
            BeforeFrame?.Invoke();
            var behaviours = World.Behaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started || !b.awoken || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                b.Invoke("Start");
            }
            // FixedUpdate runs exactly once per frame here whatever dt is, whereas Unity runs it
            // zero or more times per frame on its own fixed timestep.
            Each(behaviours, "FixedUpdate");
            Each(behaviours, "Update");
            Coroutine.RunAll();
            Each(behaviours, "LateUpdate");
            World.FlushDestroyed();
            Application.FinishLoad();
            Input.EndFrame();
        }

        static void Each(System.Collections.Generic.IEnumerable<MonoBehaviour> behaviours, string method)
        {
            foreach (MonoBehaviour b in behaviours)
                if (b && b.started && b.enabled && b.gameObject.activeInHierarchy) b.Invoke(method);
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            double end = Time.now + seconds - dt / 2;
            while (Time.now < end) Frame(dt);
        }

        public static void Reset()
        {
            foreach (GameObject go in World.objects.Where(o => o.transform.parent == null && !o.isAsset).ToList()) go.DestroyNow();
            foreach (GameObject go in World.objects.ToList()) go.destroyed = true;
            World.objects.Clear();
            World.destroyQueue.Clear();
            Coroutine.all.Clear();
            Time.now = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Reset();
            PlayerPrefs.UseFolder(null);
            Resources.Reset();
            Application.Reset();
            AudioListener.volume = 1f;
            Debug.log.Clear();
            GUI.drawn.Clear();
            CharacterController.walls.Clear();
            Purchasing.UnityPurchasing.Reset();
            Advertisements.Advertisement.Reset();
            Resetting?.Invoke();
        }
    }
}
