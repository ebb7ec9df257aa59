// Stand-in for the Unity engine, not the engine itself: objects, components and transforms, with
// only the members that the game's scripts, the host (example/) and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Copies the original's GameObject with its components and children. References inside the
        /// copy point at the copy's own parts; references outside stay. The copy is active, in the
        /// scene, and awake at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = source.Copy(map, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var part in map.Values.OfType<Component>())
            {
                for (var type = part.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(part) as Object;
                        if ((object)value != null && map.ContainsKey(value))
                        {
                            field.SetValue(part, map[value]);
                        }
                    }
                }
            }
            Engine.Awaken(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Takes effect at the end of the frame, or at the end of the first frame t seconds later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null)
            {
                Engine.destroys.Add(Tuple.Create(obj, Time.time + t));
            }
        }

        /// <summary>
        /// Active objects of the running scene (prefabs left out) that hold a T.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.components.OfType<T>().Where(c => c.gameObject.inScene && c.gameObject.activeInHierarchy).ToArray();
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf
        {
            get
            {
                return active;
            }
        }

        public bool activeInHierarchy
        {
            get
            {
                return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.Attach(this);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name);
            copy.tag = tag;
            copy.active = parent == null || active;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var part = (Component)component.Clone();
                part.Attach(copy);
                map[component] = part;
            }
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Copy(map, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; private set; }

        public Transform transform
        {
            get
            {
                return gameObject.transform;
            }
        }

        public string tag
        {
            get
            {
                return gameObject.tag;
            }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
            name = owner.name;
            awoken = started = destroyed = false;
            owner.components.Add(this);
            Engine.components.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get
            {
                return enabled && !destroyed && gameObject.activeInHierarchy;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; a WaitForSeconds resumes it that much
        /// later, anything else on the next frame.
        /// </summary>
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            var entry = new Engine.Routine { owner = this, routine = routine };
            if (entry.Advance())
            {
                Engine.routines.Add(entry);
            }
        }
    }

    /// <summary>
    /// World position is the parent's plus the local one; rotation is kept but takes no part in
    /// the maths.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get
            {
                return parentTransform;
            }
        }

        public Vector3 position
        {
            get
            {
                return parentTransform == null ? localPosition : parentTransform.position + localPosition;
            }
            set
            {
                localPosition = parentTransform == null ? value : value - parentTransform.position;
            }
        }

        /// <summary>
        /// Keeps the world position, as Unity's default does.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            position = world;
        }

        internal bool IsUnder(Transform root)
        {
            return ReferenceEquals(this, root) || (parentTransform != null && parentTransform.IsUnder(root));
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }

        public void Rotate(float x, float y, float z)
        {
            rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(x, y, z));
        }
    }
}
