/*
 * Maps a value's type to the BlueprintElement subclass that edits it, then seeds and initializes
 * that element. The switch order decides precedence: Blueprint arrays, Blueprint and
 * SerializedObject come first, then custom editors, ImmutableArray, enums, AssetRef, serializable
 * non-primitive types, and finally primitives. Custom editors are found once, at type
 * initialization, by scanning every loaded assembly for CustomBlueprintEditorAttribute. Any
 * exception during creation is logged, and an ErrorBlueprintElement is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Timberborn.AssetSystem;
using Timberborn.SerializationSystem;
using UnityEngine;

namespace Timberborn.BlueprintSystem.Editor
{
  public static class BlueprintElementFactory
  {
    /// <summary>
    /// Each TargetType may appear on only one editor type, since ToDictionary rejects duplicate
    /// keys.
    /// </summary>
    private static readonly Dictionary<Type, Type> CustomEditorTypes = BlueprintElementFactory.GetCustomEditorTypes();

    public static BlueprintElement Create(
      Type type,
      object initialValue,
      string name,
      BlueprintElement parent)
    {
      try
      {
        BlueprintElement element = BlueprintElementFactory.CreateUnsafe(type, parent, name);
        (element as IValueOwner)?.SetValueWithoutNotifying(initialValue);
        element.Initialize(name, parent);
        return element;
      }
      catch (Exception ex)
      {
        Debug.LogError(ex);
        // The ErrorBlueprintElement is neither initialized nor attached to the parent.
        return new ErrorBlueprintElement();
      }
    }

    private static BlueprintElement CreateUnsafe(
      Type type,
      BlueprintElement parent,
      string name)
    {
      switch (type)
      {
        case null:
          // A null type is passed to MakeGenericType, which throws, so Create logs the exception
          // and returns an ErrorBlueprintElement.
          return BlueprintElementFactory.CreateGenericElement(type, typeof (PrimitiveBlueprintElement<>));
        case Type blueprintArrayType when blueprintArrayType == typeof (System.Collections.Immutable.ImmutableArray<Blueprint>):
          return new ChildrenRootWrapperBlueprintElement();
        case Type blueprintType when blueprintType == typeof (Blueprint):
          // Example: with no parent, the element is a RootBlueprintElement. A name containing
          // JsonKeywords.Nested gives a NestedBlueprintElement. Any other name gives a
          // ChildRootBlueprintElement.
          return parent == null ? new RootBlueprintElement() : (name.Contains(JsonKeywords.Nested) ? new NestedBlueprintElement() : new ChildRootBlueprintElement());
        case Type serializedObjectType when serializedObjectType == typeof (SerializedObject):
          return new ChildRootBlueprintElement();
        // Custom editors are checked after the Blueprint and SerializedObject cases, so those
        // types always get the built-in elements.
        case Type targetType when BlueprintElementFactory.CustomEditorTypes.TryGetValue(targetType, out Type customEditorType):
          return BlueprintElementFactory.CreateCustomElement(customEditorType);
        case {} when type.IsGenericType && type.GetGenericTypeDefinition() == typeof (System.Collections.Immutable.ImmutableArray<>):
          // The element is closed over the item type. Example: ImmutableArray<int> becomes
          // ArrayBlueprintElement<int>.
          return BlueprintElementFactory.CreateGenericElement(type.GenericTypeArguments.First(), typeof (ArrayBlueprintElement<>));
        case {} when type.IsEnum:
          return BlueprintElementFactory.CreateGenericElement(type, typeof (EnumBlueprintElement<>));
        case {} when type.IsGenericType && type.GetGenericTypeDefinition() == typeof (AssetRef<>):
          return BlueprintElementFactory.CreateGenericElement(type.GenericTypeArguments.First(), typeof (AssetRefBlueprintElement<>));
        // String is excluded here because it is serializable; strings fall through to the
        // primitive element.
        case {} when type.IsSerializable && !type.IsPrimitive && type != typeof (string):
          return BlueprintElementFactory.CreateGenericElement(type, typeof (ObjectBlueprintElement<>));
        default:
          return BlueprintElementFactory.CreateGenericElement(type, typeof (PrimitiveBlueprintElement<>));
      }
    }

    private static Dictionary<Type, Type> GetCustomEditorTypes()
    {
      return AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes()).Where(type => type.GetCustomAttribute(typeof (CustomBlueprintEditorAttribute)) != null).ToDictionary(type => type.GetCustomAttribute<CustomBlueprintEditorAttribute>().TargetType, type => type);
    }

    private static BlueprintElement CreateCustomElement(Type customEditorType)
    {
      if (Activator.CreateInstance(customEditorType) is BlueprintElement element)
        return element;
      throw new InvalidOperationException($"{customEditorType} must inherit from BlueprintElement");
    }

    private static BlueprintElement CreateGenericElement(Type valueType, Type elementType)
    {
      return (BlueprintElement) Activator.CreateInstance(elementType.MakeGenericType(valueType));
    }
  }
}
