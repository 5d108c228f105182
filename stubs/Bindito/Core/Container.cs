// Stand-in for the DI library's container, host side: builds a named context from every
// Configurator whose [Context] names it, hands the bindings on to
// Microsoft.Extensions.DependencyInjection, and lets a child context see the parent's exported
// bindings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Bindito.Core
{
  public interface IContainer
  {
    T GetInstance<T>();

    object GetInstance(Type type);
  }

  public sealed class Container : IContainer
  {
    private readonly ServiceProvider _serviceProvider;
    private readonly List<Binding> _bindings;

    private Container(string name, List<Binding> bindings, ServiceProvider serviceProvider)
    {
      Name = name;
      _bindings = bindings;
      _serviceProvider = serviceProvider;
    }

    public string Name { get; }

    public IReadOnlyList<Binding> Bindings => _bindings;

    public static IEnumerable<string> ContextNames(IEnumerable<Assembly> assemblies) =>
      ConfiguratorTypes(assemblies).SelectMany(type => type.GetCustomAttributes<ContextAttribute>()).Select(context => context.Name).Distinct();

    public static Container Build(string name, IEnumerable<Assembly> assemblies, Container parent = null)
    {
      List<Binding> bindings = new();
      foreach (Type type in ConfiguratorTypes(assemblies).Where(type => type.GetCustomAttributes<ContextAttribute>().Any(context => context.Name == name)))
        ((Configurator) Activator.CreateInstance(type, true)).Configure(bindings);
      IServiceCollection services = new ServiceCollection();
      Container container = null;
      services.AddSingleton<IContainer>(_ => container);
      if (parent != null)
      {
        foreach (Binding exported in parent._bindings.Where(binding => binding.Exported && !binding.Multi))
          services.Add(new ServiceDescriptor(exported.Service, _ => parent.GetInstance(exported.Service), ServiceLifetime.Transient));
      }
      foreach (Binding binding in bindings)
      {
        ServiceLifetime lifetime = binding.Singleton ? ServiceLifetime.Singleton : ServiceLifetime.Transient;
        services.Add(binding.Provider != null
          ? new ServiceDescriptor(binding.Service, _ => binding.Provider(), lifetime)
          : new ServiceDescriptor(binding.Service, binding.Implementation, lifetime));
      }
      container = new Container(name, bindings, services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true }));
      return container;
    }

    public T GetInstance<T>() => (T) GetInstance(typeof(T));

    public object GetInstance(Type type) => _serviceProvider.GetRequiredService(type);

    /// <summary>Every instance of the context's own singleton bindings, in binding order.</summary>
    public IEnumerable<object> GetSingletons()
    {
      return _bindings.Where(binding => binding.Singleton)
        .Select(binding => binding.Service).Distinct()
        .SelectMany(service => (IEnumerable<object>) _serviceProvider.GetServices(service))
        .Distinct();
    }

    /// <summary>Resolves every binding of the context once, as a check that each can be made.</summary>
    public IEnumerable<object> ResolveAll() =>
      _bindings.Select(binding => binding.Service).Distinct().SelectMany(service => (IEnumerable<object>) _serviceProvider.GetServices(service)).ToList();

    private static IEnumerable<Type> ConfiguratorTypes(IEnumerable<Assembly> assemblies) =>
      assemblies.SelectMany(assembly => assembly.GetTypes())
        .Where(type => type.IsSubclassOf(typeof(Configurator)) && !type.IsAbstract)
        .OrderBy(type => type.FullName, StringComparer.Ordinal);
  }
}
