// Stand-in for the engine's GUI data: GUIContent, the current GUI Event and its EventType, and the
// Texture/Texture2D used as icons (named, no pixels).
namespace UnityEngine
{
  public class GUIContent
  {
    public GUIContent()
    {
    }

    public GUIContent(string text) => this.text = text;

    public string text { get; set; }

    public Texture image { get; set; }
  }

  public enum EventType
  {
    MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7, Layout = 8
  }

  public class Event
  {
    /// <summary>Host side: the event being processed; the host sets its type and mouse position.</summary>
    public static Event current { get; set; } = new();

    public EventType type { get; set; } = EventType.Repaint;

    public Vector2 mousePosition { get; set; }
  }

  public class Texture : Object
  {
  }

  public class Texture2D : Texture
  {
  }

  public enum HideFlags
  {
    None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8
  }

  [System.AttributeUsage(System.AttributeTargets.Field)]
  public sealed class SerializeField : System.Attribute
  {
  }

  public static class Random
  {
    private static readonly System.Random Generator = new();

    public static Color ColorHSV()
    {
      float h = (float) Generator.NextDouble() * 6;
      float s = (float) Generator.NextDouble();
      float v = (float) Generator.NextDouble();
      float c = v * s;
      float x = c * (1 - System.MathF.Abs(h % 2 - 1));
      float m = v - c;
      (float r, float g, float b) = (int) h switch
      {
        0 => (c, x, 0f),
        1 => (x, c, 0f),
        2 => (0f, c, x),
        3 => (0f, x, c),
        4 => (x, 0f, c),
        _ => (c, 0f, x)
      };
      return new Color(r + m, g + m, b + m, 1);
    }
  }
}
