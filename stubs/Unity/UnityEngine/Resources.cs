// Stand-in for the engine's Resources: loads a view (VisualTreeAsset) from "<path>.uxml" under the
// Resources/ folder beside the running program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine.UIElements;

namespace UnityEngine
{
  public static class Resources
  {
    private static readonly Dictionary<string, VisualTreeAsset> Views = new();

    public static T Load<T>(string path) where T : Object
    {
      if (typeof(T) != typeof(VisualTreeAsset))
        return null;
      if (!Views.TryGetValue(path, out VisualTreeAsset view))
      {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".uxml");
        if (!File.Exists(file))
          return null;
        view = new VisualTreeAsset(XDocument.Load(file).Root) { name = Path.GetFileName(path) };
        Views[path] = view;
      }
      return (T) (Object) view;
    }
  }
}
