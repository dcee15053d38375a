// Stand-in for the engine's player loop (UnityEngine): the host API that boots, ticks frames, feeds input,
// registers scenes, prefabs and resources, and runs the life-cycle callbacks in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class SceneEntry
        {
            public string Name;
            public int Index;
            public Action Build;
        }

        private static readonly List<GameObject> liveObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingList = new List<MonoBehaviour>();
        private static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
        private static int deferDepth, prefabDepth;
        private static SceneEntry queuedScene;
        private static float fixedAccumulator;
        internal static string activeSceneName = "";
        internal static int activeSceneIndex = -1;

        public static bool QuitRequested { get; internal set; }

        public static int ErrorCount { get; internal set; }

        // ---- host API ----

        public static void Boot(params Assembly[] gameAssemblies)
        {
            List<(MethodInfo method, bool before)> hooks = new List<(MethodInfo, bool)>();
            foreach (Assembly asm in gameAssemblies)
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a != null)
                        {
                            hooks.Add((m, a.loadType != RuntimeInitializeLoadType.AfterSceneLoad));
                        }
                    }
                }
            }
            // As the engine: the "before" hooks, then the first scene, then the "after" hooks.
            foreach (var h in hooks.FindAll(h => h.before))
            {
                Invoke(null, h.method, null);
            }
            if (scenes.Exists(s => s.Index == 0))
            {
                LoadSceneNow(0);
            }
            foreach (var h in hooks.FindAll(h => !h.before))
            {
                Invoke(null, h.method, null);
            }
        }

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(s => s.Name == name || s.Index == buildIndex);
            scenes.Add(new SceneEntry { Name = name, Index = buildIndex, Build = build });
        }

        public static void LoadSceneNow(string name)
        {
            LoadScene(FindScene(name, -1));
        }

        public static void LoadSceneNow(int buildIndex)
        {
            LoadScene(FindScene(null, buildIndex));
        }

        public static GameObject CreatePrefab(string name, Action<GameObject> build)
        {
            prefabDepth++;
            GameObject root;
            try
            {
                root = new GameObject(name);
                build(root);
            }
            finally
            {
                prefabDepth--;
            }
            MarkAsset(root);
            RegisterResource(name, root);
            return root;
        }

        public static void RegisterResource(string name, Object asset)
        {
            Resources.registered[name] = asset;
        }

        public static void Tick(float dt)
        {
            // A load or destroy asked for between frames (a host's click) is done before the next frame runs.
            EndOfFrame();
            Time.BeginFrame(dt);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            float step = Time.fixedDeltaTime;
            while (step > 0f && fixedAccumulator >= step)
            {
                fixedAccumulator -= step;
                Time.inFixedStep = true;
                try
                {
                    foreach (MonoBehaviour mb in behaviours.ToArray())
                    {
                        if (mb.running && mb.started)
                        {
                            CallByName(mb, "FixedUpdate");
                        }
                    }
                    try
                    {
                        Physics.Simulate(step);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    ResumeRoutines(Coroutine.WaitKind.FixedUpdate);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            RunStarts();
            Phase("Update");
            ResumeRoutines(Coroutine.WaitKind.Frame);
            // Objects made during Update start before any LateUpdate runs.
            RunStarts();
            Phase("LateUpdate");
            // End-of-frame waits resume here, before the frame's due destroys run in EndOfFrame
            // below; in the engine, WaitForEndOfFrame resumes after rendering, when objects
            // destroyed during the frame are already gone.
            ResumeRoutines(Coroutine.WaitKind.EndOfFrame);
            EndOfFrame();
            Input.EndFrame();
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Tick(dt);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            liveObjects.Clear();
            behaviours.Clear();
            pendingList.Clear();
            destroyQueue.Clear();
            routines.Clear();
            deferDepth = 0;
            queuedScene = null;
            fixedAccumulator = 0f;
            activeSceneName = "";
            activeSceneIndex = -1;
            QuitRequested = false;
            ErrorCount = 0;
            Resources.ClearLoaded();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
        }

        public static void KeyDown(KeyCode key)
        {
            Input.Press(key);
        }

        public static void KeyUp(KeyCode key)
        {
            Input.Release(key);
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        public static void TypeText(string text)
        {
            Input.typed += text;
        }

        internal static IEnumerable<T> LiveComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Object o in FindLive(typeof(T)))
            {
                found.Add((T)o);
            }
            return found;
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            if (prefabDepth > 0)
            {
                go.isAsset = true;
            }
            else
            {
                liveObjects.Add(go);
            }
        }

        private static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            liveObjects.Remove(go);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    behaviours.Remove(mb);
                    pendingList.Remove(mb);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.gameObject);
            }
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- life cycle ----

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObject.isAsset)
            {
                return;
            }
            behaviours.Add(mb);
            if (deferDepth > 0)
            {
                mb.pending = true;
                pendingList.Add(mb);
            }
            else
            {
                Sync(mb);
            }
        }

        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }
            deferDepth = 0;
            while (pendingList.Count > 0)
            {
                MonoBehaviour[] batch = pendingList.ToArray();
                pendingList.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.pending = false;
                }
                foreach (MonoBehaviour mb in batch)
                {
                    Sync(mb);
                }
            }
        }

        // Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object's activity and `enabled`.
        internal static void Sync(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (mb.pending || mb.destroyed || go == null || go.isAsset || go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                CallByName(mb, "Awake");
                if (mb.destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool run = active && mb.awoken && mb.enabled;
            if (run && !mb.running)
            {
                mb.running = true;
                CallByName(mb, "OnEnable");
            }
            else if (!run && mb.running)
            {
                mb.running = false;
                CallByName(mb, "OnDisable");
            }
            if (!go.activeInHierarchy && mb.coroutines.Count > 0)
            {
                mb.StopAllCoroutines();
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Sync(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.running && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    if (CallByName(mb, "Start") is IEnumerator routine && mb.running)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        private static void Phase(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.running && mb.started && !mb.destroyed)
                {
                    CallByName(mb, method);
                }
            }
        }

        // ---- destroy and scenes ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.time + delay));
        }

        private static void EndOfFrame()
        {
            if (destroyQueue.Count > 0)
            {
                var due = destroyQueue.FindAll(d => d.time <= Time.time);
                destroyQueue.RemoveAll(d => d.time <= Time.time);
                foreach (var d in due)
                {
                    if (!d.obj.destroyed)
                    {
                        DestroyNow(d.obj);
                    }
                }
            }
            if (queuedScene != null)
            {
                SceneEntry s = queuedScene;
                queuedScene = null;
                LoadScene(s);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.running)
                        {
                            mb.running = false;
                            CallByName(mb, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    liveObjects.Remove(g);
                    g.destroyed = true;
                }
                go.transform.DetachFromParent();
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component comp)
            {
                comp.gameObject.components.Remove(comp);
                DestroyComponent(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.running)
                {
                    mb.running = false;
                    CallByName(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    CallByName(mb, "OnDestroy");
                }
                mb.StopAllCoroutines();
                behaviours.Remove(mb);
                pendingList.Remove(mb);
            }
            c.destroyed = true;
        }

        private static SceneEntry FindScene(string name, int index)
        {
            SceneEntry s = scenes.Find(e => name != null ? e.Name == name : e.Index == index);
            if (s == null)
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
            }
            return s;
        }

        internal static void QueueScene(string name, int index)
        {
            queuedScene = FindScene(name, index) ?? queuedScene;
        }

        private static void LoadScene(SceneEntry scene)
        {
            if (scene == null)
            {
                return;
            }
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            activeSceneName = scene.Name;
            activeSceneIndex = scene.Index;
            BeginDefer();
            try
            {
                scene.Build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndDefer();
            }
        }

        // ---- coroutines ----

        internal static void StartRoutine(Coroutine c)
        {
            routines.Add(c);
            Step(c);
        }

        private static void ResumeRoutines(Coroutine.WaitKind kind)
        {
            if (routines.Count == 0)
            {
                return;
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && c.IsReady(kind))
                {
                    Step(c);
                }
            }
            routines.RemoveAll(c => c.done);
        }

        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.Stop();
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.SetWait(y);
                return;
            }
        }

        // ---- reflection calls ----

        private static MethodInfo FindMethod(Type type, string name, bool message)
        {
            if (methodCache.TryGetValue((type, name, message), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || (message && n == 1)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            methodCache[(type, name, message)] = found;
            return found;
        }

        private static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Calls a parameterless method by name (private and inherited ones too); returns its result.
        internal static object CallByName(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, false);
            return m == null ? null : Invoke(target, m, null);
        }

        internal static bool CallMessage(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, true);
            if (m == null)
            {
                return false;
            }
            object result = Invoke(target, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            if (result is IEnumerator routine)
            {
                target.StartCoroutine(routine);
            }
            return true;
        }
    }
}
