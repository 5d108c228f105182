/*
 * Tests that open a blueprint from a fresh copy of the sample project and check what the spec
 * editors draw in the scene view and show in the inspector. Open copies the project and inspects
 * one asset. Preview also opens the preview stage and returns its first scene-view draw. Each test
 * then edits either through EditorHost.Type at a spec path or through inspector controls found by
 * Q. It reads the result back with a fresh Draw, a Spec lookup or the control's state. The
 * inspector root, the handle records and the last active scene view are static, so they carry over
 * from one call to the next within a test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Timberborn.BlockSystem;
using Timberborn.BlockSystem.Editor;
using Timberborn.BlockSystemNavigation;
using Timberborn.BlockSystemNavigation.Editor;
using Timberborn.BlueprintSystem.Editor;
using Timberborn.NaturalResourcesModelSystem;
using Timberborn.UnityEngineSpecs;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEditor.UIElements;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
  /// <summary>The spec editors of issue 5, each on a blueprint of the sample project in the editor host.</summary>
  public class SpecEditorTests
  {
    /// <summary>
    /// Blueprint paths inside the opened copy. The Lodge has a cutting radius and a
    /// BlockObjectSpec. The Workshop carries most of the marker, collider, nav-mesh and block
    /// specs. The Shrub holds the curve and the randomizer specs.
    /// </summary>
    private const string Lodge = "Assets/Resources/Buildings/Lodge.blueprint.json";
    private const string Workshop = "Assets/Resources/Structures/Workshop.blueprint.json";
    private const string Shrub = "Assets/Resources/Plants/Shrub.blueprint.json";
    /// <summary>
    /// Colour of the entrance arrow and cube. It is kept apart from Color.darkOrange, which the
    /// nav-mesh test expects on a blocked edge.
    /// </summary>
    private static readonly Color Orange = new(1, 0.5f, 0);

    [Fact]
    public void TreeCuttingRadiusLiesFlatAtTheFootprintCentreOnlyWithABlockObject()
    {
      // Single throws unless the Lodge preview draws exactly one circle.
      HandleDraw circle = Preview(Lodge).Single(d => d.Shape == "Circle");
      Assert.Equal((new Vector3(1, 0.35f, 0.5f), 4.5f, Color.cyan), (circle.Position, circle.Size.x, circle.Color));
      // Unity's Quaternion == compares approximately. A 90-degree turn about X lays the circle
      // flat on the ground plane.
      Assert.True(circle.Rotation == Quaternion.Euler(90, 0, 0));
      Assert.Contains(Handles.Records, d => d.Label == "Cutting circle" && d.Position == circle.Position);
      // The workshop's Yard holds a radius but no BlockObjectSpec.
      Assert.DoesNotContain(Preview(Workshop), d => d.Shape == "Circle");
    }

    [Fact]
    public void SpecMarkersAreDrawnWhereTheirSpecsPutThem()
    {
      List<HandleDraw> drawn = Preview(Workshop);
      Assert.True(Has(drawn, "Sphere", new(0.5f, 2.5f, 0.5f), Color.red));
      Assert.True(Has(drawn, "Sphere", new(1, 0, -0.5f), Color.yellow, "LocalAccess"));
      // Checked by hand because Has does not compare Size.
      Assert.Contains(drawn, d => d.Shape == "WireCube" && d.Color == Color.blue && d.Position == new Vector3(1.5f, 0, 0.5f) && d.Size == new Vector3(0.25f, 2, 0.25f));
      Assert.True(Has(drawn, "WireDisc", new(0.5f, 0, 0.5f), Color.blue));
      Assert.True(Has(drawn, "Cube", new(1, 1, 0.5f), Color.cyan, "CustomPivot"));
      // The entrance (0, 0, 1) lies on the ground once BaseZ 1 is taken off.
      Assert.True(Has(drawn, "Arrow", new(0.5f, 0, 0.9f), Orange) && Has(drawn, "WireCube", new(0.5f, 0, 0.5f), Orange));
      // Once the entrance is switched off, the next Draw has no orange record at all, so both the
      // arrow and the cube are gone.
      EditorHost.Type("/BlockObjectSpec/Entrance/HasEntrance", "false");
      Assert.DoesNotContain(Draw(), d => d.Color == Orange);
    }

    [Fact]
    public void NavMeshEdgesTakeTheirGroupColourTwoWayTwiceAndBlockedOneWay()
    {
      List<HandleDraw> arrows = Preview(Workshop).Where(d => d.Shape == "Arrow").ToList();
      Color[] fixedColours = { Color.red, Color.green, Color.cyan, Color.yellow };
      // Red is counted twice because a two-way edge draws one arrow per direction. Green, cyan and
      // yellow each appear once.
      Assert.Equal(new[] { 2, 1, 1, 1 }, fixedColours.Select(colour => arrows.Count(d => d.Color == colour)));
      Assert.Equal(new[] { new Vector3(0.5f, 1, 0.5f), new Vector3(1.5f, 1, 0.5f) }, arrows.Where(d => d.Color == Color.red).Select(d => d.Position));
      // Exactly one arrow has a colour that is none of the fixed ones, the blocked darkOrange,
      // magenta or the entrance orange. That arrow is the group's own colour.
      Assert.Single(arrows, d => !fixedColours.Concat(new[] { Color.darkOrange, Color.magenta, Orange }).Contains(d.Color));
      Assert.Single(arrows, d => d.Color == Color.darkOrange && d.Position == new Vector3(1.5f, 1, 0.5f));
      // Read from Handles.Records, the records left by the preview draw.
      Assert.True(Has(Handles.Records, "Sphere", new(1.5f, 1.5f, 0.5f), Color.darkViolet));
    }

    [Fact]
    public void ColliderHandlesStandInTheOwnersSpaceAndWriteTheirDragBack()
    {
      List<HandleDraw> drawn = Preview(Workshop);
      // The colliders' owner, Frame, stands at (2, 0, 1).
      Assert.Equal((new Vector3(2, 0.5f, 1), new Vector3(2, 1, 1)), (drawn.Last(d => d.Shape == "BoxBounds").Position, drawn.Last(d => d.Shape == "SphereBounds").Position));
      // The capsule's long extent, 2, lies along X at first. Setting the Axis to Z below moves it
      // to the Z slot.
      Assert.Equal(new Vector3(2, 0.5f, 0.5f), drawn.Last(d => d.Shape == "CapsuleBounds").Size);
      // A drag only reaches the spec on the next Draw, so each drag is followed by one.
      Handles.DragBounds(new Vector3(0, 0.5f, 0), new Vector3(3, 1, 1));
      Draw();
      Handles.DragPosition(new Vector3(0, 2, 0));
      Draw();
      BoxColliderSpec box = Spec<BoxColliderSpec>("/Children/Frame/BoxColliderSpec");
      // The centre comes from the second drag and the size from the first, so a position drag
      // keeps the size.
      Assert.Equal((new Vector3(0, 2, 0), new Vector3(3, 1, 1)), (box.Center, box.Size));
      // (0, 2, 0) in the owner's space plus the owner's (2, 0, 1) gives (2, 2, 1).
      Assert.Equal(new Vector3(2, 2, 1), Draw().Last(d => d.Shape == "BoxBounds").Position);
      EditorHost.Type("/Children/Frame/CapsuleColliderSpec/Axis", "Z");
      Assert.Equal(new Vector3(0.5f, 0.5f, 2), Draw().Last(d => d.Shape == "CapsuleBounds").Size);
    }

    [Fact]
    public void TransformSpecPlacesThePreviewObjectAndTakesTheGizmoBack()
    {
      Preview(Workshop);
      // The preview stage holds one root object, and its first child is the Frame object placed by
      // its TransformSpec.
      Transform frame = ((PreviewSceneStage) StageUtility.GetCurrentStage()).scene.GetRootGameObjects().Single().transform.GetChild(0);
      Assert.Equal(new Vector3(2, 0, 1), frame.position);
      Handles.DragTransform(new Vector3(3, 0, 1), Quaternion.Euler(0, 90, 0), new Vector3(2, 2, 2));
      Draw();
      TransformSpec spec = Spec<TransformSpec>("/Children/Frame/TransformSpec");
      // The rotation is compared with Near because Euler angles read back through a quaternion
      // pick up float error.
      Assert.True(spec.Position == new Vector3(3, 0, 1) && Near(spec.Rotation, new Vector3(0, 90, 0)) && spec.Scale == new Vector3(2, 2, 2));
      // Typed spec values move the preview object without a Draw in between.
      EditorHost.Type("/Children/Frame/TransformSpec/Position", "1, 2, 3");
      EditorHost.Type("/Children/Frame/TransformSpec/Rotation", "0, 45, 0");
      EditorHost.Type("/Children/Frame/TransformSpec/Scale", "1, 3, 1");
      Assert.True(frame.position == new Vector3(1, 2, 3) && Near(frame.eulerAngles, new Vector3(0, 45, 0)) && frame.localScale == new Vector3(1, 3, 1));
    }

    [Fact]
    public void ConstrainedProportionCopiesHeightFactorsToWidthOnOpenAndOnEachEdit()
    {
      Open(Shrub);
      // On open, the width factors already equal the height factors: the spec's minimum is 0.8 and
      // the field's maximum is 1.2.
      Assert.Equal((0.8f, 1.2f), Widths());
      EditorHost.Type("/NaturalResourceModelRandomizerSpec/MaxHeightScaleFactor", "1.5");
      // The typed 0.3 does not hold. The minimum width goes back to the minimum height of 0.8, and
      // the maximum follows the new height of 1.5.
      EditorHost.Type("/NaturalResourceModelRandomizerSpec/MinWidthScaleFactor", "0.3");
      Assert.Equal((0.8f, 1.5f), Widths());
    }

    [Fact]
    public void EnterableShowsTheCapacityControlsOfItsOperatingState()
    {
      Open(Workshop);
      string[] names = { "LimitedCapacityFinished", "CapacityFinished", "LimitedCapacityUnfinished", "CapacityUnfinished" };
      bool[] Shown() => names.Select(name => Displayed(Q<VisualElement>(name))).ToArray();
      // With the operating state left at its default, all four capacity controls show.
      Assert.Equal(new[] { true, true, true, true }, Shown());
      EditorHost.Type("/EnterableSpec/OperatingState", "Finished");
      Assert.Equal(new[] { true, true, false, false }, Shown());
      EditorHost.Type("/EnterableSpec/OperatingState", "Unfinished");
      Assert.Equal(new[] { false, false, true, true }, Shown());
    }

    [Fact]
    public void CurveFieldEditIsStoredInTheSpec()
    {
      Open(Shrub);
      // A null name makes Q match the first CurveField in the inspector.
      Q<CurveField>(null).value = new AnimationCurve(new Keyframe(0, 1, 0, 0), new Keyframe(2, 3, 0, 0));
      // The curve is written only after the host has run past its cooldown.
      EditorHost.UpdatePastCooldown();
      Assert.Equal(new[] { (0f, 1f), (2f, 3f) }, Spec<GrowthCurveSpec>("/GrowthCurveSpec").Curve.Keys.Select(key => (key.Time, key.Value)));
      // The edit also reaches the blueprint file on disk.
      Assert.Contains("\"Time\": 2.0", File.ReadAllText(Shrub));
    }

    [Fact]
    public void BlockCoordinatesFollowIndexAndSizeAndASizeChangeKeepsOneBlockPerCell()
    {
      Open(Workshop);
      // The labels run x first, then y, then z. With Size (1, 2, 2), index 3 is x 0, y 1, z 1,
      // that is "0, 1, 1".
      Assert.Equal(new[] { "0, 0, 0", "1, 0, 0", "0, 0, 1", "1, 0, 1" }, Labels().Select(label => label.text));
      EditorHost.Type("/BlockObjectSpec/Size", "1, 2, 2");
      Assert.Equal(new[] { "0, 0, 0", "0, 1, 0", "0, 0, 1", "0, 1, 1" }, Labels().Select(label => label.text));
      EditorHost.Type("/BlockObjectSpec/Size", "2, 1, 3");
      // Size 2 × 1 × 3 makes 6 blocks, and the last one sits at (1, 0, 2).
      Assert.Equal((6, "1, 0, 2"), (Spec<BlockObjectSpec>("/BlockObjectSpec").Blocks.Length, Labels().Last().text));
      EditorHost.Type("/BlockObjectSpec/Size", "1, 1, 1");
      Assert.Equal((1, 1), (Spec<BlockObjectSpec>("/BlockObjectSpec").Blocks.Length, Labels().Count()));
    }

    [Fact]
    public void LayerRangeHideUnoccupiedBulkSettersAndHoverShapeTheBlocks()
    {
      // The cells of layers 0 and 1 lie at heights -0.5 and 0.5, BaseZ 1 being underground.
      Assert.Equal(new[] { -0.5f, -0.5f, 0.5f, 0.5f }, Cells(Preview(Workshop)).Select(d => d.Position.y));
      // Raising MinLayer to 1 hides the rows and cells of layer 0 and leaves layer 1.
      Q<IntegerField>("MinLayer").Type("1");
      Assert.Equal(new[] { false, false, true, true }, Labels().Select(label => Displayed(label.parent)));
      Assert.Equal(new[] { 0.5f, 0.5f }, Cells(Draw()).Select(d => d.Position.y));
      Q<IntegerField>("MinLayer").Type("0");
      Q<Toggle>("HideUnoccupied").SendEvent(ClickEvent.GetPooled());
      // The second block occupies nothing.
      Assert.Equal(new Vector3[] { new(0.5f, -0.5f, 0.5f), new(0.5f, 0.5f, 0.5f), new(1.5f, 0.5f, 0.5f) }, Cells(Draw()).Select(d => d.Position));
      // Each "All" control writes its value into every block, so every block must then equal the
      // spec built below.
      Q<EnumField>("AllMatterBelow").Type("Stackable");
      Q<EnumFlagsField>("AllOccupations").Type("Middle");
      Q<EnumField>("AllStackable").Type("BlockObject");
      Q<Toggle>("AllOccupyAllBelow").Type("true");
      Q<Toggle>("AllUnderground").Type("true");
      BlockSpec all = new() { MatterBelow = MatterBelow.Stackable, Occupations = BlockOccupations.Middle, Stackable = BlockStackable.BlockObject, OccupyAllBelow = true, Underground = true };
      Assert.All(Spec<BlockObjectSpec>("/BlockObjectSpec").Blocks, block => Assert.Equal(all, block));
      // After the bulk edit, all four cells draw green.
      Assert.Equal(new[] { Color.green, Color.green, Color.green, Color.green }, Cells(Draw()).Select(d => d.Color));
      // Hovering a block's row turns its cell yellow, and leaving the row restores green.
      Labels().First().parent.SendEvent(PointerEnterEvent.GetPooled());
      Assert.Equal(Color.yellow, Cells(Draw()).First().Color);
      Labels().First().parent.SendEvent(PointerLeaveEvent.GetPooled());
      Assert.Equal(Color.green, Cells(Draw()).First().Color);
    }

    [Fact]
    public void EntranceCoordinatesAreEnabledOnlyWithAnEntrance()
    {
      Open(Lodge);
      Vector3IntField coordinates = Q<Vector3IntField>("Coordinates");
      // enabledSelf follows HasEntrance both ways.
      Assert.True(coordinates.enabledSelf);
      EditorHost.Type("/BlockObjectSpec/Entrance/HasEntrance", "false");
      Assert.False(coordinates.enabledSelf);
      EditorHost.Type("/BlockObjectSpec/Entrance/HasEntrance", "true");
      Assert.True(coordinates.enabledSelf);
    }

    [Fact]
    public void PropertyDrawersShowWhatTheirToggleAllows()
    {
      EntranceBlockSpecPropertyDrawer drawer = new();
      GUIContent label = new("Entrance");
      SerializedProperty without = SerializedProperty.Of(new EntranceBlockSpec { Coordinates = new Vector3Int(1, 2, 3) }, "Entrance");
      SerializedProperty with = SerializedProperty.Of(new EntranceBlockSpec { HasEntrance = true, Coordinates = new Vector3Int(1, 2, 3) }, "Entrance");
      without.isExpanded = with.isExpanded = true;
      EditorGUI.DrawnProperties.Clear();
      drawer.OnGUI(new Rect(), without, label);
      // Without an entrance, only the toggle is drawn. The height is one line, and Coordinates
      // read back as zero even though (1, 2, 3) was set.
      Assert.Equal(new[] { "Entrance._hasEntrance" }, EditorGUI.DrawnProperties);
      Assert.Equal((EditorGUIUtility.singleLineHeight, Vector3Int.zero), (drawer.GetPropertyHeight(without, label), ((EntranceBlockSpec) without.boxedValue).Coordinates));
      EditorGUI.DrawnProperties.Clear();
      drawer.OnGUI(new Rect(), with, label);
      // With an entrance, the foldout and both fields are drawn, the height is the full property
      // height and the coordinates are kept.
      Assert.Equal(new[] { "Entrance", "Entrance._hasEntrance", "Entrance._coordinates" }, EditorGUI.DrawnProperties);
      Assert.Equal((EditorGUI.GetPropertyHeight(with, label, true), new Vector3Int(1, 2, 3)), (drawer.GetPropertyHeight(with, label), ((EntranceBlockSpec) with.boxedValue).Coordinates));

      SerializedProperty property = SerializedProperty.Of(new BlockObjectNavMeshGroup { UseGroup = true, GroupName = "Canals" }, "Group");
      VisualElement group = new BlockObjectNavMeshGroupPropertyDrawer().CreateBoundPropertyGUI(property);
      TextField groupName = group.Q<TextField>("GroupName");
      Toggle useGroup = group.Q<Toggle>("UseGroup");
      Assert.Equal((true, true, "Canals"), (useGroup.value, Displayed(groupName), groupName.value));
      useGroup.SendEvent(ClickEvent.GetPooled());
      // Unchecking UseGroup hides the name field and clears GroupName to an empty string.
      Assert.Equal((false, new BlockObjectNavMeshGroup { GroupName = "" }), (Displayed(groupName), property.boxedValue));
      useGroup.SendEvent(ClickEvent.GetPooled());
      groupName.Type("Locks");
      Assert.Equal((true, new BlockObjectNavMeshGroup { UseGroup = true, GroupName = "Locks" }), (Displayed(groupName), property.boxedValue));
    }

    [Fact]
    public void EachDrawingRegistersItsToggleAndOneSwitchedOffStopsItAndStaysOff()
    {
      Preview(Lodge);
      // One toggle per drawing, in this order. The last one is the cutting radius.
      Assert.Equal(new[] { "Blocks", "Entrance", "Transform", "Tree Cutting Radius" }, OverlayToggles().Select(toggle => toggle.label));
      OverlayToggles().Last().SendEvent(ClickEvent.GetPooled());
      // Switching the radius toggle off removes only the circle. The transform handle is still
      // drawn.
      Assert.True(Draw().Any(d => d.Shape == "TransformHandle") && !Handles.Records.Any(d => d.Shape == "Circle"));
      EditorHost.OpenPreview();
      // Reopening the preview keeps the toggle off. Open resets EditorPrefs, so every test starts
      // with all toggles on.
      Assert.True(!Draw().Any(d => d.Shape == "Circle") && !OverlayToggles().Last().value);
    }

    private static void Open(string asset)
    {
      // Each call opens a new temporary copy, so edits made by earlier tests are not seen.
      SampleProject.Open();
      EditorHost.Inspect(asset);
    }

    private static List<HandleDraw> Preview(string asset)
    {
      Open(asset);
      EditorHost.OpenPreview();
      return Draw();
    }

    /// <summary>
    /// Draws the scene view again on every call and copies the records into a list.
    /// </summary>
    private static List<HandleDraw> Draw() => EditorHost.DrawSceneView().ToList();

    /// <summary>
    /// A label, when given, only needs some record at the same position. It need not be the record
    /// that matched the shape.
    /// </summary>
    private static bool Has(IEnumerable<HandleDraw> drawn, string shape, Vector3 position, Color color, string label = null) =>
      drawn.Any(d => d.Shape == shape && d.Position == position && d.Color == color) && (label == null || drawn.Any(d => d.Label == label && d.Position == position));

    /// <summary>
    /// Block cells are the wire cubes of unit size. This leaves out, for example, the blue 0.25 × 2
    /// × 0.25 cube.
    /// </summary>
    private static IEnumerable<HandleDraw> Cells(IEnumerable<HandleDraw> drawn) => drawn.Where(d => d.Shape == "WireCube" && d.Size == Vector3.one);

    /// <summary>
    /// The cast throws if the element at the path holds another type.
    /// </summary>
    private static T Spec<T>(string path) => ((ValueBlueprintElement<T>) EditorHost.FindElement(EditorHost.ElementTree(), path)).Value;

    /// <summary>
    /// The first value comes from the spec and the second from the inspector field, so the test
    /// covers both the stored and the shown side.
    /// </summary>
    private static (float, float) Widths() =>
      (Spec<NaturalResourceModelRandomizerSpec>("/NaturalResourceModelRandomizerSpec").MinWidthScaleFactor, Q<FloatField>("MaxWidthScaleFactor").value);

    private static T Q<T>(string name) where T : VisualElement => Editor.InspectorRoot.Q<T>(name);

    /// <summary>
    /// One Coordinates label per block, in inspector order. The label's parent is the block's row.
    /// </summary>
    private static IEnumerable<Label> Labels() => EditorHost.Descendants(Editor.InspectorRoot).OfType<Label>().Where(label => label.name == "Coordinates");

    /// <summary>
    /// Toggles from every overlay of the last active scene view, in overlay order.
    /// </summary>
    private static IEnumerable<Toggle> OverlayToggles() => SceneView.lastActiveSceneView.Overlays.SelectMany(overlay => EditorHost.Descendants(overlay.Content)).OfType<Toggle>();

    /// <summary>
    /// Looks only at the element's own display style, not at its ancestors'.
    /// </summary>
    private static bool Displayed(VisualElement element) => element.style.display.value != DisplayStyle.None;

    /// <summary>
    /// Vectors count as equal when they lie less than 0.001 apart.
    /// </summary>
    private static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 1e-3f;
  }
}
