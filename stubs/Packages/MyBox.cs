// Stand-in for MyBox's MyMath, a small working replacement with the one member the scripts call.
namespace MyBox
{
    public static class MyMath
    {
        /// <summary>
        /// Whether the two differ by less than a small tolerance.
        /// </summary>
        public static bool Approximately(float a, float b) => UnityEngine.Mathf.Abs(a - b) < 1e-5f;
    }
}
