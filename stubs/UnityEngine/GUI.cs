// Stand-in for the Unity engine's immediate-mode GUI: draws nothing; GUI.Button reports the click the
// host set for the current OnGUI pass (IMGUI coordinates, y from the top).
namespace UnityEngine
{
    public enum TextAnchor { LowerCenter, MiddleCenter }

    public class GUIStyle
    {
    }

    public static class GUI
    {
        static bool hasClick;
        static Vector2 clickPoint;

        internal static void SetPendingClick(Vector2 point)
        {
            clickPoint = point;
            hasClick = true;
        }

        internal static void ClearPendingClick() { hasClick = false; }

        public static void DrawTexture(Rect position, Texture image) { }

        public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(position); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }

        // The first button under the click takes it; later buttons in the same pass see nothing.
        static bool Clicked(Rect position)
        {
            if (!hasClick || !position.Contains(clickPoint))
                return false;
            hasClick = false;
            return true;
        }
    }
}
