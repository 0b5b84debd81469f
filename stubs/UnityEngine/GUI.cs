// Stand-in for Unity 4's engine (UnityEngine): immediate-mode GUI, recorded into the host's screen.
namespace UnityEngine
{
	// One GUI call of a frame, as the host sees it.
	public class GuiElement
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string Texture;
		public float Alpha;
		public int Number;
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static GUISkin skin { get; set; } = new GUISkin();

		internal static int buttons;

		internal static GuiElement Add(string kind, Rect r, string text, Texture texture, GUIStyle style)
		{
			Vector2 a = matrix.Apply(r.x, r.y), b = matrix.Apply(r.xMax, r.yMax);
			if (texture == null && style != null) texture = style.normal.background;
			var e = new GuiElement {
				Kind = kind, Text = text, Alpha = color.a, Texture = texture == null ? null : texture.name,
				Rect = new Rect(System.Math.Min(a.x, b.x), System.Math.Min(a.y, b.y), System.Math.Abs(b.x - a.x), System.Math.Abs(b.y - a.y))
			};
			Host.frameScreen.Add(e);
			return e;
		}

		internal static bool AddButton(Rect r, string text, Texture texture, GUIStyle style)
		{
			GuiElement e = Add("button", r, text, texture, style);
			e.Number = ++buttons;
			return e.Number == Host.framePress;
		}

		/// <summary>
		/// Returns true only when its order among this frame's buttons equals the number the host
		/// pressed, unlike Unity, which reacts to a click inside the rectangle.
		/// </summary>
		public static bool Button(Rect position, string text) { return AddButton(position, text, null, null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return AddButton(position, text, null, style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return AddButton(position, null, image, style); }

		public static void Label(Rect position, string text, GUIStyle style) { Add("label", position, text, null, style); }
		public static void Box(Rect position, string text, GUIStyle style) { Add("box", position, text, null, style); }

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			if (Host.typed != null)
			{
				text = Host.typed.Length > maxLength ? Host.typed.Substring(0, maxLength) : Host.typed;
				Host.typed = null;
			}
			Add("textfield", position, text, null, style);
			return text;
		}

		public static void DrawTexture(Rect position, Texture image) { Add("texture", position, null, image, null); }
		/// <summary>
		/// Scale mode, alpha blending and aspect are ignored here, unlike Unity, which uses them to
		/// fit and blend the image.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { Label(text, null, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("label", new Rect(), text, null, style); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.AddButton(new Rect(), text, null, style); }

		/// <summary>
		/// The size is dropped and the layout groups below do nothing, unlike Unity, which sizes
		/// and places controls by them.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; private set; } = new GUIStyleState();
		public GUIStyleState active { get; private set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public Font font { get; set; }
		public bool wordWrap { get; set; }
		public int fontSize { get; set; }

		internal GUIStyle Copy()
		{
			var s = (GUIStyle)MemberwiseClone();
			s.normal = normal.Copy();
			s.active = active.Copy();
			return s;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }

		internal GUIStyleState Copy() { return (GUIStyleState)MemberwiseClone(); }
	}

	public enum TextAnchor { UpperLeft = 0, MiddleLeft = 3, MiddleCenter = 4 }
	public enum ScaleMode { StretchToFill = 0, ScaleToFit = 2 }
	public enum WrapMode { Loop = 2 }
}
