// Stand-in for Unity's player loop: the host calls Engine.Frame() to run one frame. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroy_queue = new List<Object>();
        internal static int frame_count;
        private static int ticks;
        private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// (host) Every live object, in creation order.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>
        /// (host) Physics, Start, Update, coroutines, removal of destroyed objects, then the clock.
        /// What the host destroyed between frames, as a UI event would, goes first.
        /// </summary>
        public static void Frame()
        {
            RemoveDestroyed();
            frame_count++;
            // Physics runs once per frame with the fixed 1/60 step, and FixedUpdate and LateUpdate
            // are never sent, unlike Unity.
            Physics2D.Step();
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    if (Send(behaviour, "Start") is IEnumerator routine) StartCoroutine(behaviour, routine);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Runs(behaviour)) Send(behaviour, "Update");
            }
            foreach (Coroutine routine in coroutines.ToArray())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy) routine.done = true;
                else if (!routine.done && routine.Ready()) Step(routine);
            }
            coroutines.RemoveAll(c => c.done);
            RemoveDestroyed();
            ticks++;
            // Time.time counts frames at 1/60 second each, unlike Unity, which reads the real
            // clock.
            Time.time = ticks / 60f;
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Only Awake is sent here, never OnEnable; Unity sends OnEnable after Awake to enabled
        /// behaviours.
        /// </summary>
        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.awoken && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void WakeTree(GameObject obj)
        {
            if (!obj.activeInHierarchy) return;
            foreach (Component component in obj.components.ToArray()) Wake(component);
            foreach (Transform child in obj.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        /// <summary>
        /// Calls a message such as Start or OnCollisionEnter2D, private or inherited, when the
        /// behaviour's class has it. An exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static object Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                messages[(type, message)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void SendToObject(GameObject obj, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, message, argument);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                coroutine.done = true;
                return;
            }
            coroutine.wait_frame = frame_count;
            // A yielded Coroutine does not make the caller wait for it to finish, as it does in
            // Unity; the caller resumes next frame.
            if (coroutine.routine.Current is WaitForSeconds wait) coroutine.wait_until = Time.time + wait.seconds;
            else coroutine.wait_until = float.MinValue;
        }

        private static void RemoveDestroyed()
        {
            foreach (Object obj in destroy_queue.ToArray()) DestroyNow(obj);
            destroy_queue.Clear();
        }

        /// <summary>
        /// Sends neither OnDisable nor OnDestroy, both of which Unity sends to destroyed
        /// behaviours.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject game_object)
            {
                if (game_object.destroyed) return;
                foreach (Transform child in game_object.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (game_object.transform.parent != null) game_object.transform.parent.children.Remove(game_object.transform);
                foreach (Component component in game_object.components) component.destroyed = true;
                behaviours.RemoveAll(b => b.gameObject == (object)game_object);
                objects.Remove(game_object);
                game_object.destroyed = true;
            }
            else if (obj is Component component && !component.destroyed)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                if (component is MonoBehaviour behaviour) behaviours.Remove(behaviour);
            }
        }

        /// <summary>
        /// Destroys every object at once, for SceneManager.LoadScene.
        /// </summary>
        internal static void Clear()
        {
            foreach (GameObject obj in objects.ToArray()) DestroyNow(obj);
            destroy_queue.Clear();
            coroutines.Clear();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60, unlike Unity, where it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime = 1f / 60;
        public static float time;
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int wait_frame;
        internal float wait_until;

        // Null and anything else resume next frame; WaitForSeconds once the clock reaches its end.
        // A WWW has downloaded when it is made, so it resumes next frame too.
        internal bool Ready()
        {
            return Engine.frame_count > wait_frame && Time.time >= wait_until;
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
