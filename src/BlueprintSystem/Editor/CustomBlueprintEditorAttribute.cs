/*
 * Marks a class as the custom blueprint editor for TargetType; MeansImplicitUse keeps code tools
 * from flagging it as unused.
 */
using System;
using JetBrains.Annotations;

namespace Timberborn.BlueprintSystem.Editor;

[AttributeUsage(AttributeTargets.Class)]
[MeansImplicitUse]
public class CustomBlueprintEditorAttribute : Attribute
{
  public Type TargetType { get; }

  public CustomBlueprintEditorAttribute(Type targetType) => this.TargetType = targetType;
}
