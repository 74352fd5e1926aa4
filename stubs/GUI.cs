// Engine stand-in (not the Unity engine): the immediate-mode GUI. Nothing is rendered; each call is
// recorded with its absolute rect, and a button takes the host's click when the point lies in it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public Font font;
	}

	public class GUISkin : Object { }

	/// <summary>One GUI call of the last frame: what it was, where, showing what, turned by how many degrees.</summary>
	public class GUICall
	{
		public string kind;
		public Rect rect;
		public string content;
		public float turn;
		public override string ToString() { return string.Format("{0} {1} {2}{3}", kind, rect, content, turn == 0 ? "" : " turned " + turn.ToString("0.#")); }
	}

	public static class GUI
	{
		internal static readonly List<GUICall> drawn = new List<GUICall>();
		private static readonly Stack<Vector2> groups = new Stack<Vector2>();
		private static Vector2 offset;

		public static IReadOnlyList<GUICall> Drawn { get { return drawn; } }
		public static Matrix4x4 matrix { get; set; }
		public static Color color { get; set; }
		public static GUISkin skin { get; set; }

		internal static void BeginScript()
		{
			matrix = Matrix4x4.identity;
			color = Color.white;
			offset = Vector2.zero;
			groups.Clear();
		}

		private static Rect Record(string kind, Rect position, string content)
		{
			Rect absolute = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			float turn = (float)(Math.Atan2(matrix[1], matrix[0]) * 180 / Math.PI);
			drawn.Add(new GUICall { kind = kind, rect = absolute, content = content, turn = turn });
			return absolute;
		}

		/// <summary>True in the frame whose click lies in the rect; the first such button uses the click up.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Texture2D background = style.normal.background;
			Rect absolute = Record("button", position, text.Length > 0 ? text : background ? background.name : "(none)");
			if (Input.click == null || !absolute.Contains(Input.click.Value)) return false;
			Input.click = null;
			return true;
		}

		/// <summary>A texture drawn while GUI.color's alpha is 0 is not seen, so it is not listed.</summary>
		public static void DrawTexture(Rect position, Texture image)
		{
			if (image && color.a > 0) Record("texture", position, image.name);
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text); }
		public static void Box(Rect position, string text) { Record("box", position, text); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("box", position, text); }

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() { offset = groups.Pop(); }
	}

	public static class GUIUtility
	{
		/// <summary>GUI.matrix = T(pivot) * Rz(angle) * T(-pivot) * GUI.matrix.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Rotate(Quaternion.Euler(0, 0, angle)) * Matrix4x4.Translate(-pivot) * GUI.matrix;
		}
	}
}
