// Plain stand-in for the Unity engine's player loop (not Unity itself). Engine is this stand-in's own
// host entry, not Unity API: the host steps the scene, draws its gizmos and clears it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int steps;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>One step in Unity's order: Awake and Start, FixedUpdate, physics, Update,
        /// coroutines, animation events, destruction, scene load.</summary>
        public static void Step()
        {
            foreach (var m in All<MonoBehaviour>().Where(m => !m.awoken))
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            foreach (var m in All<MonoBehaviour>().Where(m => !m.started))
            {
                m.started = true;
                Call(m, "Start");
            }
            foreach (var m in All<MonoBehaviour>().Where(m => m.started)) Call(m, "FixedUpdate");
            Physics2D.Simulate();
            foreach (var m in All<MonoBehaviour>().Where(m => m.started)) Call(m, "Update");
            foreach (var c in routines.ToArray())
                if (!c.owner.gameObject.activeInHierarchy || c.step < steps && Time.time >= c.wake && !Advance(c))
                    routines.Remove(c);
            foreach (var a in All<Animator>()) a.Animate();
            foreach (var o in doomed) Kill(o);
            doomed.Clear();
            if (SceneManager.pending != null) Unload(SceneManager.pending);
            steps++;
        }

        public static void DrawGizmos()
        {
            Gizmos.drawn.Clear();
            foreach (var m in All<MonoBehaviour>()) Call(m, "OnDrawGizmos");
        }

        /// <summary>Starts afresh: no objects, prefabs included, the time at 0 and the named scene active.</summary>
        public static void Clear(string scene)
        {
            Unload(scene);
            steps = 0;
        }

        static void Unload(string scene)
        {
            foreach (var o in objects) o.gone = true;
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            Physics2D.contacts.Clear();
            SceneManager.active = scene;
            SceneManager.pending = null;
        }

        /// <summary>Keeps a GameObject out of the scene as a prefab asset, to be instantiated.</summary>
        public static void Prefab(GameObject o) => o.asset = true;

        internal static List<T> All<T>(bool inactive = false) =>
            objects.Where(o => inactive ? o.InScene : o.activeInHierarchy).SelectMany(o => o.comps.OfType<T>()).ToList();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) routines.Add(c);
            return c;
        }

        static bool Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) return false;
            c.step = steps;
            c.wake = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds - 1e-4f : 0;
            return true;
        }

        static void Kill(GameObject o)
        {
            o.gone = true;
            objects.Remove(o);
            foreach (var t in o.transform.children) Kill(t.gameObject);
        }

        internal static void Send(GameObject o, string name, params object[] args)
        {
            foreach (var m in o.comps.OfType<MonoBehaviour>().ToList()) Call(m, name, args);
        }

        /// <summary>Calls a message method, private ones included, on an object active in the hierarchy.</summary>
        static void Call(MonoBehaviour m, string name, params object[] args)
        {
            if (!m.gameObject.activeInHierarchy) return;
            var key = (m.GetType(), name);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            method?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
