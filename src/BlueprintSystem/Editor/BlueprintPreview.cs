/*
 * Opens an isolated preview stage for a blueprint asset and creates a non-editable root object in
 * the stage's scene for other code to fill. Opening also resets the shared preview toggles and
 * adds the toggle overlay to the active scene view. Closing the stage removes that overlay again.
 * Focus waits for the next editor update, then frames the root's largest mesh from an isometric
 * angle.
 */
using System.Linq;
using Timberborn.BlueprintSystem;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Timberborn.BlueprintSystem.Editor;

internal class BlueprintPreview : PreviewSceneStage
{
  private BlueprintAsset _blueprintAsset;
  private BlueprintEditor _editor;
  private BlueprintPreviewOverlay _overlay;
  /// <summary>
  /// 57.29578 converts radians to degrees, and atan(1/sqrt 2) is about 35.26°, the isometric camera
  /// pitch that pairs with the 45° yaw below.
  /// </summary>
  private static readonly float IsoPitch = 57.29578f * Mathf.Atan(1f / Mathf.Sqrt(2f));
  private static readonly float IsoYaw = 45f;
  private static readonly float LookAtMargin = 3f;

  public GameObject RootObject { get; private set; }

  public static BlueprintPreview Open(BlueprintAsset blueprintAsset, BlueprintEditor editor)
  {
    BlueprintPreview blueprintPreview = ScriptableObject.CreateInstance<BlueprintPreview>();
    // The stage is entered first, and the root is moved into its scene only after GoToStage has
    // opened it.
    StageUtility.GoToStage(blueprintPreview, true);
    blueprintPreview._blueprintAsset = blueprintAsset;
    blueprintPreview._editor = editor;
    blueprintPreview.RootObject = new GameObject(blueprintAsset.name)
    {
      hideFlags = HideFlags.NotEditable
    };
    SceneManager.MoveGameObjectToScene(blueprintPreview.RootObject, blueprintPreview.scene);
    // Clearing the toggles drops entries left from a previously previewed blueprint and fires
    // OnEntriesChanged, so an existing overlay empties.
    BlueprintPreviewToggles.Clear();
    blueprintPreview._overlay = new BlueprintPreviewOverlay();
    SceneView.AddOverlayToActiveView(blueprintPreview._overlay);
    return blueprintPreview;
  }

  public void Focus()
  {
    // Framing runs once, on the next editor update, so that the scene view exists and has its size
    // when bounds and aspect are read.
    EditorApplication.delayCall += () =>
    {
      SceneView sceneView = GetSceneView();
      sceneView.Focus();
      SetupSceneViewForRoot(sceneView);
    };
  }

  public bool IsShowingEditor(BlueprintEditor editor) => this._editor == editor;

  protected override void OnCloseStage()
  {
    SceneView.RemoveOverlayFromActiveView(_overlay);
    base.OnCloseStage();
  }

  protected override GUIContent CreateHeaderContent()
  {
    string text = this._blueprintAsset != null ? this._blueprintAsset.name : "Missing Blueprint";
    return new GUIContent(text);
  }

  protected override void OnFirstTimeOpenStageInSceneView(SceneView sceneView) => SetupSceneViewRendering(sceneView);

  private static SceneView GetSceneView()
  {
    // An existing scene view is returned as it is; only a newly opened window gets its skybox and
    // lighting turned off here.
    if (SceneView.lastActiveSceneView != null)
      return SceneView.lastActiveSceneView;
    SceneView window = EditorWindow.GetWindow<SceneView>();
    SetupSceneViewRendering(window);
    return window;
  }

  private static void SetupSceneViewRendering(SceneView sceneView)
  {
    sceneView.sceneViewState.showSkybox = false;
    sceneView.sceneLighting = false;
  }

  private void SetupSceneViewForRoot(SceneView sceneView)
  {
    Quaternion rotation = Quaternion.Euler(BlueprintPreview.IsoPitch, BlueprintPreview.IsoYaw, 0.0f);
    // Width and height are clamped to at least 1 so a collapsed window cannot divide by zero.
    float width = Mathf.Max(sceneView.position.width, 1f);
    float height = Mathf.Max(sceneView.position.height, 1f);
    float aspect = width / height;
    Bounds rootObjectBounds = GetRootObjectBounds();
    // Distance fits the larger of half the height and half the wider horizontal extent over
    // aspect. For example, size (4,2,6) in an 800x400 view gives aspect 2, so max(1, 3/2) = 1.5,
    // and the distance is 3 × 1.5 = 4.5.
    float distance = BlueprintPreview.LookAtMargin * Mathf.Max(rootObjectBounds.size.y * 0.5f, Mathf.Max(rootObjectBounds.size.x, rootObjectBounds.size.z) * 0.5f / Mathf.Max(aspect, 1f / 10000f));
    sceneView.LookAt(rootObjectBounds.center, rotation, distance);
  }

  private Bounds GetRootObjectBounds()
  {
    // Picks the renderer with the largest bounding-box volume; a flat mesh has volume zero and
    // ranks last.
    MeshRenderer meshRenderer = RootObject.GetComponentsInChildren<MeshRenderer>().OrderByDescending(renderer =>
    {
      Vector3 size = renderer.bounds.size;
      return size.x * size.y * size.z;
    }).FirstOrDefault();
    // With no mesh renderers, it frames a 2-unit cube at the root's position.
    return meshRenderer != null ? meshRenderer.bounds : new Bounds(RootObject.transform.position, Vector3.one * 2f);
  }
}
