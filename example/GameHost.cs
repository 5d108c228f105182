// Plays the game's bootstrap as the engine and the game do: the Bootstrapper context, then each
// scene's context seeing Bootstrapper's exported bindings; in each, the singletons are created and
// loaded, the scene initializers run, and one frame is played.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bindito.Core;
using Bindito.Unity;
using Timberborn.SingletonSystem;
using UnityEngine;

namespace Example
{
  public static class GameHost
  {
    public static readonly string[] SceneContexts = { "MainMenu", "Game", "MapEditor" };

    public static Assembly[] Assemblies => new[] { typeof(Timberborn.Language.LanguageSettings).Assembly };

    public static Dictionary<string, Container> Boot(TextWriter output)
    {
      Dictionary<string, Container> contexts = new();
      Container bootstrapper = Start("Bootstrapper", null, output);
      contexts.Add(bootstrapper.Name, bootstrapper);
      foreach (string name in SceneContexts)
      {
        UnloadScene();
        contexts.Add(name, Start(name, bootstrapper, output));
      }
      return contexts;
    }

    /// <summary>Loading a scene unloads the objects of the one before.</summary>
    public static void UnloadScene()
    {
      foreach (GameObject sceneObject in GameObject.AllInScene)
        Object.Destroy(sceneObject);
    }

    public static Container Start(string name, Container parent, TextWriter output)
    {
      Container container = Container.Build(name, Assemblies, parent);
      output.WriteLine($"[{name}]");
      foreach (Binding binding in container.Bindings)
        output.WriteLine("  bound " + binding);
      List<object> singletons = container.GetSingletons().ToList();
      foreach (ILoadableSingleton loadable in singletons.OfType<ILoadableSingleton>())
      {
        loadable.Load();
        output.WriteLine("  loaded " + loadable.GetType().Name);
      }
      foreach (object singleton in singletons)
        output.WriteLine("  created " + singleton);
      foreach (ISceneInitializer initializer in container.GetInstance<IEnumerable<ISceneInitializer>>())
        initializer.Initialize();
      int syncs = Physics.SyncTransformsCount;
      EngineLoop.RunFrame();
      foreach (GameObject sceneObject in GameObject.AllInScene)
        output.WriteLine($"  game object {sceneObject.name}: {string.Join(", ", sceneObject.GetComponents<Component>().Select(component => component.GetType().Name))}");
      output.WriteLine($"  frame {EngineLoop.FrameCount}: physics synced {Physics.SyncTransformsCount - syncs} time(s)");
      return container;
    }
  }
}
