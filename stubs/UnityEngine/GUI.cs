// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn; each call of the frame is recorded (labels, buttons, textures, text fields).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin;
        public static int depth;
        public static Color color;
        /// <summary>The elements of the frame: kind, text (quoted) or texture name, texture, rect.</summary>
        public static List<(string kind, string text, Texture2D texture, Rect rect)> frame = new List<(string, string, Texture2D, Rect)>();
        // A button that fires uses the mouse-up event, so no other button of the frame fires with it.
        internal static bool used;

        public static bool Button(Rect position, Texture2D image, string style)
        {
            frame.Add(("button", image.name, image, position));
            return Clicked(position);
        }

        public static bool Button(Rect position, string text, string style)
        {
            frame.Add(("button", "\"" + text + "\"", null, position));
            return Clicked(position);
        }

        static bool Clicked(Rect position)
        {
            if (used || !Input.GetMouseButtonUp(0) || !position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                return false;
            }
            used = true;
            return true;
        }

        public static void Label(Rect position, string text, string style)
        {
            frame.Add(("label", "\"" + text + "\"", null, position));
        }

        public static void DrawTexture(Rect position, Texture2D image)
        {
            frame.Add(("texture", image.name, image, position));
        }

        public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode, bool alphaBlend)
        {
            DrawTexture(position, image);
        }

        /// <summary>Applies the frame's typed text ('\b' removes a character) and cuts it to maxLength.</summary>
        public static string TextField(Rect position, string text, int maxLength, string style)
        {
            foreach (char typed in Input.inputString)
            {
                text = typed == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + typed;
            }
            if (text.Length > maxLength)
            {
                text = text.Substring(0, maxLength);
            }
            frame.Add(("field", "\"" + text + "\"", null, position));
            return text;
        }

        // There is one text field and no keyboard focus here: typed text goes to the field.
        public static void SetNextControlName(string name)
        {
        }

        public static void FocusControl(string name)
        {
        }
    }
}
