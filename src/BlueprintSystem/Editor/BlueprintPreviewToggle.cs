/*
 * A named on/off preview option stored in EditorPrefs under a fixed prefix plus its label. It
 * defaults to true when nothing is stored, and setting Value saves it at once.
 */
using UnityEditor;

namespace Timberborn.BlueprintSystem.Editor;

public class BlueprintPreviewToggle
{
  private static readonly string KeyPrefix = "Timberborn.PreviewToggle_";
  private readonly string _key;
  private bool _value;

  public string Label { get; }

  private BlueprintPreviewToggle(string label, bool value, string key)
  {
    this.Label = label;
    this._value = value;
    this._key = key;
  }

  public static BlueprintPreviewToggle Create(string label)
  {
    // The key depends only on the label, so toggles with the same label share one stored value.
    string key = BlueprintPreviewToggle.KeyPrefix + label;
    return new BlueprintPreviewToggle(label, EditorPrefs.GetBool(key, true), key);
  }

  public bool Value
  {
    get => this._value;
    set
    {
      this._value = value;
      EditorPrefs.SetBool(this._key, value);
    }
  }
}
