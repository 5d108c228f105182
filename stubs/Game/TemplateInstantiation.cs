// Stand-in for the game's template system: modules that list which decorator components an entity
// gets for a spec or component it holds, and what applies them to an entity through the DI
// container.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Bindito.Core;
using Timberborn.EntitySystem;
using UnityEngine;

namespace Timberborn.TemplateInstantiation
{
  public class TemplateModule
  {
    private TemplateModule(ImmutableArray<(Type Subject, Type Decorator)> decorators) => Decorators = decorators;

    public ImmutableArray<(Type Subject, Type Decorator)> Decorators { get; }

    public class Builder
    {
      private readonly List<(Type, Type)> _decorators = new();

      public void AddDecorator<TSubject, TDecorator>() => _decorators.Add((typeof(TSubject), typeof(TDecorator)));

      public TemplateModule Build() => new(_decorators.ToImmutableArray());
    }
  }

  public class TemplateInstantiator
  {
    private readonly ImmutableArray<TemplateModule> _templateModules;
    private readonly IContainer _container;

    public TemplateInstantiator(IEnumerable<TemplateModule> templateModules, IContainer container)
    {
      _templateModules = templateModules.ToImmutableArray();
      _container = container;
    }

    /// <summary>
    /// Adds to the entity every decorator whose subject is one of the given specs or one of its
    /// components (decorators included), then initializes the entity's components.
    /// </summary>
    public GameObject Decorate(GameObject entity, params object[] specs)
    {
      List<(Type Subject, Type Decorator)> pending = _templateModules.SelectMany(module => module.Decorators).ToList();
      bool added = true;
      while (added)
      {
        List<object> subjects = specs.Concat(entity.GetComponents<Component>()).ToList();
        var applicable = pending.Where(pair => subjects.Any(pair.Subject.IsInstanceOfType)).ToList();
        foreach (var pair in applicable)
        {
          entity.Attach((Component) _container.GetInstance(pair.Decorator));
          pending.Remove(pair);
        }
        added = applicable.Count > 0;
      }
      foreach (IInitializableEntity initializable in entity.GetComponents<IInitializableEntity>())
        initializable.InitializeEntity();
      return entity;
    }
  }
}
