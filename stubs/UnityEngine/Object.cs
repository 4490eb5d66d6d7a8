// Stand-in for the Unity engine (UnityEngine): Object (name, Instantiate, Destroy, Unity's null semantics); no renderer.
namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        /// <summary>
        /// A destroyed object's name can still be read and set here, where Unity throws.
        /// </summary>
        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineHost.Clone(original, true, position, rotation);
        public static void Destroy(Object obj) => EngineHost.Destroy(obj, false);
        public static void DestroyImmediate(Object obj) => EngineHost.Destroy(obj, true);

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        // As in Unity, a destroyed object compares equal to null.
        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) =>
            (object)a == null || (object)b == null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        /// <summary>
        /// Unity hashes by instance ID, while this stub uses the runtime's identity hash.
        /// </summary>
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }
}
