// Stand-in for the Unity engine's player loop, written from the game's callers; no engine source.
// The host registers level builders, sets the input state and runs frames: one fixed step of
// 1/50 s, then one frame of the same length. Messages are called by name on the most derived
// declaration, private or public.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal const float FrameLength = 0.02f;
        internal static int FrameCount;
        internal static double Now, LevelLoadTime;

        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Camera, (RenderTexture, RenderTexture)> targets = new Dictionary<Camera, (RenderTexture, RenderTexture)>();
        static string pendingLevel;
        static bool building;

        // Registers a level: the builder creates its objects as a scene would; their Awake runs
        // once the whole level is built.
        public static void RegisterLevel(string name, Action build) { levels.Add((name, build)); }

        // Marks an object (and its children) as an asset outside the scene, such as a prefab.
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            return go;
        }

        public static void Frame()
        {
            if (pendingLevel != null) LoadPending();
            FrameCount++;
            // Time moves on by exactly 0.02 s per call, however long the call takes, so deltaTime
            // never varies; Unity measures real elapsed time.
            Now = FrameCount * (double)FrameLength;
            RunStarts();
            // Exactly one FixedUpdate and physics step runs per frame; Unity runs as many as the
            // elapsed real time calls for, which can be none or several.
            Phase("FixedUpdate");
            Physics.Step();
            RunStarts();
            Phase("Update");
            StepRoutines();
            Phase("LateUpdate");
            Render();
            Phase("OnGUI");
            Input.EndFrame();
            InControl.InputManager.EndFrame();
            var due = doomed.Where(d => d.due <= Now + 1e-6).ToList();
            doomed.RemoveAll(d => d.due <= Now + 1e-6);
            foreach (var d in due) if (d.obj) DestroyNow(d.obj);
            if (pendingLevel != null) LoadPending();
        }

        // Destroys every object and forgets the levels, so a test starts from an empty engine.
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            levels.Clear();
            routines.Clear();
            doomed.Clear();
            pendingAwake.Clear();
            targets.Clear();
            pendingLevel = null;
            building = false;
            FrameCount = 0;
            Now = LevelLoadTime = 0;
            QuitRequested = false;
            Application.loadedLevel = -1;
            Application.loadedLevelName = "";
            Physics.Reset();
            Input.Reset();
            InControl.InputManager.Devices.Clear();
        }

        internal static string LevelName(int index) { return levels[index].name; }

        internal static void RequestLevel(string name)
        {
            // An unregistered name throws here; Unity instead logs an error and leaves the current
            // level loaded.
            if (levels.All(l => l.name != name)) throw new ArgumentException("No level registered under " + name);
            pendingLevel = name;
        }

        static void LoadPending()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept && !o.asset).ToList()) DestroyNow(go);
            var kept = Behaviours();
            int index = levels.FindIndex(l => l.name == name);
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
            LevelLoadTime = Now;
            building = true;
            try { levels[index].build(); }
            finally { building = false; }
            var built = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var mb in built)
                if (!mb.destroyed && mb.gameObject.activeInHierarchy && !mb.gameObject.IsAsset) Awake(mb);
            // Always offers these three resolutions, whatever the display; Unity lists the modes
            // the monitor supports.
            foreach (var mb in kept) if (mb && mb.awoken) Send(mb, "OnLevelWasLoaded", index);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed && !o.IsAsset).ToList(); }

        /// <summary>
        /// Width and height change at once here; Unity applies a resolution change only after the
        /// current frame has finished.
        /// </summary>
        internal static IEnumerable<Component> SceneComponents(Type type)
        {
            return SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        static void Phase(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, message);
        }

        /// <summary>
        /// DrawRay and DrawLine do nothing here; Unity draws them as lines in the Scene view.
        /// </summary>
        static void RunStarts()
        {
            foreach (var mb in Behaviours())
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
        }

        // OnRenderImage reaches the components of every enabled camera's object.
        static void Render()
        {
            foreach (Camera cam in SceneComponents(typeof(Camera)).ToList())
            {
                if (!cam.enabled) continue;
                // The two textures handed to OnRenderImage are made once per camera at the screen
                // size of that moment and kept, so a later SetResolution does not resize them; in
                // Unity they match the camera's current target each frame.
                if (!targets.TryGetValue(cam, out var t)) targets[cam] = t = (new RenderTexture(Screen.width, Screen.height, 24), new RenderTexture(Screen.width, Screen.height, 24));
                foreach (var effect in cam.GetComponents<MonoBehaviour>())
                    if (effect.isActiveAndEnabled && effect.started) Send(effect, "OnRenderImage", t.Item1, t.Item2);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, Type stop)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && t != stop; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMethod(mb.GetType(), message, typeof(MonoBehaviour));
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartRoutine(mb, message, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && !mb.destroyed) Send(mb, message, args);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabledFlag && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObject.IsAsset) return;
            if (building) pendingAwake.Add(mb);
            else if (c.gameObject.activeInHierarchy) Awake(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awoken && !building && mb.gameObject.activeInHierarchy)
                Send(mb, b.enabledFlag ? "OnEnable" : "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (building || go.IsAsset) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (active && !mb.awoken) Awake(mb);
                else if (mb.awoken && mb.enabledFlag) Send(mb, active ? "OnEnable" : "OnDisable");
                if (!active) StopRoutines(mb, null);
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        // Public lists and arrays of a new component start empty, as a scene gives them.
        internal static void InitSerializedCollections(object o)
        {
            for (Type t = o.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(o) != null) continue;
                    if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(f.FieldType));
                }
        }

        internal static RectTransform SwapToRect(GameObject go)
        {
            Transform old = go.transform;
            var rt = new RectTransform { gameObject = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (var child in old.children) { child.parentT = rt; rt.children.Add(child); }
            go.components[0] = rt;
            return rt;
        }

        internal static void ScheduleDestroy(Object obj, float t) { doomed.Add((obj, Now + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.transform.parentT?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                go.transform.parentT = null;
                go.destroyed = true;
                objects.RemoveAll(o => ReferenceEquals(o, go));
            }
            else if (obj is Transform) DestroyNow(((Component)obj).gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
            {
                if (mb.enabledFlag && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
                StopRoutines(mb, null);
            }
            c.destroyed = true;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, name = name, routine = routine };
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (var co in routines)
                if (ReferenceEquals(co.owner, owner) && (name == null || co.name == name)) co.done = true;
        }

        // Coroutines resume after Update: `yield return null` the next frame, WaitForSeconds once
        // its time has passed, a Coroutine once it has finished.
        static void StepRoutines()
        {
            foreach (var co in routines.ToList())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                // Any yielded value other than WaitForSeconds or a Coroutine, null included,
                // resumes on the next frame after Update; Unity waits for an AsyncOperation to
                // complete and resumes WaitForEndOfFrame later in the same frame.
                if (FrameCount < co.resumeFrame || Now + 1e-6 < co.resumeTime || (co.waitFor != null && !co.waitFor.done)) continue;
                Advance(co);
            }
            routines.RemoveAll(co => co.done);
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogError(e);
                return;
            }
            object y = co.routine.Current;
            co.resumeFrame = FrameCount + 1;
            co.resumeTime = y is WaitForSeconds w ? Now + w.seconds : 0;
            co.waitFor = y as Coroutine;
        }

        // Instantiate: clones the hierarchy with its components' serialized fields; references to
        // objects inside the original point at their clones.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            foreach (var mb in map.Values.OfType<MonoBehaviour>().ToList())
            {
                if (building) pendingAwake.Add(mb);
                else if (mb.gameObject.activeInHierarchy) Awake(mb);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            map[src] = go;
            if (src.transform is RectTransform srt) SwapToRect(go).sizeDelta = srt.sizeDelta;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static readonly object Skip = new object();

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                    object v = Remap(f.GetValue(from), map);
                    if (v != Skip) f.SetValue(to, v);
                }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            Type type = v.GetType();
            if (type.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) l.Add(Remap(item, map));
                return l;
            }
            // Any other reference, such as an instance of a [Serializable] class, is not copied,
            // so the clone keeps whatever its constructor or field initializer gave it; Unity's
            // Instantiate deep-copies fields that hold [Serializable] classes.
            return Skip;
        }
    }
}
