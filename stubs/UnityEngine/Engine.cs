// Stand-in for the Unity engine: the player loop, messages, scenes, Instantiate and Destroy. Unity itself is not available here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // stand-in's own: what the Unity player does between the scripts' calls
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this much unscaled time, so at timeScale 1 each frame runs one
        /// fixed step and at timeScale 2 runs two; in Unity frame length varies, and a frame may
        /// have zero or several fixed steps.
        /// </summary>
        private const float FrameTime = 0.02f;
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<GameObject> pendingBuild = new List<GameObject>();
        private static readonly List<ScriptableObject> pendingScriptables = new List<ScriptableObject>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Scheduled> scheduled = new List<Scheduled>();
        private static readonly List<(Object target, double time)> destroyQueue = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int buildDepth, suspendDepth, frameCount;
        private static int? requestedScene;
        private static double time, fixedAccumulator;

        public static bool quit; // stand-in's own

        private class Scheduled
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float repeat;
        }

        public static IEnumerable<GameObject> SceneObjects => objects; // stand-in's own

        private static bool Suspended => buildDepth > 0 || suspendDepth > 0;

        public static void RegisterScene(int index, Action build) => scenes[index] = build; // stand-in's own

        public static void LoadScene(int index) // stand-in's own
        {
            requestedScene = null;
            DestroyRoots(go => !go.dontDestroyOnLoad);
            destroyQueue.RemoveAll(entry => !entry.target);
            Time.levelLoadTime = Time.time;
            Build(scenes[index]);
        }

        public static void Build(Action build) // stand-in's own: objects made in `build` start together, as a loaded scene
        {
            buildDepth++;
            try
            {
                build();
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth > 0) return;
            var built = pendingBuild.Where(go => go && !go.isPrefab).ToList();
            var scriptables = pendingScriptables.ToList();
            pendingBuild.Clear();
            pendingScriptables.Clear();
            // Unity sends OnValidate only in the Editor, but here every scriptable and component
            // made in the build gets it.
            scriptables.ForEach(scriptable => Invoke(scriptable, "OnValidate"));
            built.SelectMany(go => go.components).ToList().ForEach(component => Invoke(component, "OnValidate"));
            built.ForEach(Awaken);
        }

        public static GameObject MakePrefab(GameObject root) // stand-in's own: keeps `root` out of the scene
        {
            foreach (GameObject go in Hierarchy(root))
            {
                go.isPrefab = true;
                objects.Remove(go);
                pendingBuild.Remove(go);
            }
            return root;
        }

        public static void Run(float seconds) // stand-in's own
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !quit; i++)
            {
                Step();
            }
        }

        public static void Step() // stand-in's own: one frame of 0.02 s
        {
            if (quit) return;
            frameCount++;
            Time.frameDeltaTime = FrameTime * Time.timeScale;
            time += Time.frameDeltaTime;
            Time.time = (float)time;

            foreach (Component component in Live().Where(c => !c.started && c.awakened && IsEnabled(c) && c.gameObject.activeInHierarchy))
            {
                component.started = true;
                Invoke(component, "Start");
            }

            fixedAccumulator += Time.frameDeltaTime;
            while (fixedAccumulator >= FrameTime - 1e-6)
            {
                fixedAccumulator -= FrameTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            Broadcast("Update");
            RunCoroutines();
            RunScheduled();
            Broadcast("LateUpdate");

            foreach (var entry in destroyQueue.Where(entry => entry.time <= time + 1e-6).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.target);
            }
            if (requestedScene is int scene)
            {
                LoadScene(scene);
            }
            Input.EndFrame();
        }

        public static void Reset() // stand-in's own: an empty world at time 0
        {
            DestroyRoots(go => true);
            objects.Clear();
            pendingBuild.Clear();
            coroutines.Clear();
            scheduled.Clear();
            destroyQueue.Clear();
            requestedScene = null;
            quit = false;
            time = 0;
            fixedAccumulator = 0;
            Time.time = 0f;
            Time.levelLoadTime = 0f;
            Time.timeScale = 1f;
            Input.ResetAll();
            Screen.Reset();
        }

        private static void DestroyRoots(Func<GameObject, bool> which)
        {
            foreach (GameObject root in objects.Where(go => go.transform.parent is null && which(go)).ToList())
            {
                DestroyNow(root);
            }
        }

        internal static void RequestScene(int index) => requestedScene = index;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (buildDepth > 0)
            {
                pendingBuild.Add(go);
            }
        }

        internal static void Created(ScriptableObject scriptable)
        {
            if (buildDepth > 0)
            {
                pendingScriptables.Add(scriptable);
            }
        }

        internal static void OnComponentAdded(Component component)
        {
            if (!Suspended && !component.gameObject.isPrefab && component.gameObject.activeInHierarchy)
            {
                Awaken(component);
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            if (!Suspended && behaviour.awakened && behaviour.gameObject.activeInHierarchy)
            {
                Invoke(behaviour, behaviour.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void ChangeActivation(GameObject root, Action change)
        {
            var hierarchy = Hierarchy(root);
            var before = hierarchy.Select(go => go.activeInHierarchy).ToList();
            change();
            if (Suspended || root.isPrefab) return;
            for (int i = 0; i < hierarchy.Count; i++)
            {
                GameObject go = hierarchy[i];
                bool after = go.activeInHierarchy;
                if (!before[i] && after)
                {
                    Awaken(go);
                }
                else if (before[i] && !after)
                {
                    coroutines.RemoveAll(c => c.owner.gameObject == go);
                    go.components.ToList().ForEach(component => Disable(component, true));
                }
            }
        }

        private static void Awaken(GameObject go)
        {
            foreach (Component component in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                if (!component.awakened)
                {
                    Awaken(component);
                }
                else if (IsEnabled(component) && !component.destroyed)
                {
                    Invoke(component, "OnEnable");
                }
            }
        }

        private static void Awaken(Component component)
        {
            component.awakened = true;
            Invoke(component, "Awake");
            if (IsEnabled(component) && !component.destroyed && component.gameObject.activeInHierarchy)
            {
                Invoke(component, "OnEnable");
            }
        }

        private static bool IsEnabled(Component component) => !(component is Behaviour behaviour) || behaviour.enabled;

        private static List<GameObject> Hierarchy(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            }
            return list;
        }

        private static List<Component> Live() => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).ToList();

        private static void Broadcast(string message)
        {
            foreach (Component component in Live())
            {
                if (component.started && !component.destroyed && IsEnabled(component) && component.gameObject.activeInHierarchy)
                {
                    Invoke(component, message);
                }
            }
        }

        internal static void Send(GameObject go, string method, params object[] args)
        {
            if (go.activeInHierarchy)
            {
                // Disabled components get nothing here; Unity sends SendMessage, trigger and
                // collision messages to disabled MonoBehaviours too.
                foreach (Component component in go.components.ToList().Where(c => !c.destroyed && IsEnabled(c)))
                {
                    Invoke(component, method, args);
                }
            }
        }

        internal static object Invoke(Object target, string method, params object[] args)
        {
            MethodInfo info = FindMethod(target.GetType(), method, args.Length);
            try
            {
                return info?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                Console.Error.WriteLine($"{inner.GetType().Name}: {inner.Message} ({target.GetType().Name}.{method})\n{inner.StackTrace}");
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (!methods.TryGetValue((type, name, argCount), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
                {
                    found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                }
                methods[(type, name, argCount)] = found;
            }
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            if (routine != null && Advance(coroutine))
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        private static bool Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) return false;
            coroutine.resumeFrame = frameCount + 1;
            // Any yielded value other than WaitForSeconds, a yielded Coroutine included, resumes
            // on the next frame here; Unity waits for a yielded Coroutine to finish.
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutines.Contains(coroutine) || frameCount < coroutine.resumeFrame || time + 1e-6 < coroutine.resumeAt)
                {
                    continue;
                }
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy || !Advance(coroutine))
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat) =>
            scheduled.Add(new Scheduled { owner = owner, method = method, at = time + delay, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            scheduled.RemoveAll(s => s.owner == owner && s.method == method);

        private static void RunScheduled()
        {
            foreach (Scheduled entry in scheduled.ToList())
            {
                if (!entry.owner)
                {
                    scheduled.Remove(entry);
                    continue;
                }
                if (!scheduled.Contains(entry) || time + 1e-6 < entry.at) continue;
                if (entry.repeat > 0f)
                {
                    entry.at += entry.repeat;
                }
                else
                {
                    scheduled.Remove(entry);
                }
                Invoke(entry.owner, entry.method);
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target)
            {
                destroyQueue.Add((target, time + delay));
            }
        }

        private static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject root)
            {
                var hierarchy = Hierarchy(root);
                var components = hierarchy.SelectMany(go => go.components.Select(c => (c, go.activeInHierarchy))).ToList();
                foreach (var (component, wasActive) in components)
                {
                    Disable(component, wasActive);
                }
                foreach (var (component, _) in components)
                {
                    DestroyComponent(component);
                }
                root.transform.Detach();
                foreach (GameObject go in hierarchy)
                {
                    go.destroyed = true;
                    objects.Remove(go);
                }
            }
            else if (target is Component component)
            {
                // A Transform is removed like any other component here; Unity refuses to destroy a
                // Transform and logs an error.
                Disable(component, component.gameObject.activeInHierarchy);
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                // Objects that are neither game objects nor components, such as ScriptableObjects,
                // are only flagged here; Unity also calls their OnDisable and OnDestroy.
                target.destroyed = true;
            }
        }

        private static void Disable(Component component, bool wasActive)
        {
            if (!component.destroyed && component.awakened && wasActive && component is Behaviour behaviour && behaviour.enabled)
            {
                Invoke(component, "OnDisable");
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.destroyed) return;
            if (component.awakened)
            {
                Invoke(component, "OnDestroy");
            }
            component.destroyed = true;
            coroutines.RemoveAll(c => c.owner == component);
            scheduled.RemoveAll(s => s.owner == component);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        internal static Object Instantiate(Object original, Transform parent, (Vector3 position, Quaternion rotation)? pose)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            suspendDepth++;
            try
            {
                copy = Clone(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList().Where(kv => kv.Key is Component))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
                else
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
                if (pose is { } p)
                {
                    copy.transform.position = p.position;
                    copy.transform.rotation = p.rotation;
                }
            }
            finally
            {
                suspendDepth--;
            }
            if (!Suspended)
            {
                foreach (GameObject go in Hierarchy(copy).Where(g => g.activeInHierarchy))
                {
                    Awaken(go);
                }
            }
            return map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            if (source.transform.GetType() != typeof(Transform))
            {
                copy.AddComponent(source.transform.GetType());
            }
            copy.transform.CopyLocalPose(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Copies the serialized fields (public or [SerializeField]) as Unity's Instantiate does.
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(AnyInstance))
                {
                    bool serialized = !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute))
                        && (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        && !typeof(Delegate).IsAssignableFrom(field.FieldType);
                    if (serialized && CloneValue(field.GetValue(source), field.FieldType, map, out object value))
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool CloneValue(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object o && map.TryGetValue(o, out Object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                // A null array or list stays null in the copy here; Unity's serializer gives the
                // clone an empty one.
                if (value == null) return true;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in (IEnumerable)value)
                {
                    if (!CloneValue(item, element, map, out object clone)) return false;
                    list.Add(clone);
                }
                result = list;
                if (type.IsArray)
                {
                    result = Array.CreateInstance(element, list.Count);
                    list.CopyTo((Array)result, 0);
                }
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && value != null)
            {
                result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, result, map);
                return true;
            }
            return false;
        }
    }
}
