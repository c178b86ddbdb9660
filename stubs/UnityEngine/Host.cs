// Stand-in for the Unity engine's player loop (not Unity API): the scene objects, the life
// cycle (Awake, OnEnable, Start, Update, Invoke, Destroy), scene loading, and the commands the
// player (stubs/Player) and the tests drive it with. Unity is a host program no registry serves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Seconds of one fixed frame.</summary>
        public const float FrameTime = 0.02f;

        internal class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
            public Object victim;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Pending> destroys = new List<Pending>();
        static readonly List<GameObject> covers = new List<GameObject>();
        static bool loading;
        internal static string pendingScene;

        public static void Print(string line) { Console.Out.WriteLine(line); }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObject.isAsset) return;
            behaviours.Add(mb);
            if (!loading && c.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>Takes an object and its children out of the scene: an asset that is only cloned.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject o in Tree(go))
            {
                o.isAsset = true;
                objects.Remove(o);
                behaviours.RemoveAll(b => b.gameObject == o);
            }
            return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject o in Tree(child.gameObject)) yield return o;
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                MethodInfo update = Find(mb.GetType(), "Update");
                if (update != null) mb.update = (Action)Delegate.CreateDelegate(typeof(Action), mb, update);
                Call(mb, "Awake");
            }
            if (mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (loading || go.isAsset) return;
            foreach (GameObject o in Tree(go).Where(o => o.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            }
        }

        internal static void Deactivate(GameObject go, bool wasActive)
        {
            if (!wasActive || loading || go.isAsset) return;
            foreach (GameObject o in Tree(go).Where(o => o.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>())
                {
                    if (mb.awoken && mb.isEnabled) Call(mb, "OnDisable");
                }
            }
        }

        static MethodInfo Find(Type type, string method)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>Calls a message by name, if the script has it, printing what it throws.</summary>
        internal static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = Find(mb.GetType(), method);
            if (m == null)
            {
                return;
            }
            Run(() => m.Invoke(mb, null));
        }

        /// <summary>Runs a callback as Unity does: an exception is printed and the frame goes on.</summary>
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Pending { target = target, method = method, time = time, repeat = repeat });
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) destroys.Add(new Pending { victim = obj, time = t });
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject o in Tree(go).Reverse())
                {
                    foreach (Component c in o.components)
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !o.isAsset)
                        {
                            if (mb.isEnabled && o.activeInHierarchy) Call(mb, "OnDisable");
                            Call(mb, "OnDestroy");
                        }
                        c.destroyed = true;
                    }
                    o.destroyed = true;
                }
                go.transform.SetParent(null, false);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.isEnabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>Clones an object with its children and components, as Instantiate does.</summary>
        internal static GameObject Clone(GameObject original, Vector3? position)
        {
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            bool wasLoading = loading;
            loading = true;
            GameObject clone = CloneTree(original, null, map, pairs);
            clone.name = original.name + "(Clone)";
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            loading = wasLoading;
            if (position.HasValue) clone.transform.position = position.Value;
            if (clone.activeInHierarchy) Activate(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            ((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                Added(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        /// <summary>
        /// Engine components copy every field; scripts copy what Unity serializes (public fields and
        /// [SerializeField] ones), so their other fields keep the values their initializers give.
        /// References into the cloned tree point at the clones.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
            bool script = from is MonoBehaviour;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (script && !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>Builds a registered scene, then wakes its objects in the order they were made.</summary>
        internal static void LoadNow(string sceneName)
        {
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => !o.dontDestroy && o.transform.parent == null).ToList()) DestroyNow(go);
            Cleanup();
            int first = behaviours.Count;
            loading = true;
            try
            {
                SceneManager.builders[sceneName]();
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour mb in behaviours.Skip(first).ToList())
            {
                if (mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        static void Cleanup()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
            covers.RemoveAll(c => c.destroyed);
        }

        /// <summary>Calls the Starts that are due: before a frame's Updates, and before any input reaches a scene.</summary>
        static void StartDue()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.started || !mb.awoken || mb.destroyed || !mb.isEnabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Call(mb, "Start");
            }
        }

        /// <summary>One fixed frame: Starts, Updates, Invokes, delayed Destroys, then a scene load.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            StartDue();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.update == null || !mb.started || mb.destroyed || !mb.isEnabled || !mb.gameObject.activeInHierarchy) continue;
                Run(mb.update);
            }
            foreach (Pending p in invokes.ToList())
            {
                if (p.target.destroyed || !invokes.Contains(p)) continue;
                p.time -= Time.deltaTime;
                if (p.time > 0f) continue;
                if (p.repeat > 0f) p.time += p.repeat; else invokes.Remove(p);
                MethodInfo m = Find(p.target.GetType(), p.method);
                if (m != null) Run(() => m.Invoke(p.target, null));
            }
            foreach (Pending p in destroys.ToList())
            {
                p.time -= Time.deltaTime;
                if (p.time > 0f) continue;
                destroys.Remove(p);
                DestroyNow(p.victim);
            }
            Cleanup();
            if (pendingScene != null) LoadNow(pendingScene);
        }

        // The player's commands.

        /// <summary>Runs fixed frames for the given seconds of game time.</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        static GameObject Active(string name)
        {
            return objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && (o.GetComponent<Button>()?.enabled ?? o.GetComponent<EventTrigger>() != null));
        }

        /// <summary>
        /// Makes an object a full-screen cover: while it is active and its Graphic, if it has one, is
        /// enabled, only the controls inside it take taps.
        /// </summary>
        public static void Cover(GameObject go)
        {
            covers.Add(go);
        }

        // True while something lies over o: an active Graphic that takes taps made as its child (a
        // mask or cover), or a full-screen cover that o is not inside.
        static bool Covered(GameObject o)
        {
            return Tree(o).Skip(1).Any(c => c.activeInHierarchy && (c.GetComponent<Graphic>()?.isEnabled ?? false) && c.GetComponent<Graphic>().raycastTarget)
                || covers.Any(c => c.activeInHierarchy && (c.GetComponent<Graphic>()?.isEnabled ?? true) && !Tree(c).Contains(o));
        }

        /// <summary>
        /// Clicks the active button of that name, once the Starts that are due have run; false (and
        /// a line) when there is none, or when something lies over it.
        /// </summary>
        public static bool Tap(string name)
        {
            StartDue();
            Button button = Active(name)?.GetComponent<Button>();
            if (button == null)
            {
                Print("no active button " + name);
                return false;
            }
            if (Covered(button.gameObject))
            {
                Print("masked button " + name);
                return false;
            }
            Run(button.onClick.Invoke);
            return true;
        }

        /// <summary>Presses a held control, once the due Starts have run, unless something lies over it.</summary>
        public static bool Down(string name) { return Point(name, EventTriggerType.PointerDown); }

        /// <summary>Releases a held control.</summary>
        public static bool Up(string name) { return Point(name, EventTriggerType.PointerUp); }

        static bool Point(string name, EventTriggerType type)
        {
            StartDue();
            EventTrigger trigger = Active(name)?.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                Print("no active control " + name);
                return false;
            }
            // A release reaches the control that was pressed, whatever lies over it now.
            if (type == EventTriggerType.PointerDown && Covered(trigger.gameObject))
            {
                Print("covered control " + name);
                return false;
            }
            foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == type))
            {
                Run(() => entry.callback.Invoke(new BaseEventData()));
            }
            return true;
        }

        /// <summary>The screen: every active Text as "name: text", then the active buttons.</summary>
        public static string Show()
        {
            StartDue();
            var screen = new StringBuilder();
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy))
            {
                Text text = o.GetComponent<Text>();
                if (text != null && text.enabled) screen.AppendLine(o.name + ": " + text.text);
            }
            var buttons = objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Select(o => o.name);
            screen.Append("buttons: " + string.Join(", ", buttons));
            return screen.ToString();
        }
    }
}
