// Stand-in for the Unity engine (UnityEngine): not Unity, only the members that these scripts call, so that they run
// here. Objects, components and the messages that Unity sends them by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Unity's null: a destroyed object equals null and is false.
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(Alive(a), Alive(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o) != null; }
        static Object Alive(Object o) { return o is null || o.destroyed ? null : o; }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        /// <summary>Copies the original's whole tree; the copy goes under parent before its Awake and OnEnable.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                foreach (var field in pair.Key.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                {
                    var value = field.GetValue(pair.Key);
                    if (value is Object o && map.TryGetValue(o, out var counterpart)) value = counterpart;
                    else if (value is Events.UnityEvent) value = new Events.UnityEvent();
                    field.SetValue(pair.Value, value);
                }
            copy.name = source.name + "(Clone)";
            copy.transform.Attach(parent);
            Host.Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.doomed.Add(obj);
        }

        /// <summary>The first component of the type on an object that is active in the hierarchy.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return Host.objects.Where(g => g.live && !g.destroyed).SelectMany(g => g.components)
                .FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            transform = Attach(new RectTransform());
            Host.objects.Add(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Host.Activate(this); else Host.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type));
            if (live && component is MonoBehaviour b) Host.Wake(b);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found && !c.destroyed) return found;
            return default(T);
        }

        /// <summary>An object active in the hierarchy with that name.</summary>
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.destroyed);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.timers.Add(new Host.Timer { behaviour = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Host.timers.RemoveAll(t => t.behaviour == this && t.method == methodName);
        }
    }

    public class ScriptableObject : Object { }

    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class CreateAssetMenuAttribute : Attribute { }
}
