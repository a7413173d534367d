// Stand-in for the Unity engine's player loop: the host's side of the stand-in. It keeps the
// scene, runs the lifecycle and messages of the scripts, the Invoke family and coroutines,
// Instantiate and Destroy, and scene loads. The example and the tests build scenes in code and
// step frames through it; it is not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Component> pendingSync = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> sceneNames = new List<string>();
        static object levelToLoad;
        static GameObject mouseDownOn;
        static bool inFrame;
        static float fixedTimeLeft;

        /// <summary>Exceptions that scripts threw; Unity logs them and goes on, and so does the host.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        sealed class Invocation
        {
            public MonoBehaviour target; public string method; public float time, repeat;
        }

        /// <summary>Clears the scene, scenes, prefs, input and time, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject g in scene.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            scene.Clear(); pendingSync.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            builders.Clear(); sceneNames.Clear(); Exceptions.Clear();
            levelToLoad = null; mouseDownOn = null; inFrame = false; fixedTimeLeft = 0; QuitRequested = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Application.Reset(); Screen.Reset();
            // The random generator is seeded with the fixed value 1 on every reset, so runs repeat
            // exactly. Unity seeds it differently at each start.
            Physics.Reset(); Random.InitState(1); AudioListener.volume = 1f; Debug.Messages.Clear(); GUI.BeginFrame();
        }

        /// <summary>Registers the builder of a scene under its index in the build and its name.</summary>
        public static void RegisterScene(int index, string name, Action build)
        {
            while (sceneNames.Count <= index) sceneNames.Add(null);
            sceneNames[index] = name;
            if (build != null) builders[name] = build;
        }

        /// <summary>Makes an object a prefab: an asset outside the scene that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.transform.Tree())
            {
                t.gameObject.isPrefab = true;
                scene.Remove(t.gameObject);
            }
            return go;
        }

        /// <summary>Runs frames of the given length in seconds.</summary>
        public static void Step(int frames = 1, float frameTime = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Frame(frameTime);
        }

        /// <summary>Runs frames until the simulated time has passed.</summary>
        public static void Run(float seconds, float frameTime = 1f / 60f)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end - 1e-4f) Frame(frameTime);
        }

        /// <summary>Awakes and enables what was built since the last frame, as a scene load does.</summary>
        public static void Flush()
        {
            while (pendingSync.Count > 0)
            {
                Component[] batch = pendingSync.ToArray();
                pendingSync.Clear();
                bool was = inFrame; inFrame = true;
                foreach (Component c in batch) Sync(c);
                inFrame = was;
            }
        }

        static void Frame(float dt)
        {
            Flush();
            inFrame = true;
            Time.BeginFrame(dt);
            StartNew();
            fixedTimeLeft += Time.deltaTime;
            while (fixedTimeLeft >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.inFixed = true;
                SendToStarted("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            StartNew();
            SendMouseEvents();
            SendToStarted("Update");
            RunInvokes();
            RunCoroutines();
            foreach (GameObject g in scene.Where(g => g.activeInHierarchy).ToList())
                foreach (Component c in g.components.ToList())
                {
                    if (c is Animation a && a.enabled) a.Advance(Time.deltaTime);
                    else if (c is AudioSource s) s.Advance(Time.deltaTime);
                    else if (c is ParticleEmitter e) e.Advance(Time.deltaTime);
                }
            SendToStarted("LateUpdate");
            GUI.BeginFrame();
            // OnGUI is sent once per frame here, after a single GUI.BeginFrame, so that one call
            // sees the clicks made for this frame. Unity calls OnGUI several times a frame: at
            // least once for layout, once for repaint, and once for each input event.
            SendToStarted("OnGUI");
            Input.EndFrame();
            foreach (var d in destroyQueue.ToList())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            inFrame = false;
            if (levelToLoad != null) LoadPending();
        }

        /// <summary>OnMouseDown to the GUI element under the mouse as button 0 goes down; OnMouseUp to it on release.</summary>
        static void SendMouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Only enabled GUIElement components under the mouse can receive OnMouseDown, and
                // the one with the largest z wins. Unity also raycasts from the camera to
                // colliders and sends OnMouseEnter, OnMouseOver, OnMouseExit, OnMouseDrag and
                // OnMouseUpAsButton. None of those are sent here.
                GUIElement hit = scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<GUIElement>()
                    .Where(e => e.enabled && e.HitTest(Input.mousePosition)).OrderBy(e => e.transform.position.z).LastOrDefault();
                mouseDownOn = hit == null ? null : hit.gameObject;
                if (mouseDownOn != null) Deliver(new[] { mouseDownOn }, "OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetMouseButtonUp(0) && mouseDownOn != null)
            {
                Deliver(new[] { mouseDownOn }, "OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                mouseDownOn = null;
            }
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in Running()) if (mb.started) CallMessage(mb, message);
        }

        /// <summary>Start runs once, before a script's first FixedUpdate or Update.</summary>
        static void StartNew()
        {
            foreach (MonoBehaviour mb in Running())
                if (!mb.started) { mb.started = true; CallMessage(mb, "Start"); }
        }

        internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToList(); }

        static List<MonoBehaviour> Running()
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(Runs).ToList();
        }

        internal static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Register(GameObject go) { scene.Add(go); }

        /// <summary>Brings a script's Awake, OnEnable and OnDisable up to date now, or at the next
        /// frame for what is built outside one.</summary>
        internal static void SyncOrDefer(Component c)
        {
            if (inFrame) Sync(c); else pendingSync.Add(c);
        }
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.activeInHierarchy && wasActive)
                coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (Component c in go.components.ToList()) SyncOrDefer(c);
        }

        static void Sync(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.gameObject.isPrefab) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken) { mb.awoken = true; CallMessage(mb, "Awake"); }
            bool runs = Runs(mb);
            if (runs && !mb.enableNotified) { mb.enableNotified = true; CallMessage(mb, "OnEnable"); }
            else if (!runs && mb.enableNotified) { mb.enableNotified = false; CallMessage(mb, "OnDisable"); }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            string key = type.FullName + "." + name + ":" + (value == null ? "" : value.GetType().FullName);
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, value))
                    ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0)
                    ?? candidates.FirstOrDefault(m => value == null);
            }
            methodCache[key] = found;
            return found;
        }

        static bool Accepts(Type parameter, object value)
        {
            if (value == null) return !parameter.IsValueType;
            if (parameter.IsInstanceOfType(value)) return true;
            return IsNumber(parameter) && IsNumber(value.GetType());
        }

        static bool IsNumber(Type t)
        {
            return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long)
                || t == typeof(short) || t == typeof(byte) || t == typeof(uint);
        }

        internal static object Call(MonoBehaviour target, MethodInfo method, object value)
        {
            object[] args = method.GetParameters().Length == 0 ? null : new[] { Convert(method.GetParameters()[0].ParameterType, value) };
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        static object Convert(Type type, object value)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        /// <summary>Calls a message on one script, running an IEnumerator result as a coroutine.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object value = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value);
            if (m == null) return false;
            object result = Call(mb, m, value);
            if (result is IEnumerator routine && m.ReturnType != typeof(void)) StartCoroutine(mb, routine);
            return true;
        }

        internal static void Deliver(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in targets.ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && CallMessage(mb, name, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- invokes and coroutines ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.Where(i => i.time <= Time.time).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.time += inv.repeat; else invokes.Remove(inv);
                if (inv.target.gameObject.activeInHierarchy) CallMessage(inv.target, inv.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = yielded is WaitForSeconds w ? (object)(Time.time + w.seconds) : yielded;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
                object w = co.waitingOn;
                // A coroutine that yields an AsyncOperation, null or any other value that is not a
                // WaitForSeconds, Coroutine or WWW counts as ready. It resumes in the next frame's
                // RunCoroutines, after Update. Unity keeps a coroutine that yields an
                // AsyncOperation waiting until that operation is done.
                bool ready = w is float until ? Time.time >= until
                    : w is Coroutine other ? other.done
                    : w is WWW www ? www.isDone
                    : true;
                if (ready) Advance(co);
            }
        }

        // ---- destroy and instantiate ----

        internal static void ScheduleDestroy(Object obj, float time)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<Transform> tree = go.transform.Tree().Reverse().ToList();
                // Scripts get OnDisable and OnDestroy while the tree's other components still exist, as in Unity.
                foreach (Transform t in tree) foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) DestroyComponent(mb);
                foreach (Transform t in tree)
                {
                    foreach (Component c in t.gameObject.components.Where(c => !c.destroyed).ToList()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    scene.Remove(t.gameObject);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component comp) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enableNotified) { mb.enableNotified = false; CallMessage(mb, "OnDisable"); }
                if (mb.awoken) CallMessage(mb, "OnDestroy");
                coroutines.RemoveAll(co => co.owner == (object)mb);
                invokes.RemoveAll(i => i.target == (object)mb);
            }
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (Transform t in copy.transform.Tree().ToList())
                foreach (Component c in t.gameObject.components.ToList()) SyncOrDefer(c);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag; copy.layer = source.layer; copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) { copy.transform.AttachLocal(parent); }
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            bool engine = from.GetType().Assembly == typeof(Host).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !engine) continue;
                    bool serialized = engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (!serialized || (!engine && !Serializable(f.FieldType))) continue;
                    if (f.IsInitOnly) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
                }
            }
            to.OnCloned();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        /// <summary>As Unity's serializer does, a script's serialized strings, arrays, lists and
        /// serializable classes that are still null start empty.</summary>
        internal static void InitSerialized(object target, int depth)
        {
            if (target.GetType().Assembly == typeof(Host).Assembly || depth > 7) return;
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type t = f.FieldType;
                if (f.IsInitOnly || f.GetValue(target) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    || f.IsDefined(typeof(NonSerializedAttribute)) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || !Serializable(t)) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, System.Array.CreateInstance(t.GetElementType(), 0));
                else if (t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    InitSerialized(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool engine)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case System.Array a:
                    System.Array arr = (System.Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map, engine), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map, engine));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsValueType || engine) return value;
            object copy = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(value), map, engine));
            return copy;
        }

        // ---- scenes ----

        internal static void Load(object level, bool additive)
        {
            if (additive) { RunBuilder(SceneName(level)); return; }
            levelToLoad = level;
        }

        static string SceneName(object level)
        {
            return level is int index ? (index < sceneNames.Count ? sceneNames[index] : null) : (string)level;
        }

        static void LoadPending()
        {
            object level = levelToLoad;
            levelToLoad = null;
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
            string name = SceneName(level);
            Application.loadedLevelName = name;
            Application.loadedLevel = level is int i ? i : sceneNames.IndexOf(name);
            RunBuilder(name);
        }

        static void RunBuilder(string name)
        {
            // A scene name with no registered builder loads nothing and raises no error. On a full
            // load, LoadPending has already destroyed the current scene by this point. Unity
            // instead logs an error for a level that is missing from the build and keeps the
            // current scene.
            if (name == null || !builders.TryGetValue(name, out Action build)) return;
            bool was = inFrame; inFrame = false;
            build();
            inFrame = was;
            Flush();
        }
    }
}
