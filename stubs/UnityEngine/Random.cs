// Stand-in for the Unity engine (UnityEngine): Random, seeded so that runs repeat; no renderer.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rnd = new System.Random(0);

        // As in Unity: the int form excludes max, the float form includes it.
        public static int Range(int min, int max) => max <= min ? min : rnd.Next(min, max);
        public static float Range(float min, float max) => min + (float)rnd.NextDouble() * (max - min);
    }
}
