// Stand-in for the editor's windows: EditorWindow, the SceneView (duringSceneGui, overlays, camera
// framing; a repaint draws through Handles, which records instead of rendering) and Overlay.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor.Overlays;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.UIElements;

namespace UnityEditor
{
  public class EditorWindow : ScriptableObject
  {
    private static readonly List<EditorWindow> Windows = new();

    public static EditorWindow focusedWindow { get; private set; }

    public Rect position { get; set; } = new(0, 0, 800, 600);

    public static T GetWindow<T>() where T : EditorWindow
    {
      T window = Windows.OfType<T>().FirstOrDefault(open => open);
      if (!window)
        Windows.Add(window = CreateInstance<T>());
      window.Focus();
      return window;
    }

    public void Focus() => focusedWindow = this;
  }

  public class SceneView : EditorWindow
  {
    private static readonly List<SceneView> Views = new();
    private readonly Panel _panel = new();
    private readonly List<Overlay> _overlays = new();
    private bool _repaint;

    public static event Action<SceneView> duringSceneGui;

    public static SceneView lastActiveSceneView { get; private set; }

    public SceneViewState sceneViewState { get; } = new();

    public bool sceneLighting { get; set; } = true;

    public Vector3 pivot { get; set; }

    public Quaternion rotation { get; set; } = Quaternion.identity;

    public float size { get; set; } = 10;

    /// <summary>Host side: the overlays shown in this view.</summary>
    public IReadOnlyList<Overlay> Overlays => _overlays;

    public static void RepaintAll()
    {
      foreach (SceneView view in Views)
        view._repaint = true;
    }

    public static void AddOverlayToActiveView(Overlay overlay)
    {
      SceneView view = lastActiveSceneView ? lastActiveSceneView : GetWindow<SceneView>();
      view._overlays.Add(overlay);
      overlay.Content = overlay.CreatePanelContent();
      view._panel.visualTree.Add(overlay.Content);
    }

    public static void RemoveOverlayFromActiveView(Overlay overlay)
    {
      foreach (SceneView view in Views.Where(view => view._overlays.Remove(overlay)))
      {
        overlay.OnWillBeDestroyed();
        overlay.Content?.RemoveFromHierarchy();
      }
    }

    public void LookAt(Vector3 point, Quaternion direction, float newSize)
    {
      pivot = point;
      rotation = direction;
      size = newSize;
    }

    /// <summary>
    /// Host side: draws the view once, as a repaint does: Handles start over (no records, white,
    /// identity matrix, depth test Always) and duringSceneGui runs.
    /// </summary>
    public void Draw()
    {
      _repaint = false;
      Handles.Reset();
      UnityEngine.Event.current.type = EventType.Repaint;
      duringSceneGui?.Invoke(this);
    }

    internal static void DrawRequested()
    {
      foreach (SceneView view in Views.Where(view => view._repaint).ToList())
        view.Draw();
    }

    private void OnEnable()
    {
      Views.Add(this);
      lastActiveSceneView = this;
      StageUtility.ShowInSceneView(this);
    }

    public class SceneViewState
    {
      public bool showSkybox { get; set; } = true;
    }
  }
}

namespace UnityEditor.Overlays
{
  public abstract class Overlay
  {
    /// <summary>Host side: the content this overlay shows, made by CreatePanelContent when it was added to a view.</summary>
    public VisualElement Content { get; internal set; }

    public abstract VisualElement CreatePanelContent();

    public virtual void OnWillBeDestroyed()
    {
    }
  }
}
