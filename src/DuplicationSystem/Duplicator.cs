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
      // Unity null check: a missing or destroyed source or target makes this a no-op.
      if (!sourceEntity || !targetEntity)
        return;
      foreach (object allComponent in sourceEntity.AllComponents)
        Duplicator.DuplicateComponent(allComponent, targetEntity);
    }

    private static void DuplicateComponent(object sourceComponent, BaseComponent targetEntity)
    {
      Type type = sourceComponent.GetType();
      // The runtime type is only known here, so reflection builds DuplicateComponentGeneric for it
      // and invokes it statically.
      typeof (Duplicator).GetMethod(nameof (DuplicateComponentGeneric), BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(type).Invoke((object) null, new object[2]
      {
        sourceComponent,
        (object) targetEntity
      });
    }

    private static void DuplicateComponentGeneric<T>(T sourceComponent, BaseComponent targetEntity)
    {
      // Components not implementing IDuplicable of their own exact type are skipped.
      if (!((object) sourceComponent is IDuplicable<T>))
        return;
      foreach (object allComponent in targetEntity.AllComponents)
      {
        // Exact type match plus name match; every matching target component receives the settings,
        // not just the first.
        if (allComponent.GetType() == sourceComponent.GetType() && Duplicator.NamesMatch((object) sourceComponent, allComponent))
          ((IDuplicable<T>) allComponent).DuplicateFrom(sourceComponent);
      }
    }

    private static bool NamesMatch(object sourceComponent, object targetComponent)
    {
      INamedComponent namedComponent1 = sourceComponent as INamedComponent;
      // Unnamed source components match any target; named ones require an equal name.
      if (namedComponent1 == null)
        return true;
      INamedComponent namedComponent2 = targetComponent as INamedComponent;
      return namedComponent2 != null && namedComponent2.ComponentName == namedComponent1.ComponentName;
    }
  }
}
