// Stand-in for the Unity engine, not the engine itself: the frame loop that the host drives, with
// messages found by name, timers, coroutines and deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 in this stub; in Unity fixedDeltaTime can be set and deltaTime follows
        /// each frame's real length.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        public const float deltaTime = fixedDeltaTime;
        public static float time;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The host's side of the engine: Reset starts an empty scene, Step runs one frame of one
    /// fixed step: Awake/Start of new components, FixedUpdate, physics, timers and coroutines,
    /// Update, LateUpdate, destroys.
    /// </summary>
    public static class Engine
    {
        internal static List<Component> components = new List<Component>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static long frames;

        internal class Routine
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due, rate;

            public bool Advance()
            {
                if (method != null)
                {
                    Send(owner, method, null);
                    due += rate;
                    return true;
                }
                if (!routine.MoveNext())
                {
                    return false;
                }
                var wait = routine.Current as WaitForSeconds;
                due = Time.time + (wait == null ? 0 : wait.seconds);
                return true;
            }
        }

        public static void Reset()
        {
            foreach (var component in components)
            {
                component.destroyed = component.gameObject.destroyed = true;
            }
            components.Clear();
            routines.Clear();
            destroys.Clear();
            Physics2D.touching.Clear();
            frames = 0;
            Time.time = 0;
            Input.mouseHeld = false;
            Input.NextFrame();
            Application.reachability = null;
        }

        /// <summary>
        /// Marks a GameObject as a template outside the running scene: no messages, no physics.
        /// </summary>
        public static GameObject Prefab(GameObject template)
        {
            template.inScene = false;
            return template;
        }

        public static void Run(float seconds)
        {
            for (long i = (long)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--)
            {
                Step();
            }
        }

        /// <summary>
        /// Each Step here is one frame with exactly one FixedUpdate; Unity may run none or several
        /// fixed steps in a frame, and it calls Awake when an active component is created rather
        /// than on the next frame.
        /// </summary>
        public static void Step()
        {
            Input.NextFrame();
            foreach (var component in Live().OfType<MonoBehaviour>().Where(c => !c.awoken).ToArray())
            {
                component.awoken = true;
                Send(component, "Awake", null);
            }
            foreach (var behaviour in Live().OfType<MonoBehaviour>().Where(b => !b.started && b.enabled).ToArray())
            {
                behaviour.started = true;
                Send(behaviour, "Start", null);
            }
            Broadcast("FixedUpdate");
            Physics2D.Simulate();
            foreach (var entry in routines.ToArray())
            {
                if (entry.owner.destroyed)
                {
                    routines.Remove(entry);
                }
                else if (entry.owner.isActiveAndEnabled && Time.time >= entry.due && !entry.Advance())
                {
                    routines.Remove(entry);
                }
            }
            Broadcast("Update");
            Broadcast("LateUpdate");
            foreach (var entry in destroys.Where(d => d.Item2 <= Time.time).ToArray())
            {
                destroys.Remove(entry);
                Remove(entry.Item1);
            }
            frames++;
            Time.time = (float)(frames * (double)Time.fixedDeltaTime);
        }

        internal static void Awaken(GameObject copy)
        {
            foreach (var component in components.Where(c => c.gameObject.transform.IsUnder(copy.transform)).ToArray())
            {
                component.awoken = true;
                Send(component, "Awake", null);
            }
        }

        /// <summary>
        /// Calls the named method, public or private, on each started, active and enabled
        /// MonoBehaviour of the object.
        /// </summary>
        internal static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.started && b.isActiveAndEnabled).ToArray())
            {
                Send(behaviour, message, argument);
            }
        }

        static IEnumerable<Component> Live()
        {
            return components.Where(c => c.gameObject.inScene && c.gameObject.activeInHierarchy);
        }

        static void Broadcast(string message)
        {
            foreach (var behaviour in Live().OfType<MonoBehaviour>().Where(b => b.started && b.enabled).ToArray())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, message, null);
                }
            }
        }

        static void Send(Component target, string message, object argument)
        {
            var key = Tuple.Create(target.GetType(), message);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (var type = target.GetType(); method == null && type != typeof(Component); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                }
                methods[key] = method;
            }
            if (method != null)
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
        }

        static void Remove(Object obj)
        {
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (var child in gameObject.transform.children.ToArray())
                {
                    Remove(child.gameObject);
                }
                gameObject.transform.SetParent(null);
                gameObject.destroyed = true;
                foreach (var component in gameObject.components.ToArray())
                {
                    Remove(component);
                }
            }
            else if (obj is Component)
            {
                obj.destroyed = true;
                ((Component)obj).gameObject.components.Remove((Component)obj);
                components.Remove((Component)obj);
            }
        }
    }
}
