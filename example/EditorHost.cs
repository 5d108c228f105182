// Plays the editor as a user does: opens a project folder (importing its assets), runs the start-up
// methods, opens an asset's inspector, types values into its fields, lets the editor update past
// the save cooldown, opens the preview and reads what the scene view draws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Timberborn.AssetSystem;
using Timberborn.BlueprintSystem;
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace Example
{
  public static class EditorHost
  {
    public static void Run(string[] args, TextWriter output)
    {
      Open(args[0]);
      List<string> rest = args.Skip(1).ToList();
      // The list is searched again after each removal, so every "--menu" pair runs, earliest
      // first, wherever it stands among the other arguments.
      for (int menu = rest.IndexOf("--menu"); menu >= 0; menu = rest.IndexOf("--menu"))
      {
        output.WriteLine($"menu {rest[menu + 1]}: {(EditorApplication.ExecuteMenuItem(rest[menu + 1]) ? "done" : "not found")}");
        // Removing the flag and its path leaves the first remaining argument as the asset path.
        rest.RemoveRange(menu, 2);
      }
      if (rest.Count == 0)
        return;
      string assetPath = rest[0];
      Object asset = AssetDatabase.LoadAssetAtPath<Object>(assetPath);
      // A missing asset is null, which isn't a BlueprintAsset, so it only prints the import
      // header.
      if (asset is not BlueprintAsset)
      {
        // Only a blueprint has an inspector to type into and a preview; for another asset the
        // import is what there is to see.
        output.WriteLine($"[import {assetPath}]");
        if (asset is GameObject gameObject)
          PrintObject(gameObject, output, 1);
        return;
      }
      // Inspect must come first: InspectorRoot, Type and ElementTree all read the inspector it
      // opens.
      Editor.Inspect(asset);
      output.WriteLine($"[inspector {assetPath}]");
      Print(Editor.InspectorRoot, output, 1);
      foreach (string edit in rest.Skip(1))
      {
        // Only the first '=' separates, so "Size.x=a=b" types "a=b" into "Size.x".
        string[] pathAndValue = edit.Split('=', 2);
        Type(pathAndValue[0], pathAndValue[1]);
        output.WriteLine($"typed {pathAndValue[1]} into {pathAndValue[0]}");
      }
      // The file is read after the cooldown, so it includes any save the typed edits led to.
      UpdatePastCooldown();
      output.WriteLine($"[file {assetPath}]");
      output.WriteLine(File.ReadAllText(assetPath));
      // The preview must be open before the cast below, which relies on its stage being the
      // current one.
      OpenPreview();
      output.WriteLine($"[preview {StageUtility.GetCurrentStage().Title}]");
      foreach (GameObject root in ((PreviewSceneStage) StageUtility.GetCurrentStage()).scene.GetRootGameObjects())
        PrintObject(root, output, 1);
      foreach (HandleDraw draw in DrawSceneView())
        output.WriteLine("  drawn " + draw);
      // Toggles are searched at any depth under each overlay's content.
      foreach (Toggle toggle in SceneView.lastActiveSceneView.Overlays.SelectMany(overlay => Descendants(overlay.Content)).OfType<Toggle>())
        output.WriteLine($"  preview toggle {toggle.label}: {toggle.value}");
    }

    /// <summary>Opens the project folder, importing every asset, then runs the start-up methods.</summary>
    public static void Open(string projectFolder)
    {
      // The start-up methods run after the import, with the project's assets already in the
      // database.
      AssetDatabase.Open(projectFolder);
      EditorApplication.RunInitializeOnLoadMethods();
    }

    public static Editor Inspect(string assetPath) => Editor.Inspect(AssetDatabase.LoadAssetAtPath<Object>(assetPath));

    /// <summary>Types the value into the field of the blueprint element at that path, as a user does.</summary>
    public static void Type(string elementPath, string value)
    {
      // Elements are matched by exact GetPath text; no element or no typable field gives an
      // ArgumentException naming the path.
      object element = FindElement(ElementTree(), elementPath) ?? throw new ArgumentException("No element at " + elementPath);
      VisualElement field = FieldOf(element) ?? throw new ArgumentException("No field shown for " + elementPath);
      // The public Type method is found by reflection on the field's runtime type.
      field.GetType().GetMethod("Type").Invoke(field, new object[] { value });
    }

    /// <summary>Waits out the editor's 500 ms save cooldown, then ticks the editor once.</summary>
    public static void UpdatePastCooldown()
    {
      // 550 ms is 50 ms past the cooldown, so the single tick after it falls outside it.
      Thread.Sleep(550);
      EditorApplication.Tick();
    }

    public static void OpenPreview()
    {
      // Sends a click to the inspector's button named PreviewButton; the tick that follows lets
      // the editor act on it.
      Editor.InspectorRoot.Q<Button>("PreviewButton").SendEvent(ClickEvent.GetPooled());
      EditorApplication.Tick();
    }

    public static IReadOnlyList<HandleDraw> DrawSceneView()
    {
      SceneView.lastActiveSceneView.Draw();
      // ToList takes a snapshot of the records as they stand after this draw.
      return Handles.Records.ToList();
    }

    /// <summary>The root blueprint element of the open inspector.</summary>
    public static object ElementTree()
    {
      // The saver is a private field of the inspected object; its root element is read through a
      // property.
      object saver = Field(Editor.Inspected, "_blueprintElementSaver");
      return saver.GetType().GetProperty("RootBlueprintElement").GetValue(saver);
    }

    /// <summary>
    /// Depth-first: the element itself, then each child in order, the first match winning; null
    /// when nothing matches.
    /// </summary>
    public static object FindElement(object element, string path)
    {
      if ((string) element.GetType().GetMethod("GetPath").Invoke(element, null) == path)
        return element;
      IEnumerable<object> children = ((System.Collections.IEnumerable) Field(element, "Children")).Cast<object>();
      return children.Select(child => FindElement(child, path)).FirstOrDefault(found => found != null);
    }

    /// <summary>
    /// Each child comes before its own descendants; hierarchy includes children that the element's
    /// content container wouldn't list.
    /// </summary>
    public static IEnumerable<VisualElement> Descendants(VisualElement element) =>
      element.hierarchy.Children().SelectMany(child => new[] { child }.Concat(Descendants(child)));

    /// <summary>
    /// Holders are the targets of ValueChanged's handlers, then the element itself. Every field
    /// value of a holder is tried, skipping nulls and blueprint elements so child elements aren't
    /// entered; a value that isn't visual gives its first visual field instead. The first visual,
    /// or descendant of one, that has a Type method and is enabled in the hierarchy is the field.
    /// </summary>
    private static VisualElement FieldOf(object element)
    {
      // The field an element shows is held by the element or by the handler it binds to its value.
      Delegate valueChanged = (Delegate) Field(element, "ValueChanged");
      IEnumerable<object> holders = (valueChanged?.GetInvocationList().Select(handler => handler.Target) ?? Array.Empty<object>()).Append(element);
      return holders.SelectMany(holder => AllFields(holder.GetType()).Select(field => field.GetValue(holder)))
        .Where(value => value is not null and not BlueprintElement)
        .Select(value => value as VisualElement ?? AllFields(value.GetType()).Select(field => field.GetValue(value)).OfType<VisualElement>().FirstOrDefault())
        .Where(visual => visual != null)
        .SelectMany(visual => new[] { visual }.Concat(Descendants(visual)))
        .FirstOrDefault(visual => visual.GetType().GetMethod("Type") != null && visual.enabledInHierarchy);
    }

    /// <summary>
    /// Fields are searched from the most derived type up, so a derived field hides a base one of
    /// the same name; no such field gives null.
    /// </summary>
    private static object Field(object holder, string name) =>
      AllFields(holder.GetType()).FirstOrDefault(field => field.Name == name)?.GetValue(holder);

    /// <summary>
    /// The walk stops at object or at any type whose namespace starts with "System"; DeclaredOnly
    /// per level keeps each field once.
    /// </summary>
    private static IEnumerable<FieldInfo> AllFields(Type type) =>
      type == null || type == typeof(object) || type.Namespace?.StartsWith("System") == true ? Enumerable.Empty<FieldInfo>()
        : type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Concat(AllFields(type.BaseType));

    /// <summary>
    /// An element that isn't shown still prints its children, at its own depth, so indentation
    /// counts only shown ancestors.
    /// </summary>
    private static void Print(VisualElement element, TextWriter output, int depth)
    {
      List<string> parts = new();
      if (!string.IsNullOrEmpty(element.name))
        parts.Add("#" + element.name);
      foreach (string property in new[] { "label", "text", "value" })
      {
        object value = element.GetType().GetProperty(property)?.GetValue(element);
        // A Foldout's value is its open state, so it is left out.
        if (value != null && value.ToString() != string.Empty && !(element is Foldout && property == "value"))
          parts.Add($"{property}: {Shorten(value.ToString())}");
      }
      if (element.style.display.value == DisplayStyle.None)
        parts.Add("(hidden)");
      // Engine-made parts and a field's own label add nothing to what the field shows.
      bool shown = (parts.Count > 0 || element is Foldout) && element.name?.StartsWith("unity-") != true && !(element is Label && element.parent?.GetType().GetProperty("label") != null);
      if (shown)
        output.WriteLine($"{new string(' ', depth * 2)}{element.GetType().Name} {string.Join(", ", parts)}");
      foreach (VisualElement child in element.hierarchy.Children())
        Print(child, output, shown ? depth + 1 : depth);
    }

    private static string Shorten(string text)
    {
      // A null separator splits on whitespace, so runs of spaces and line breaks become one space:
      // "a\n  b" gives "a b"; beyond 100 characters the text is cut and "…" added.
      text = string.Join(" ", text.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries));
      return text.Length > 100 ? text[..100] + "…" : text;
    }

    private static void PrintObject(GameObject gameObject, TextWriter output, int depth)
    {
      Transform transform = gameObject.transform;
      // The position is in world space, the scale local; "(inactive)" reflects only the object's
      // own active flag.
      output.WriteLine($"{new string(' ', depth * 2)}object {gameObject.name}{(gameObject.activeSelf ? "" : " (inactive)")} at {transform.position}, rotation {transform.eulerAngles}, scale {transform.localScale}");
      foreach (Component component in gameObject.GetComponents<Component>().Where(component => component is not Transform))
        output.WriteLine($"{new string(' ', depth * 2 + 2)}component {component.GetType().Name}{(component is BinaryData data ? $", {data.Data.Length} bytes" : "")}");
      for (int index = 0; index < transform.childCount; index++)
        PrintObject(transform.GetChild(index).gameObject, output, depth + 1);
    }
  }
}
