/*
 * Copies state from each component of one entity onto matching components of another entity.
 * Reflection closes DuplicateComponentGeneric over every source component's runtime type, so the
 * IDuplicable<T> check uses its exact concrete type. Each target component of that same type whose
 * name also matches then pulls the source's state through DuplicateFrom.
 */
using Timberborn.BaseComponentSystem;
using Timberborn.WorldPersistence;
using System;
using System.Reflection;

namespace Timberborn.DuplicationSystem
{
  public class Duplicator
  {
    public void Duplicate(BaseComponent sourceEntity, BaseComponent targetEntity)
    {
      // If either entity fails its bool check, the call does nothing.
      if (!sourceEntity || !targetEntity)
        return;
      foreach (object component in sourceEntity.AllComponents)
        Duplicator.DuplicateComponent(component, targetEntity);
    }

    private static void DuplicateComponent(object sourceComponent, BaseComponent targetEntity)
    {
      Type type = sourceComponent.GetType();
      typeof (Duplicator).GetMethod(nameof (DuplicateComponentGeneric), BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(type).Invoke(null, new object[]
      {
        sourceComponent,
        targetEntity
      });
    }

    private static void DuplicateComponentGeneric<T>(T sourceComponent, BaseComponent targetEntity)
    {
      // A component is skipped unless it implements IDuplicable of its own type.
      if (!(sourceComponent is IDuplicable<T>))
        return;
      foreach (object targetComponent in targetEntity.AllComponents)
      {
        // Several targets sharing one type and name each receive a copy.
        if (targetComponent.GetType() == sourceComponent.GetType() && Duplicator.NamesMatch(sourceComponent, targetComponent))
          ((IDuplicable<T>) targetComponent).DuplicateFrom(sourceComponent);
      }
    }

    private static bool NamesMatch(object sourceComponent, object targetComponent)
    {
      INamedComponent namedSource = sourceComponent as INamedComponent;
      // An unnamed source matches any target of its type. A named source needs a named target with
      // an equal name.
      if (namedSource == null)
        return true;
      INamedComponent namedTarget = targetComponent as INamedComponent;
      return namedTarget != null && namedTarget.ComponentName == namedSource.ComponentName;
    }
  }
}
