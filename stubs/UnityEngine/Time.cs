// Stand-in for the Unity engine (UnityEngine): Time, a fixed step per frame; no renderer.
namespace UnityEngine
{
    public static class Time
    {
        internal static int frames;
        public static float deltaTime => 0.02f;
        public static float time => frames * deltaTime;
    }
}
