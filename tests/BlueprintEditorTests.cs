using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using Timberborn.AssetSystem;
using Timberborn.AssetSystem.Editor;
using Timberborn.BlockSystem;
using Timberborn.BlueprintSystem;
using Timberborn.BlueprintSystem.Editor;
using Timberborn.Forestry;
using UnityEditor;
using UnityEditor.Build.Profile;
using UnityEditor.IMGUI.Controls;
using UnityEditor.Overlays;
using UnityEditor.SceneManagement;
using UnityEditor.UIElements;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
  /// <summary>
  /// A spec holding one asset reference, which the asset reference test writes into a blueprint so
  /// the inspector shows an ObjectField; the property name Target is also the JSON key and the last
  /// part of the element path /AssetRefTestSpec/Target.
  /// </summary>
  [Serializable]
  public record AssetRefTestSpec : ComponentSpec
  {
    public AssetRef<BlueprintAsset> Target { get; init; }
  }

  // A base for path processors: the asset service, which gathers processors from every assembly,
  // must not try to create it.
  public abstract class PathProcessorBase : IEditorAssetPathProcessor
  {
    public abstract string ProcessForRelativePath(string path);

    public abstract string ProcessForLoad(string path);
  }

  public class BlueprintEditorTests
  {
    /// <summary>
    /// Most tests inspect Lodge, and their assertions rely on its Radius of 4.5, its children Door
    /// and Chimney#Nested, and its two blocks as the sample project holds them.
    /// </summary>
    private const string Lodge = "Assets/Resources/Buildings/Lodge.blueprint.json";
    private const string Chimney = "Assets/Resources/Buildings/Chimney.blueprint.json";
    private const string Dam = "Assets/Mods/Dams/Blueprints/Dam.blueprint.json";

    /// <summary>
    /// xUnit builds a new instance for every test, so SampleProject.Open runs before each one.
    /// </summary>
    public BlueprintEditorTests() => SampleProject.Open();

    [Fact]
    public void ImportedBlueprintHoldsItsPathContentAndModName()
    {
      BlueprintAsset lodge = AssetDatabase.LoadAssetAtPath<BlueprintAsset>(Lodge);
      // Lodge lies outside the Mods folder, and its expected mod name is Game.
      Assert.Equal((Lodge, "Lodge", File.ReadAllText(Lodge), "Game"), (lodge.Path, lodge.Name, lodge.Content, ModName(Lodge)));
      Assert.Equal("Bigger Dams", ModName(Dam));
      string manifest = "Assets/Mods/Dams/manifest.json";
      // Three manifest states, each followed by a reimport of Dam: an Id gives that Id, an empty
      // object gives the folder name Dams, and no manifest gives Unknown; the missing-file case
      // comes last because it deletes the file.
      foreach ((string content, string modName) in new[] { ("{ \"Id\": \"bigger.dams\" }", "bigger.dams"), ("{}", "Dams"), (null, "Unknown") })
      {
        if (content == null)
          File.Delete(manifest);
        else
          File.WriteAllText(manifest, content);
        AssetDatabase.ImportAsset(Dam);
        Assert.Equal(modName, ModName(Dam));
      }
    }

    [Fact]
    public void ImportedMapHoldsTheFilesBytesAndTheStartPrintsItsImport()
    {
      GameObject map = AssetDatabase.LoadAssetAtPath<GameObject>("Assets/Maps/Sample.timber");
      // The map asset is a GameObject whose BinaryData component must hold exactly the file's
      // bytes.
      Assert.Equal(File.ReadAllBytes("Assets/Maps/Sample.timber"), map.GetComponent<BinaryData>().Data);
      StringWriter output = new();
      // The host gets the project directory and the map path as arguments and writes to a
      // StringWriter, so the test can check the last line: the component name and the file's byte
      // count.
      EditorHost.Run(new[] { Directory.GetCurrentDirectory(), "Assets/Maps/Sample.timber" }, output);
      Assert.EndsWith($"component BinaryData, {File.ReadAllBytes("Assets/Maps/Sample.timber").Length} bytes", output.ToString().TrimEnd());
    }

    [Fact]
    public void CreateBlueprintMenuWritesNumberedEmptyBlueprintsInTheSelectedFolder()
    {
      // Selecting the folder asset makes it the place where the create command writes.
      Selection.activeObject = AssetDatabase.LoadAssetAtPath<DefaultAsset>("Assets/Resources/Buildings");
      Assert.True(EditorApplication.ExecuteMenuItem("Assets/Create/Blueprint"));
      // Running the command twice checks the numbering: the first file is NewBlueprint and the
      // second NewBlueprint (1), both holding {}, and the newest one becomes the selection.
      Assert.True(EditorApplication.ExecuteMenuItem("Assets/Create/Blueprint"));
      string second = "Assets/Resources/Buildings/NewBlueprint (1).blueprint.json";
      Assert.Equal(("{}", "{}"), (File.ReadAllText("Assets/Resources/Buildings/NewBlueprint.blueprint.json"), File.ReadAllText(second)));
      Assert.Same(AssetDatabase.LoadAssetAtPath<BlueprintAsset>(second), Selection.activeObject);
    }

    [Fact]
    public void InspectorShowsSpecsChildrenUnknownSpecAndNestedChildAndSavesUnchangedAsRead()
    {
      string read = File.ReadAllText(Lodge);
      // Undo steps are counted first, so the end of the test can show that opening and closing the
      // inspector add none.
      int undoSteps = Undo.StepNames.Count();
      EditorHost.Inspect(Lodge);
      // Assert.Subset takes the superset first: every listed title must be among the shown foldout
      // titles, and further foldouts may appear.
      Assert.Subset(Shown<Foldout>().Select(foldout => foldout.text).ToHashSet(),
                    new[] { "Tree Cutting Radius Spec", "Block Object Spec", "Decoration Spec", "Children", "Transform Spec", "Nested Blueprint Spec" }.ToHashSet());
      Assert.Equal(4.5f, Q<FloatField>("Radius").value);
      // The name fields appear in child order, one for the plain Door child and one for the nested
      // Chimney child.
      Assert.Equal(new[] { "Door", "Chimney#Nested" }, Shown<TextField>().Where(field => field.name == "NameField").Select(field => field.value));
      // A spec that maps to no type gets a warning label, and its raw JSON, here the Style entry,
      // is shown as text; carriage returns are dropped so the check holds with either line ending.
      Assert.NotNull(Q<Label>("MissingSpecWarning"));
      Assert.Equal("{\n  \"Style\": \"Rustic\"\n}", Q<TextField>("Content").value.Replace("\r", ""));
      Assert.Contains(Shown<Vector3Field>(), field => field.value == new Vector3(0.5f, 2, 0.5f));
      // Inspecting null closes the editor; the file must still match what was read, so an
      // untouched blueprint is not rewritten.
      Editor.Inspect(null);
      Assert.Equal(read, File.ReadAllText(Lodge));
      Assert.Equal(undoSteps, Undo.StepNames.Count());
    }

    [Fact]
    public void TypedValueSavesAfterTheCooldownWithAnUndoStepAndRawTextSavesOnFocusOut()
    {
      EditorHost.Inspect(Lodge);
      // Typing alone does not write. Only after UpdatePastCooldown does the file hold 6.0, with an
      // undo step named after the blueprint path.
      EditorHost.Type("/TreeCuttingRadiusSpec/Radius", "6");
      EditorHost.UpdatePastCooldown();
      Assert.Contains("\"Radius\": 6.0", File.ReadAllText(Lodge));
      Assert.Equal("Update blueprint " + Lodge, Undo.StepNames.Last());
      // A single tick right after typing 7 falls inside the cooldown, so the file still reads 6.0
      // until the cooldown has passed.
      EditorHost.Type("/TreeCuttingRadiusSpec/Radius", "7");
      EditorApplication.Tick();
      Assert.Contains("\"Radius\": 6.0", File.ReadAllText(Lodge));
      EditorHost.UpdatePastCooldown();
      // The check reads the asset's Content, not the file, so it also shows that the saved file
      // was imported again.
      Assert.Contains("\"Radius\": 7.0", AssetDatabase.LoadAssetAtPath<BlueprintAsset>(Lodge).Content);

      // Raw JSON typed into the text foldout is saved word for word on the next tick, with no
      // cooldown, and the tree reloads from it, so Radius then shows 9.
      string text = "{\n  \"TreeCuttingRadiusSpec\": {\n    \"Radius\": 9.0\n  }\n}";
      Q<Foldout>("BlueprintEditableText").Q<TextField>().Type(text);
      EditorApplication.Tick();
      Assert.Equal(text, File.ReadAllText(Lodge));
      Assert.Equal(9f, Q<FloatField>("Radius").value);
    }

    [Fact]
    public void SpecsAreAddedOncePerTypeAndRemoved()
    {
      EditorHost.Inspect(Lodge);
      // A spec Lodge lacks is added. Adding TreeCuttingRadiusSpec, which Lodge already has, only
      // logs "already contains", and NestedBlueprintSpec is refused with a "Cannot add" message.
      AddSpec("Timberborn", "Buildings", "BuildingAccessibleSpec (Buildings)");
      AddSpec("Timberborn", "Forestry", "TreeCuttingRadiusSpec (Forestry)");
      Assert.Contains("already contains", UnityEngine.Debug.Logged.Last());
      AddSpec("Timberborn", "BlueprintSystem", "NestedBlueprintSpec (BlueprintSystem)");
      Assert.Contains("Cannot add NestedBlueprintSpec", UnityEngine.Debug.Logged.Last());
      // The remove button inside the Decoration Spec foldout drops that spec from the blueprint.
      Shown<Foldout>().First(foldout => foldout.text == "Decoration Spec").Q<Button>("RemoveButton").SendEvent(ClickEvent.GetPooled());
      EditorHost.UpdatePastCooldown();
      string saved = File.ReadAllText(Lodge);
      Assert.Contains("\"BuildingAccessibleSpec\"", saved);
      Assert.DoesNotContain("DecorationSpec", saved);
      // Splitting on the spec name gives one extra piece per occurrence, so a single piece after
      // the first proves the key was written once.
      Assert.Single(saved.Split("TreeCuttingRadiusSpec")[1..]);
    }

    [Fact]
    public void ChildrenAreAddedRenamedRemovedAndHidden()
    {
      EditorHost.Inspect(Lodge);
      // The first toolbar menu in the inspector is the one that adds children.
      ToolbarMenu addChild = Shown<ToolbarMenu>().First();
      // Empty adds a child named Child. Nested opens a dropdown in which the Chimney blueprint is
      // picked by its folder path, adding a nested child that is saved as Chimney(1)#Nested.
      Menu(addChild, "Empty");
      Menu(addChild, "Nested");
      AdvancedDropdown.Shown.Pick("Assets", "Resources", "Buildings", Chimney);
      TextField child = NameField("Child");
      // Both an empty name and Door, which another child already has, are refused, and the field
      // goes back to Child.
      child.Type("");
      child.Type("Door");
      Assert.Equal("Child", child.value);
      child.Type("Shed");
      // The remove button and visibility toggle are found through the name field's parent, the
      // child's row.
      NameField("Door").parent.Q<Button>("RemoveButton").SendEvent(ClickEvent.GetPooled());
      NameField("Chimney#Nested").parent.Q<Toggle>("VisibilityToggle").value = false;
      EditorHost.UpdatePastCooldown();
      // The expected key order afterwards is the original nested child, the renamed Shed, then the
      // new nested child; Door is gone.
      JsonAssert(File.ReadAllText(Lodge), "Children", "Chimney#Nested", "Shed", "Chimney(1)#Nested");
      Assert.DoesNotContain("\"Door\"", File.ReadAllText(Lodge));
      // The text after the new child's key holds its blueprint path, relative to Resources and
      // without .json.
      Assert.Contains("\"BlueprintPath\": \"Buildings/Chimney.blueprint\"", File.ReadAllText(Lodge).Split("Chimney(1)#Nested")[1]);
      // Inspecting again shows that the hidden state was saved and read back.
      EditorHost.Inspect(Lodge);
      Assert.False(NameField("Chimney#Nested").parent.Q<Toggle>("VisibilityToggle").value);
    }

    [Fact]
    public void ArrayRowsCopyTheLastEntryRenumberAndResize()
    {
      EditorHost.Inspect(Lodge);
      ListView list = Shown<ListView>().Single();
      // A new row copies the last block, so [Floor|Bottom, Floor] becomes [Floor|Bottom, Floor,
      // Floor].
      list.viewController.AddItems(1);
      ArrayBlueprintElement<BlockSpec> blocks = (ArrayBlueprintElement<BlockSpec>) EditorHost.FindElement(EditorHost.ElementTree(), "/BlockObjectSpec/Blocks");
      Assert.Equal(new[] { BlockOccupations.Floor | BlockOccupations.Bottom, BlockOccupations.Floor, BlockOccupations.Floor }, blocks.Value.Select(block => block.Occupations));
      // After removing row 0 and moving row 1 to the front, the children are renamed by position,
      // so the names are still Element0 and Element1.
      list.viewController.RemoveItem(0);
      list.viewController.Move(1, 0);
      Assert.Equal(new[] { "Element0", "Element1" }, blocks.ReadonlyChildrenNames());
      // Growing to 4 adds elements that can be found by path, up to Element3; shrinking to 1
      // leaves only Element0.
      blocks.Resize(4);
      Assert.Equal(4, blocks.Value.Length);
      Assert.NotNull(EditorHost.FindElement(blocks, "/BlockObjectSpec/Blocks/Element3"));
      blocks.Resize(1);
      Assert.Equal(new[] { "Element0" }, blocks.ReadonlyChildrenNames());
      // The log count is taken first so that only newer messages are searched; the negative size
      // throws inside a callback, and the exception is logged rather than passed on.
      int logged = UnityEngine.Debug.Logged.Count;
      EditorHost.Type("/BlockObjectSpec/Size", "-1, 2, 2");
      Assert.Contains(UnityEngine.Debug.Logged.Skip(logged), message => message.StartsWith("Exception") && message.Contains("Size cannot be negative"));
    }

    [Fact]
    public void AssetReferenceFieldStoresProjectPathsRefusesOthersAndCyclesItsDisplay()
    {
      string sign = "Assets/Resources/Sign.blueprint.json";
      // A blueprint holding only the test spec, whose Target points at Chimney by its relative
      // path.
      File.WriteAllText(sign, "{ \"AssetRefTestSpec\": { \"Target\": \"Buildings/Chimney.blueprint\" } }");
      AssetDatabase.ImportAsset(sign);
      EditorHost.Inspect(sign);
      ObjectField field = Shown<ObjectField>().Single();
      IValueOwner target = (IValueOwner) EditorHost.FindElement(EditorHost.ElementTree(), "/AssetRefTestSpec/Target");
      Assert.Same(AssetDatabase.LoadAssetAtPath<BlueprintAsset>(Chimney), field.value);
      field.value = AssetDatabase.LoadAssetAtPath<BlueprintAsset>(Lodge);
      // Picking an asset stores a path without .json:
      // Assets/Resources/Buildings/Lodge.blueprint.json becomes Buildings/Lodge.blueprint, while
      // the mod file Assets/Mods/Dams/Blueprints/Dam.blueprint.json becomes
      // Mods/Dams/Blueprints/Dam.blueprint.
      Assert.Equal("Buildings/Lodge.blueprint", ((AssetRef<BlueprintAsset>) target.ObjectValue).Path);
      field.value = AssetDatabase.LoadAssetAtPath<BlueprintAsset>(Dam);
      Assert.Equal("Mods/Dams/Blueprints/Dam.blueprint", ((AssetRef<BlueprintAsset>) target.ObjectValue).Path);
      // An asset created in memory has no project path, so it is refused with a log message and
      // the field keeps Dam.
      field.value = BlueprintAsset.Create("Unsaved.blueprint", "{}", "Unsaved");
      Assert.Contains("can't be serialized", UnityEngine.Debug.Logged.Last());
      Assert.Same(AssetDatabase.LoadAssetAtPath<BlueprintAsset>(Dam), field.value);
      // Typing a relative path into the path field resolves it to the matching asset.
      field.Q<TextField>("PathField").Type("Buildings/Chimney.blueprint");
      Assert.Same(AssetDatabase.LoadAssetAtPath<BlueprintAsset>(Chimney), ((AssetRef<BlueprintAsset>) target.ObjectValue).Asset);
      Button displayMode = field.Q<Button>(className: "blueprint-element__fields-state-button");
      VisualElement objectInput = field.Q<VisualElement>(className: "unity-object-field__input");
      // Each click moves the display mode one step, and the expected order is object only, then
      // path only, then both.
      foreach ((bool objectShown, bool pathShown) in new[] { (true, false), (false, true), (true, true) })
      {
        displayMode.SendEvent(ClickEvent.GetPooled());
        Assert.Equal((objectShown, pathShown), (Displayed(objectInput), Displayed(field.Q<TextField>("PathField"))));
      }
    }

    [Fact]
    public void DisabledValidationHidesTheTreeAndStopsSavingAndUndoRestoresTheFile()
    {
      string read = File.ReadAllText(Lodge);
      EditorHost.Inspect(Lodge);
      EditorHost.Type("/TreeCuttingRadiusSpec/Radius", "6");
      EditorHost.UpdatePastCooldown();
      // Undoing the saved change brings back the file as first read, and the Radius shown after a
      // tick is 4.5 again.
      Undo.PerformUndo();
      EditorApplication.Tick();
      Assert.Equal(read, File.ReadAllText(Lodge));
      Assert.Equal(4.5f, Q<FloatField>("Radius").value);

      // Turning the validation toggle on stores the flag on the importer and empties the Content
      // tree.
      Q<Toggle>("BlueprintValidationToggle").value = true;
      EditorApplication.Tick();
      Assert.True(((BlueprintImporter) AssetImporter.GetAtPath(Lodge)).DisableBlueprintValidation);
      Assert.Empty(Q<VisualElement>("Content").Children());
      // Closing the inspector now must not write the file.
      Editor.Inspect(null);
      Assert.Equal(read, File.ReadAllText(Lodge));
    }

    [Fact]
    public void BlueprintChangedOnDiskSyncsIntoItsEditorAndMovedBlueprintIsReimported()
    {
      EditorHost.Inspect(Lodge);
      // An outside edit from 4.5 to 7.5, then a reimport and one tick, is enough for the open
      // editor to show 7.5.
      File.WriteAllText(Lodge, File.ReadAllText(Lodge).Replace("4.5", "7.5"));
      AssetDatabase.ImportAsset(Lodge);
      EditorApplication.Tick();
      Assert.Equal(7.5f, Q<FloatField>("Radius").value);
      string moved = "Assets/Resources/Chimney.blueprint.json";
      // After the move, the asset loaded from the new location reports that location as its Path.
      AssetDatabase.MoveAsset(Chimney, moved);
      Assert.Equal(moved, AssetDatabase.LoadAssetAtPath<BlueprintAsset>(moved).Path);
    }

    [Fact]
    public void ResaveRewritesValidatedBlueprintsAndANewBuildProfileReimportsEditorBlueprintsOnce()
    {
      // Two blueprints with the same compact JSON; validation is then disabled for Raw only.
      File.WriteAllText("Assets/Resources/Compact.blueprint.json", "{\"TreeCuttingRadiusSpec\":{\"Radius\":2}}");
      File.WriteAllText("Assets/Resources/Raw.blueprint.json", "{\"TreeCuttingRadiusSpec\":{\"Radius\":2}}");
      AssetDatabase.Refresh();
      ((BlueprintImporter) AssetImporter.GetAtPath("Assets/Resources/Raw.blueprint.json")).DisableBlueprintValidation = true;
      // Resave rewrites only the validated blueprint, indented and with 2 written as 2.0, and
      // leaves Raw byte for byte.
      Assert.True(EditorApplication.ExecuteMenuItem("Timberborn/Resave all blueprints"));
      Assert.Equal("{\n  \"TreeCuttingRadiusSpec\": {\n    \"Radius\": 2.0\n  }\n}", File.ReadAllText("Assets/Resources/Compact.blueprint.json").Replace("\r", ""));
      Assert.Equal("{\"TreeCuttingRadiusSpec\":{\"Radius\":2}}", File.ReadAllText("Assets/Resources/Raw.blueprint.json"));

      string editorBlueprint = "Assets/Editor/Resources/Tool.blueprint.json";
      Directory.CreateDirectory("Assets/Editor/Resources");
      File.WriteAllText(editorBlueprint, "{}");
      AssetDatabase.ImportAsset(editorBlueprint);
      // After a new build profile becomes active, the load-time methods run twice with different
      // file content; the asset keeps the first content, so only the first run imports it.
      BuildProfile profile = ScriptableObject.CreateInstance<BuildProfile>();
      profile.name = "Server";
      BuildProfile.SetActiveBuildProfile(profile);
      foreach (string content in new[] { "{ \"A\": 1 }", "{ \"B\": 2 }" })
      {
        File.WriteAllText(editorBlueprint, content);
        EditorApplication.RunInitializeOnLoadMethods();
      }
      Assert.Equal("{ \"A\": 1 }", AssetDatabase.LoadAssetAtPath<BlueprintAsset>(editorBlueprint).Content);
    }

    [Fact]
    public void PreviewStageHoldsAnObjectPerChildAndItsOverlayListsTheToggles()
    {
      EditorHost.Inspect(Lodge);
      EditorHost.OpenPreview();
      // The preview scene holds one root named after the blueprint, with one child object per
      // blueprint child, in order.
      GameObject root = ((PreviewSceneStage) StageUtility.GetCurrentStage()).scene.GetRootGameObjects().Single();
      Assert.Equal("Lodge", root.name);
      Assert.Equal(new[] { "Door", "Chimney#Nested" }, Enumerable.Range(0, root.transform.childCount).Select(index => root.transform.GetChild(index).name));
      Overlay overlay = SceneView.lastActiveSceneView.Overlays.OfType<BlueprintPreviewOverlay>().Single();
      // Once a toggle has been asked for by name, the overlay is expected to list a Toggle with
      // that label.
      BlueprintPreviewToggles.Get("Test toggle");
      Assert.Contains(EditorHost.Descendants(overlay.Content).OfType<Toggle>(), toggle => toggle.label == "Test toggle");
      // Hiding the nested child in the inspector deactivates its object at the next scene view
      // draw, while Door stays active.
      NameField("Chimney#Nested").parent.Q<Toggle>("VisibilityToggle").value = false;
      EditorHost.DrawSceneView();
      Assert.Equal((true, false), (root.transform.GetChild(0).gameObject.activeSelf, root.transform.GetChild(1).gameObject.activeSelf));
      // A child added through the menu shows up as a third object after the save cooldown.
      Menu(Shown<ToolbarMenu>().First(), "Empty");
      EditorHost.UpdatePastCooldown();
      Assert.Equal(new[] { "Door", "Chimney#Nested", "Child" }, Enumerable.Range(0, root.transform.childCount).Select(index => root.transform.GetChild(index).name));
    }

    [Fact]
    public void EditorLoadersReadBlueprintsAndAssetsByRelativePath()
    {
      EditorBlueprintLoader loader = BlueprintEditorServicesFactory.CreateEditorBlueprintLoader();
      Blueprint lodge = loader.Load("Buildings/Lodge.blueprint");
      Assert.Equal(4.5f, ((TreeCuttingRadiusSpec) lodge.GetSpec(typeof(TreeCuttingRadiusSpec))).Radius);
      Assert.Equal(new[] { "Door", "Chimney#Nested" }, lodge.Children.Select(child => child.Name));
      // A path with no blueprint makes Load throw ArgumentException.
      Assert.Throws<ArgumentException>(() => loader.Load("Buildings/Missing"));
      // LoadAll takes a folder; the names are sorted so the check does not depend on load order.
      Assert.Equal(new[] { "Chimney", "Lodge" }, loader.LoadAll("Buildings").Select(blueprint => blueprint.Name).OrderBy(name => name));
      Assert.Same(AssetDatabase.LoadAssetAtPath<BlueprintAsset>(Chimney), EditorAssetService.Load<BlueprintAsset>("Buildings/Chimney.blueprint"));
      Assert.Equal(Chimney, EditorAssetService.GetRelativePath(Chimney));
    }

    /// <summary>
    /// Reads the private _modName field of the loaded asset by reflection.
    /// </summary>
    private static string ModName(string path) =>
      (string) typeof(BlueprintAsset).GetField("_modName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AssetDatabase.LoadAssetAtPath<BlueprintAsset>(path));

    private static T Q<T>(string name) where T : VisualElement => Editor.InspectorRoot.Q<T>(name);

    private static System.Collections.Generic.IEnumerable<T> Shown<T>() => EditorHost.Descendants(Editor.InspectorRoot).OfType<T>();

    /// <summary>
    /// Finds the first name field holding the given child name; its parent row also holds that
    /// child's remove button and visibility toggle.
    /// </summary>
    private static TextField NameField(string name) => Shown<TextField>().First(field => field.name == "NameField" && field.value == name);

    private static bool Displayed(VisualElement element) => element.style.display.value != DisplayStyle.None;

    /// <summary>
    /// Clicks Add Spec, then passes each name to the dropdown, from the outer group down to the
    /// item, for example Timberborn, Forestry, TreeCuttingRadiusSpec (Forestry).
    /// </summary>
    private static void AddSpec(params string[] names)
    {
      Shown<Button>().First(button => button.text == "Add Spec").SendEvent(ClickEvent.GetPooled());
      AdvancedDropdown.Shown.Pick(names);
    }

    /// <summary>
    /// Runs the single DropdownMenuAction with that name; Single throws if no action or more than
    /// one matches.
    /// </summary>
    private static void Menu(ToolbarMenu menu, string action) =>
      menu.menu.MenuItems().OfType<DropdownMenuAction>().Single(item => item.name == action).Execute();

    /// <summary>
    /// Parses the JSON and compares the property names under key, in order, with the expected child
    /// names.
    /// </summary>
    private static void JsonAssert(string json, string key, params string[] childNames) =>
      Assert.Equal(childNames, ((Newtonsoft.Json.Linq.JObject) Newtonsoft.Json.Linq.JObject.Parse(json)[key]).Properties().Select(property => property.Name));
  }

  internal static class ElementNames
  {
    /// <summary>
    /// Copies the child names into an array so xUnit can compare them with an expected array.
    /// </summary>
    public static string[] ReadonlyChildrenNames(this BlueprintElement element)
    {
      System.Collections.Generic.List<string> names = new();
      foreach (BlueprintElement child in element.ReadonlyChildren)
        names.Add(child.Name);
      return names.ToArray();
    }
  }
}
