// Stand-in for the editor's UnityEditor.SceneManagement stages: the main stage and preview-scene
// stages with their own scene, entered with StageUtility.GoToStage (the stage left is closed).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityEditor.SceneManagement
{
  public abstract class Stage : ScriptableObject
  {
    internal bool ShownInSceneView { get; set; }

    /// <summary>Host side: the stage's title, as its breadcrumb shows it.</summary>
    public string Title => CreateHeaderContent()?.text;

    protected abstract GUIContent CreateHeaderContent();

    protected internal virtual bool OnOpenStage() => true;

    protected internal virtual void OnCloseStage()
    {
    }

    protected internal virtual void OnFirstTimeOpenStageInSceneView(SceneView sceneView)
    {
    }
  }

  public sealed class MainStage : Stage
  {
    protected override GUIContent CreateHeaderContent() => new("Scenes");
  }

  public abstract class PreviewSceneStage : Stage
  {
    public Scene scene { get; private set; }

    protected internal override bool OnOpenStage()
    {
      scene = SceneManager.Create("Preview Scene");
      return true;
    }

    protected internal override void OnCloseStage() => SceneManager.Close(scene);
  }

  public static class StageUtility
  {
    private static readonly MainStage Main = ScriptableObject.CreateInstance<MainStage>();
    private static Stage _current;

    public static Stage GetCurrentStage() => _current ? _current : Main;

    /// <summary>
    /// setAsFirstItemAfterMainStage is ignored here; in Unity it decides where the stage goes in
    /// the breadcrumb history.
    /// </summary>
    public static void GoToStage(Stage stage, bool setAsFirstItemAfterMainStage)
    {
      Stage previous = GetCurrentStage();
      if (!stage.OnOpenStage())
        return;
      Leave(previous);
      _current = stage;
      ShowInSceneView(SceneView.lastActiveSceneView);
    }

    public static void GoToMainStage()
    {
      Leave(GetCurrentStage());
      _current = null;
    }

    internal static void ShowInSceneView(SceneView sceneView)
    {
      Stage stage = GetCurrentStage();
      if (!sceneView || stage.ShownInSceneView)
        return;
      stage.ShownInSceneView = true;
      stage.OnFirstTimeOpenStageInSceneView(sceneView);
    }

    private static void Leave(Stage stage)
    {
      if (stage == Main)
        return;
      stage.OnCloseStage();
      Object.DestroyImmediate(stage);
    }
  }
}
