/*
 * Builds foldouts for blueprint elements whose open state persists in EditorPrefs under the
 * owner's path. Root elements get odd or even classes by depth. Elements derived from
 * ObjectBlueprintElement of a ComponentSpec type get the spec class. The template overload clones
 * a UXML header into the foldout's toggle.
 */
using System;
using System.Linq;
using UnityEditor;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor;

public static class FoldoutExtensions
{
  private static readonly string BaseFoldoutClass = "blueprint-element-foldout";
  private static readonly string OddFoldoutClass = "blueprint-element-foldout--odd";
  private static readonly string EvenFoldoutClass = "blueprint-element-foldout--even";
  private static readonly string SpecFoldoutClass = "blueprint-element-foldout--spec";

  public static Foldout Create(
    BlueprintElement owner,
    string name,
    bool defaultValue,
    string templatePath)
  {
    Foldout foldout = FoldoutExtensions.Create(owner, name, defaultValue);
    VisualTreeAsset visualTreeAsset = Resources.Load<VisualTreeAsset>(templatePath);
    // The template goes into the toggle's first hierarchy child, inside the foldout header.
    visualTreeAsset.CloneTree(foldout.Q<Toggle>().hierarchy.Children().First());
    return foldout;
  }

  public static Foldout Create(BlueprintElement owner, string name, bool defaultValue)
  {
    Foldout foldout = new Foldout() { text = name };
    FoldoutExtensions.AddFoldoutClasses(foldout, owner);
    foldout.Setup(owner.GetPath(), defaultValue);
    return foldout;
  }

  public static void Setup(this Foldout foldout, string path, bool defaultValue = true)
  {
    // The default applies only when nothing is stored; the key is the raw path with no prefix.
    foldout.value = EditorPrefs.GetBool(path, defaultValue);
    foldout.Q<Toggle>().RegisterValueChangedCallback(evt => EditorPrefs.SetBool(path, evt.newValue));
  }

  private static void AddFoldoutClasses(this Foldout foldout, BlueprintElement owner)
  {
    foldout.AddToClassList(FoldoutExtensions.BaseFoldoutClass);
    if (owner is RootBlueprintElement)
      foldout.AddToClassList(owner.GetDepth() / 2 % 2 == 0 ? FoldoutExtensions.EvenFoldoutClass : FoldoutExtensions.OddFoldoutClass);
    else
    {
      // Elements that are neither roots nor specs keep only the base class.
      if (!FoldoutExtensions.IsComponentSpec(owner.GetType()))
        return;
      foldout.AddToClassList(FoldoutExtensions.SpecFoldoutClass);
    }
  }

  private static bool IsComponentSpec(Type type)
  {
    // Walks up the base types until object or null. For a class derived from
    // ObjectBlueprintElement<FooSpec>, it checks whether FooSpec is a ComponentSpec.
    if ((object) type == null || type == typeof (object))
      return false;
    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof (ObjectBlueprintElement<>))
      return typeof (ComponentSpec).IsAssignableFrom(type.GetGenericArguments().Single());
    return FoldoutExtensions.IsComponentSpec(type.BaseType);
  }
}
