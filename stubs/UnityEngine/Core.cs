// Stand-in for the core of the Unity engine (UnityEngine): objects and their Unity-style null,
// Instantiate and Destroy, GameObject, components, the 2D transform hierarchy, ScriptableObject,
// the script attributes, Debug, Application and Gizmos. The frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_Destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones a GameObject with its children and components; references inside the clone point
        /// at the clone's parts. The clone is an active root, even when the original is a prefab
        /// under an inactive parent.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var clone = Clone((GameObject)(Object)original, map);
            foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(component, Remap(field.GetValue(component), map));
                    }
                }
            }
            clone.transform.position = position;
            clone.transform.angle = rotation.zAngle;
            clone.SetActive(true);
            return (T)(Object)clone;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var transform = (Transform)original.transform.MemberwiseClone();
            transform.m_Parent = null;
            transform.m_Children = new List<Transform>();
            var clone = new GameObject(original.name, transform) { layer = original.layer, tag = original.tag };
            clone.m_Active = original.m_Active;
            map[original] = clone;
            map[original.transform] = transform;
            foreach (var component in original.m_Components.Skip(1))
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.m_Awoken = behaviour.m_Started = false;
                }
                clone.m_Components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in original.transform.m_Children)
            {
                Clone(child.gameObject, map).transform.SetParent(transform, false);
            }
            return clone;
        }

        /// <summary>
        /// A reference into the original points at the clone's part; lists and arrays are copied,
        /// as Unity copies serialized lists.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            if (value is IList list)
            {
                var copy = list is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(list.GetType(), list);
                for (int i = 0; i < copy.Count; i++)
                {
                    copy[i] = Remap(copy[i], map);
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Takes effect at the end of the frame in which t seconds of scaled time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.s_Doomed.Add((obj, Time.s_Time + t));

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            obj.m_Destroyed = true;
            Engine.s_Version++;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.m_Children.ToArray())
                {
                    DestroyImmediate(child.gameObject);
                }
                go.transform.SetParent(null);
                foreach (var component in go.m_Components)
                {
                    component.m_Destroyed = true;
                }
                Engine.s_Objects.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.m_Components.Remove(component);
            }
        }

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() =>
            Engine.s_Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        public bool isStatic;
        public int layer;
        public string tag = "Untagged";

        /// <summary>
        /// A RectTransform among the types replaces the Transform, as in Unity.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] components)
            : this(name, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            foreach (var type in components.Where(type => type != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            transform.gameObject = this;
            m_Components.Add(transform);
            Engine.s_Objects.Add(this);
            Engine.s_Version++;
        }

        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// An object that becomes active in the hierarchy wakes its components that never woke.
        /// </summary>
        public void SetActive(bool value)
        {
            m_Active = value;
            Engine.s_Version++;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            m_Components.Add(component);
            Engine.s_Version++;
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.m_Children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Gets the messages Awake, Start, Update, FixedUpdate and OnCollisionEnter2D from Engine.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        /// <summary>
        /// Runs the routine up to its first yield at once, as Unity does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { m_Owner = this, m_Routine = routine };
            Engine.Resume(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Unity stops by name only the routines started by name, which nothing here does.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
        }
    }

    /// <summary>
    /// A 2D transform: a position and a rotation about z, both relative to the parent, which the
    /// children follow.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal float m_LocalAngle;

        public Transform parent => m_Parent;

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var position = this.position;
            var angle = this.angle;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            Engine.s_Version++;
            if (worldPositionStays)
            {
                this.position = position;
                this.angle = angle;
            }
        }

        /// <summary>
        /// The rotation about z in degrees, in world space.
        /// </summary>
        internal float angle
        {
            get => m_LocalAngle + (m_Parent?.angle ?? 0);
            set => m_LocalAngle = value - (m_Parent?.angle ?? 0);
        }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + Rotate(localPosition, m_Parent.angle);
            set => localPosition = m_Parent == null ? value : Rotate(value - m_Parent.position, -m_Parent.angle);
        }

        public Vector3 up
        {
            get => Rotate(Vector3.up, angle);
            set => angle = Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg;
        }

        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            float cos = Mathf.Cos(degrees * Mathf.Deg2Rad), sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    /// <summary>
    /// The host sets rect as the layout would.
    /// </summary>
    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal double m_WakeTime;
        internal int m_WakeFrame;
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Read by the Unity editor only; the host adds the components itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type, Type type2 = null)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// The host stops once the frame or click that called this is over.
        /// </summary>
        public static void Quit() => Engine.Quitting = true;
    }

    /// <summary>
    /// Editor drawing: nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
