// Stand-in for the UI toolkit's VisualTreeAsset: a .uxml view whose CloneTree builds the elements
// it declares (tag = element type, attributes name, class and any writable property such as text,
// label or value).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
  public class VisualTreeAsset : Object
  {
    private static readonly Dictionary<string, Type> ElementTypes = typeof(VisualElement).Assembly.GetTypes()
      .Where(type => typeof(VisualElement).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null)
      .ToDictionary(type => type.Name);
    private readonly XElement _root;

    internal VisualTreeAsset(XElement root) => _root = root;

    public TemplateContainer CloneTree()
    {
      TemplateContainer container = new() { name = name };
      CloneTree(container);
      return container;
    }

    public void CloneTree(VisualElement target)
    {
      // Style tags are skipped, so no style sheet is applied here, unlike Unity.
      foreach (XElement element in _root.Elements().Where(element => element.Name.LocalName != "Style"))
        target.Add(Build(element));
    }

    private static VisualElement Build(XElement xml)
    {
      if (!ElementTypes.TryGetValue(xml.Name.LocalName, out Type type))
        throw new InvalidOperationException($"Unknown UI element <{xml.Name.LocalName}> in a view.");
      VisualElement element = (VisualElement) Activator.CreateInstance(type);
      foreach (XAttribute attribute in xml.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration))
      {
        string key = attribute.Name.LocalName.Replace("-", "");
        if (key == "class")
        {
          foreach (string className in attribute.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            element.AddToClassList(className);
          continue;
        }
        // Any public writable property whose name matches the attribute, with hyphens dropped and
        // case ignored, is set; Unity sets only the attributes each element type declares for
        // UXML.
        PropertyInfo property = type.GetProperties().FirstOrDefault(p => p.CanWrite && string.Equals(p.Name, key, StringComparison.OrdinalIgnoreCase));
        if (property != null && (property.PropertyType == typeof(string) || property.PropertyType.IsPrimitive || property.PropertyType.IsEnum))
        {
          property.SetValue(element, property.PropertyType == typeof(string) ? attribute.Value
            : property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, attribute.Value, true)
            : Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
        }
      }
      foreach (XElement child in xml.Elements())
        element.Add(Build(child));
      return element;
    }
  }
}
