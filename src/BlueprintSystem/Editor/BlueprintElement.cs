/*
 * Serves as the base node of the editor's tree that mirrors blueprint data. Initialize links a
 * node under its parent and runs OnInitialize while IsBeingInitialized is true. Preview state uses
 * per-node flags: a node reports a needed rebuild if it or any descendant is flagged, and new
 * nodes start flagged. BuildPreview and DrawPreview recurse into children by default. Removal goes
 * through the parent, which detaches the child, calls OnRemoved, flags itself and calls
 * OnChildChanged. Lookups walk up through Parent or down from the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Timberborn.Common;
using Timberborn.SerializationSystem;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor
{
  public abstract class BlueprintElement
  {
    protected static readonly string LabelClass = "blueprint-editor__label";
    protected readonly List<BlueprintElement> Children = new();
    /// <summary>
    /// Starts true, so a newly built element forces the first preview build.
    /// </summary>
    private bool _previewNeedsRebuild = true;
    /// <summary>
    /// True only while OnInitialize runs inside Initialize.
    /// </summary>
    protected bool IsBeingInitialized;

    public event EventHandler NameChanged;

    public BlueprintElement Parent { get; private set; }

    public string Name { get; private set; }

    public ReadOnlyList<BlueprintElement> ReadonlyChildren => this.Children.AsReadOnlyList<BlueprintElement>();

    public void Initialize(string name, BlueprintElement parent)
    {
      this.IsBeingInitialized = true;
      // A null parent makes this element a root, and Parent stays null.
      if (parent != null)
      {
        this.Parent = parent;
        this.Parent.Children.Add(this);
      }
      this.Name = name;
      this.OnInitialize();
      this.IsBeingInitialized = false;
    }

    public abstract VisualElement CreateVisualElement();

    public abstract object GetSerializableValue();

    public bool DoesPreviewNeedRebuild()
    {
      if (this._previewNeedsRebuild)
        return true;
      foreach (BlueprintElement child in this.Children)
      {
        if (child.DoesPreviewNeedRebuild())
          return true;
      }
      return false;
    }

    public void ClearPreviewRebuildFlag()
    {
      this._previewNeedsRebuild = false;
      foreach (BlueprintElement child in this.Children)
        child.ClearPreviewRebuildFlag();
    }

    public virtual void BuildPreview(GameObject parentObject)
    {
      foreach (BlueprintElement child in this.Children)
        child.BuildPreview(parentObject);
    }

    public virtual void DrawPreview()
    {
      foreach (BlueprintElement child in this.Children)
        child.DrawPreview();
    }

    public void Rename(string newName)
    {
      // Renaming to the same name raises no NameChanged event.
      if (this.Name == newName)
        return;
      this.Name = newName;
      this.NameChanged?.Invoke(this, EventArgs.Empty);
    }

    public virtual void BindVisualElement(VisualElement visualElement)
    {
      throw new NotSupportedException("Binding visual element is not supported for " + this.GetType().Name + ".");
    }

    public virtual void OnChildChanged()
    {
    }

    public string GetPath()
    {
      // The root contributes an empty string. Example: root, then child "A", then grandchild "B"
      // gives "/A/B".
      return this.Parent == null ? string.Empty : this.Parent.GetPath() + "/" + this.Name;
    }

    public int GetDepth() => this.Parent == null ? 0 : this.Parent.GetDepth() + 1;

    protected void RequestPreviewRebuild() => this._previewNeedsRebuild = true;

    protected BlueprintElement GetChild(string name)
    {
      // Single throws if no child, or more than one child, has this name.
      return this.Children.Single(child => child.Name == name);
    }

    protected T GetParentRecursive<T>() where T : BlueprintElement
    {
      // Checks the nearest ancestor first and returns null once the root is passed.
      return this.Parent as T ?? this.Parent?.GetParentRecursive<T>();
    }

    protected T FindInHierarchy<T>() where T : BlueprintElement
    {
      // Searches depth-first from the root, including the root itself. Returns null if no element
      // of type T exists.
      return this.GetRoot().GetChildRecursive<T>();
    }

    protected void Remove()
    {
      if (this.Parent != null)
        this.Parent.RemoveChild(this);
      else
        Debug.LogError("Cannot remove " + this.Name + " as it has no parent.");
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnRemoved()
    {
    }

    private BlueprintElement GetRoot() => this.Parent == null ? this : this.Parent.GetRoot();

    private T GetChildRecursive<T>() where T : BlueprintElement
    {
      if (this is T)
        return (T) this;
      foreach (BlueprintElement child in this.Children)
      {
        T childRecursive = child.GetChildRecursive<T>();
        if (childRecursive != null)
          return childRecursive;
      }
      return default (T);
    }

    private void RemoveChild(BlueprintElement child)
    {
      // If the child is not found, an error is logged and the tree is left unchanged.
      if (this.Children.Remove(child))
      {
        child.OnRemoved();
        child.Parent = null;
        this.RequestPreviewRebuild();
        this.OnChildChanged();
      }
      else
        Debug.LogError("Child " + child.Name + " not found in " + this.Name + ".");
    }
  }
}
