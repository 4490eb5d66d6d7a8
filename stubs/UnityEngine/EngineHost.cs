// Stand-in for the Unity engine (UnityEngine): EngineHost, the player loop, life cycle, scene registry, Instantiate and Destroy; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();      // creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>While true, AddComponent and SetActive run no Awake/OnEnable.</summary>
        public static bool Loading { get; set; }

        /// <summary>Ends loading: Awake and OnEnable of the active scene objects, in creation order.</summary>
        public static void FinishLoad()
        {
            Loading = false;
            foreach (var g in objects.ToArray())
                foreach (var c in g.comps.ToArray()) Sync(c);
        }

        /// <summary>The object and its descendants become an asset: no life cycle, not found in the scene.</summary>
        public static void MarkAsPrefab(GameObject go) => go.asset = true;

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            Time.frames++;
            var snap = behaviours.ToArray();
            foreach (var b in snap)
                if (b.isOn && !b.destroyed && !b.started) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame, just before Update, unlike Unity, which
            // runs it on a fixed time step and so zero or more times in a frame.
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var b in snap) if (b.isOn && !b.destroyed && b.started) Call(b, name);
            RunCoroutines(false);
            foreach (var b in snap) if (b.isOn && !b.destroyed && b.started) Call(b, "LateUpdate");
            RunCoroutines(true);
            // Objects passed to Destroy during the frame go away only after the end-of-frame
            // coroutines have resumed, whereas Unity destroys them before rendering and so before
            // a WaitForEndOfFrame wait ends.
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                Destroy(o, true);
            }
        }

        /// <summary>A scene object by path "Root/Child/Grandchild", inactive ones included; null if none.</summary>
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string root = slash < 0 ? path : path.Substring(0, slash);
            foreach (var g in objects)
            {
                if (g.transform.par != null || g.name != root || !InScene(g)) continue;
                if (slash < 0) return g;
                var t = g.transform.Find(path.Substring(slash + 1));
                if (t != null) return t.go;
            }
            return null;
        }

        // GameObject.Find: an active scene object by name, or by path "A/B" (a leading '/' anchors it at a root).
        internal static GameObject FindActive(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var g in objects)
            {
                if (!g.activeInHierarchy || !InScene(g)) continue;
                Transform t = g.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.par;
                if (i < 0 && (!path.StartsWith("/") || t == null)) return g;
            }
            return null;
        }

        internal static bool InScene(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.par) if (t.go.asset || t.go.destroyed) return false;
            return true;
        }

        // ---- life cycle ----

        // Brings a script's Awake/OnEnable/OnDisable state in line with its object's active state.
        internal static void Sync(Component c)
        {
            if (Loading || !(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken && b.go.activeInHierarchy && InScene(b.go)) { b.awoken = true; Call(b, "Awake"); }
            bool on = b.awoken && b.enabledField && !b.destroyed && b.go.activeInHierarchy && InScene(b.go);
            if (on == b.isOn) return;
            b.isOn = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) Sync(c);
            foreach (var k in g.transform.kids.ToArray()) SyncTree(k.go);
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // A method by name, public or not, declared by the script or its base classes; with a value, one
        // taking a parameter is preferred, else one without.
        internal static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            if (methods.TryGetValue((type, name, withValue), out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(flags).Where(m => m.Name == name).ToArray();
                found = (withValue ? ms.FirstOrDefault(m => m.GetParameters().Length == 1) : null)
                        ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return methods[(type, name, withValue)] = found;
        }

        internal static void Call(MonoBehaviour b, string message)
        {
            var m = FindMethod(b.GetType(), message, false);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, null);
                // Any message called this way that returns an IEnumerator starts a coroutine while
                // the object is active, Awake and Update included, whereas Unity allows this for
                // Start but not for Awake or Update.
                if (r is IEnumerator e && b.go.activeInHierarchy) StartCoroutine(b, e); // Start as a coroutine
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
        }

        internal static void Report(Exception ex) => Console.WriteLine(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);

        internal static void SendMessage(GameObject g, string name, object value, bool withValue)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                var m = FindMethod(b.GetType(), name, withValue);
                // A component without the method is skipped silently, and an object where no
                // component has it gets no report at all, unlike Unity's default SendMessage,
                // which logs an error when nothing receives the message.
                if (m == null) continue;
                var ps = m.GetParameters();
                try { m.Invoke(b, ps.Length == 1 ? new[] { value } : null); }
                catch (TargetInvocationException ex) { Report(ex.InnerException); }
                catch (ArgumentException ex) { Report(ex); }
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object o, bool now)
        {
            if (o == null) return;
            if (!now) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); return; }
            if (o is GameObject g)
            {
                foreach (var k in g.transform.kids.ToArray()) Destroy(k.go, true);
                foreach (var c in g.comps.ToArray()) DestroyComponent(c);
                g.transform.par?.kids.Remove(g.transform);
                g.transform.par = null;
                objects.Remove(g);
                g.transform.destroyed = true;
            }
            else if (o is Transform) { Console.WriteLine("Destroying the transform component is not allowed."); return; }
            else if (o is Component c) DestroyComponent(c);
            o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform) return;
            if (c is MonoBehaviour b && b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
            if (c is MonoBehaviour a && a.awoken) Call(a, "OnDestroy"); // only for scripts whose Awake ran, as Unity does
            c.go.comps.Remove(c);
            if (c is MonoBehaviour mb) behaviours.Remove(mb);
            c.destroyed = true;
        }

        // ---- Instantiate ----

        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, bool pose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = original.ShallowCopy();
                copy.destroyed = false;
                for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, CopyValue(f.GetValue(original), map, 0, true));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = original as GameObject ?? ((Component)original).go;
            var made = new List<GameObject>();
            GameObject croot = CopyTree(root, null, map, made);
            croot.name = root.name + "(Clone)";
            croot.transform.lp = pose ? position : root.transform.position;
            croot.transform.lr = pose ? rotation : root.transform.rotation;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)pair.Value, map);
            if (!Loading) foreach (var g in made) foreach (var c in g.comps.ToArray()) Sync(c);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject o, Transform parent, Dictionary<object, object> map, List<GameObject> made)
        {
            var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, activeSelfField = o.activeSelfField };
            made.Add(g);
            map[o] = g;
            Transform ot = o.transform, t = g.transform;
            map[ot] = t;
            t.lp = ot.lp; t.lr = ot.lr; t.ls = ot.ls;
            if (parent != null) { t.par = parent; parent.kids.Add(t); }
            foreach (var c in o.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var k in ot.kids) CopyTree(k.go, t, map, made);
            return g;
        }

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Engine components copy all their own data fields; scripts their public and [SerializeField] fields of serializable types.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabledField = fb.enabledField;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool isEngine = t.Assembly == engine;
                foreach (var f in t.GetFields(Declared))
                    if (isEngine || Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0, isEngine));
            }
        }

        static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
            && !f.IsDefined(typeof(CompilerGeneratedAttribute), false) && SerializableType(f.FieldType, true);

        static bool SerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return SerializableType(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0], false);
            if (t.Assembly == engine) return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                   && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
        }

        // A copy of a field value: object references into the original point into the copy; arrays and lists are
        // new; [Serializable] classes of scripts are copied field by field.
        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool engineData)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth, engineData), i);
                return na;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map, depth, engineData));
                return nl;
            }
            if (engineData || t.Assembly == engine || depth > 7 || !SerializableType(t, false)) return v;
            object copy = t.IsValueType ? v : t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Declared))
                    if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1, false));
            return copy;
        }
    }
}
