// Plain stand-in for the Unity engine (not Unity itself): objects, components, transforms and
// coroutines, just as far as the game's scripts use them, so that they run headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool Gone => false;

        static bool Alive(Object o) => !(o is null) && !o.Gone;

        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o)
        {
            // In this stub only a GameObject is destroyed, at the end of the step, and a component
            // passed here is ignored; Unity destroys components too.
            if (o is GameObject g) Engine.doomed.Add(g);
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
            FindObjectsOfType<T>(includeInactive).FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.All<T>(includeInactive).ToArray();

        /// <summary>Copies a GameObject and its children with new components; public fields are copied,
        /// arrays too, and references into the original's hierarchy point at the copy's.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
            // Only public fields are carried over here; Unity also copies private fields marked
            // SerializeField.
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        f.SetValue(pair.Value, Remap(f.GetValue(c), map));
            // The rotation argument is ignored here, while Unity applies it to the copy.
            copy.transform.position = position;
            return (T)map[original];
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.active };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.parent = parent;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localScale = o.transform.localScale;
            foreach (var k in o.comps)
                if (!(k is Transform))
                {
                    var n = (Component)Activator.CreateInstance(k.GetType());
                    n.go = c;
                    c.comps.Add(n);
                    map[k] = n;
                }
            foreach (var t in o.transform.children) Copy(t.gameObject, c.transform, map);
            return c;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o && map.TryGetValue(o, out var m)) return m;
            if (!(v is Array a)) return v;
            var b = (Array)a.Clone();
            for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
            return b;
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal bool active = true, asset, gone;
        internal readonly List<Component> comps = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool Gone => gone;
        GameObject Parent => transform.parent?.go;
        internal bool InScene => !asset && !gone && (Parent is null || Parent.InScene);
        public bool activeSelf => active;
        public bool activeInHierarchy => active && InScene && (Parent is null || Parent.activeInHierarchy);

        public void SetActive(bool value) => active = value;
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public void SendMessage(string methodName) => Engine.Send(this, methodName);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { go = this };
            comps.Add(c);
            return c;
        }

        /// <summary>
        /// The name must match exactly here; Unity also accepts a path with '/' that walks the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        internal override bool Gone => go.gone;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
    }

    public class ScriptableObject : Object { }

    /// <summary>Position and scale only; a rotation is always the identity.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform p;

        /// <summary>Setting it keeps the world position and the world scale.</summary>
        public Transform parent
        {
            get => p;
            set
            {
                var wp = position;
                var ws = lossyScale;
                p?.children.Remove(this);
                p = value;
                p?.children.Add(this);
                localScale = p is null ? ws : Div(ws, p.lossyScale);
                position = wp;
            }
        }

        public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);

        public Vector3 position
        {
            get => p is null ? localPosition : p.position + Vector3.Scale(p.lossyScale, localPosition);
            set => localPosition = p is null ? value : Div(value - p.position, p.lossyScale);
        }

        public Vector3 up => Vector3.up;

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wake;
        internal int step;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
