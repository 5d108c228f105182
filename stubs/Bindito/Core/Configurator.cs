// Stand-in for the DI library's Configurator: a part's list of bindings for the contexts that its
// [Context] attributes name. The bindings are handed on to Microsoft.Extensions.DependencyInjection
// when a context is built (see Container).
using System;
using System.Collections.Generic;

namespace Bindito.Core
{
  public abstract class Configurator
  {
    private List<Binding> _bindings;

    internal void Configure(List<Binding> bindings)
    {
      _bindings = bindings;
      Configure();
    }

    protected abstract void Configure();

    protected BindingBuilder<T> Bind<T>() where T : class => Add<T>(false);

    protected BindingBuilder<T> MultiBind<T>() where T : class => Add<T>(true);

    private BindingBuilder<T> Add<T>(bool multi) where T : class
    {
      Binding binding = new(typeof(T), multi, GetType());
      _bindings.Add(binding);
      return new BindingBuilder<T>(binding);
    }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class ContextAttribute : Attribute
  {
    public ContextAttribute(string name) => Name = name;

    public string Name { get; }
  }

  /// <summary>One binding: the service, what gives it, its lifetime and whether child contexts see it.</summary>
  public sealed class Binding
  {
    internal Binding(Type service, bool multi, Type configurator)
    {
      Service = service;
      Multi = multi;
      Configurator = configurator;
      Implementation = service;
    }

    public Type Service { get; }

    public bool Multi { get; }

    public Type Configurator { get; }

    public Type Implementation { get; internal set; }

    public Func<object> Provider { get; internal set; }

    public bool Singleton { get; internal set; }

    public bool Exported { get; internal set; }

    public override string ToString() => $"{(Multi ? "MultiBind" : "Bind")}<{Service.Name}> -> {(Provider != null ? "provider" : Implementation.Name)}, {(Singleton ? "singleton" : "transient")}{(Exported ? ", exported" : "")}";
  }

  public sealed class BindingBuilder<T> where T : class
  {
    private readonly Binding _binding;

    internal BindingBuilder(Binding binding) => _binding = binding;

    public BindingBuilder<T> To<TImplementation>() where TImplementation : class, T
    {
      _binding.Implementation = typeof(TImplementation);
      return this;
    }

    public BindingBuilder<T> ToProvider(Func<T> provider)
    {
      _binding.Provider = provider;
      return this;
    }

    public BindingBuilder<T> AsSingleton()
    {
      _binding.Singleton = true;
      return this;
    }

    public BindingBuilder<T> AsTransient()
    {
      _binding.Singleton = false;
      return this;
    }

    public BindingBuilder<T> AsExported()
    {
      _binding.Exported = true;
      return this;
    }
  }
}
