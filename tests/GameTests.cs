/*
 * Tests game services resolved from the four containers that GameHost.Boot builds: settings and
 * their change events, language and localization, camera settings, navigation to accesses, builder
 * hub job selection, duplication, per-frame transform sync, URL opening, population statistics and
 * binding completeness. Get resolves a service from a named context. Tests that mix contexts check
 * that state written through one context is seen through another. FakeProvider and Named are small
 * doubles that record calls and values for the builder hub and duplicator tests. A few tests run
 * GameHost again, either in a child process or through GameHostOutput, to check its printed
 * output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Bindito.Core;
using Example;
using Timberborn.BehaviorSystem;
using Timberborn.BlockSystem;
using Timberborn.BuilderHubSystem;
using Timberborn.Buildings;
using Timberborn.CameraSettingsSystem;
using Timberborn.CharacterNavigation;
using Timberborn.Characters;
using Timberborn.ConstructionSites;
using Timberborn.DuplicationSystem;
using Timberborn.Emptying;
using Timberborn.Language;
using Timberborn.Localization;
using Timberborn.Navigation;
using Timberborn.PopulationStatisticsSystem;
using Timberborn.PrioritySystem;
using Timberborn.SettingsSystem;
using Timberborn.StoreSystem;
using Timberborn.TemplateInstantiation;
using Timberborn.WebNavigation;
using Timberborn.WorldPersistence;
using UnityEngine;
using Xunit;

namespace Tests
{
  public class GameTests
  {
    /// <summary>
    /// Boot runs once per test instance because xUnit creates a new instance per test. Its output
    /// is discarded.
    /// </summary>
    private readonly Dictionary<string, Container> _contexts = GameHost.Boot(TextWriter.Null);

    /// <summary>
    /// Throws KeyNotFoundException for a context name that Boot did not create.
    /// </summary>
    private T Get<T>(string context) => _contexts[context].GetInstance<T>();

    [Fact]
    public void SettingChangeIsRaisedOnceWithNewValueBeforeItIsStored()
    {
      ISettings settings = Get<ISettings>("Game");
      List<(float New, float Read)> raised = new();
      // Records both the event's value and the property read inside the handler. The expected
      // (0.5, 0) shows the event fires before the value is stored, and the repeated 0.5 raises
      // nothing.
      settings.SoundsVolumeChanged += (_, args) => raised.Add((args.Value, settings.SoundsVolume));
      settings.UpdateSoundsVolume(0.5f);
      settings.UpdateSoundsVolume(0.5f);
      Assert.Equal(new[] { (0.5f, 0f) }, raised);
      Assert.Equal(0.5f, settings.SoundsVolume);
    }

    [Fact]
    public void KeyValueSettingsReadTheirDefaultUntilSet()
    {
      ISettings settings = Get<ISettings>("Bootstrapper");
      Assert.Equal("fallback", settings.GetSafeString("Key", "fallback"));
      Assert.True(settings.GetBool("Flag", true));
      settings.SetString("Key", "value");
      settings.SetBool("Flag", false);
      Assert.Equal("value", settings.GetSafeString("Key", "fallback"));
      Assert.False(settings.GetBool("Flag", true));
    }

    [Fact]
    public void LanguageIsTheStoresUntilSetAndIsKeptInTheSettings()
    {
      LanguageSettings languageSettings = Get<LanguageSettings>("MainMenu");
      // Until it is set, the language is the store's. A fresh LanguageSettings over the Game
      // context reads Polish, so the value written through the MainMenu context is seen through
      // Game's settings.
      Assert.Equal(Get<IStore>("Bootstrapper").Language, languageSettings.Language);
      languageSettings.Language = LocalizationCodes.Polish;
      Assert.Equal(LocalizationCodes.Polish, languageSettings.Language);
      Assert.Equal(LocalizationCodes.Polish, new LanguageSettings(Get<IStore>("Game"), Get<ISettings>("Game")).Language);
    }

    [Fact]
    public void BootstrapperLoadsTheLanguageIntoLocalization()
    {
      LocalizationService localization = (LocalizationService) Get<ILocalizationService>("Bootstrapper");
      Assert.Equal(Get<LanguageSettings>("Bootstrapper").Language, localization.Language);
      Assert.True(Get<IStore>("Game").GameIsAllowedToStart);
    }

    [Theory]
    [InlineData("fr_FR.UTF-8", "frFR")]
    [InlineData("pt_BR.UTF-8", "ptBR")]
    [InlineData("pt_PT.UTF-8", "enUS")]
    public void StoreLanguageFollowsTheSystemLanguage(string culture, string expected)
    {
      // Runs the host assembly as a child process with "game" so the locale variables apply from
      // startup. LANG and LC_ALL are both set so neither overrides the other.
      ProcessStartInfo start = new("dotnet", $"\"{typeof(GameHost).Assembly.Location}\" game") { RedirectStandardOutput = true };
      start.Environment["LANG"] = culture;
      start.Environment["LC_ALL"] = culture;
      using Process process = Process.Start(start);
      string output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      Assert.Equal(0, process.ExitCode);
      // pt_BR maps to ptBR, while pt_PT falls back to enUS.
      Assert.Contains($"LocalizationService (language {expected})", output);
    }

    [Fact]
    public void UnlockZoomIsOffUntilSet()
    {
      CameraSettings cameraSettings = Get<CameraSettings>("MainMenu");
      Assert.False(cameraSettings.UnlockZoom);
      cameraSettings.UnlockZoom = true;
      // A second resolve sees the new value.
      Assert.True(Get<CameraSettings>("MainMenu").UnlockZoom);
    }

    [Fact]
    public void NavigatorGoesToTheUnblockedSingleAccessUnderTheCharacter()
    {
      // The character stands at x 2.5, height 1, z 3.5. Decorate adds the Navigator.
      GameObject character = new("Beaver", typeof(Character));
      character.transform.position = new Vector3(2.5f, 1, 3.5f);
      Navigator navigator = Get<TemplateInstantiator>("Game").Decorate(character).GetComponent<Navigator>();
      // With no building under the character, its own position is returned.
      Assert.Equal(character.transform.position, navigator.CurrentAccessOrPosition());

      GameObject building = new("Lodge", typeof(BlockObject), typeof(Accessible));
      Accessible accessible = building.GetComponent<Accessible>();
      ((BlockService) Get<IBlockService>("Game")).SetBottomObjectAt(new Vector3Int(2, 3, 1), building.GetComponent<BlockObject>());
      accessible.SetAccesses(new Vector3(2, 1, 5));
      // The access is returned only while the building has exactly one access, is not blocked and
      // is enabled. The steps below break each condition in turn.
      Assert.Equal(new Vector3(2, 1, 5), navigator.CurrentAccessOrPosition());
      accessible.Blocked = true;
      Assert.Equal(character.transform.position, navigator.CurrentAccessOrPosition());
      accessible.Blocked = false;
      accessible.SetAccesses(new Vector3(2, 1, 5), new Vector3(3, 1, 5));
      Assert.Equal(character.transform.position, navigator.CurrentAccessOrPosition());
      accessible.SetAccesses(new Vector3(2, 1, 5));
      accessible.enabled = false;
      Assert.Equal(character.transform.position, navigator.CurrentAccessOrPosition());
    }

    [Fact]
    public void BuilderHubIsDecoratedAndTakesTheFirstOpenConstructionJob()
    {
      GameObject hub = new("BuilderHub", typeof(Accessible), typeof(BuildingAccessible));
      // Decorating with BuilderHubSpec adds Emptiable and the labor workplace behavior. With no
      // jobs yet, Decide releases the agent at once.
      Get<TemplateInstantiator>("MapEditor").Decorate(hub, new BuilderHubSpec());
      Assert.NotNull(hub.GetComponent<Emptiable>());
      Assert.NotNull(hub.GetComponent<Timberborn.LaborSystem.LaborWorkplaceBehavior>());
      BuilderHubWorkplaceBehavior behavior = hub.GetComponent<BuilderHubWorkplaceBehavior>();
      BehaviorAgent agent = new GameObject("Builder").AddComponent<BehaviorAgent>();
      Assert.True(behavior.Decide(agent).ShouldReleaseNow);

      ConstructionRegistry registry = Get<ConstructionRegistry>("MapEditor");
      // The closed job is skipped. High is chosen over Low even though Low was added first.
      registry.Add(new ConstructionJob("Closed", Priority.High, false));
      registry.Add(new ConstructionJob("Low", Priority.Low, true));
      registry.Add(new ConstructionJob("High", Priority.High, true));
      Decision decision = behavior.Decide(agent);
      Assert.False(decision.ShouldReleaseNow);
      Assert.Equal("High", decision.Behavior.Name);
    }

    [Fact]
    public void BuilderHubAsksProvidersInTheirOrderPerPriority()
    {
      List<string> asked = new();
      FakeProvider first = new(0, null, asked);
      GameObject hub = new("BuilderHub", typeof(Accessible), typeof(BuildingAccessible));
      // Providers are passed out of order (2, 0, 1). InitializeEntity must run before Decide.
      BuilderHubWorkplaceBehavior behavior = hub.Attach(new BuilderHubWorkplaceBehavior(new[]
      {
        new FakeProvider(2, Priority.Normal, asked), first, new FakeProvider(1, Priority.Normal, asked)
      }));
      behavior.InitializeEntity();
      Assert.Equal("1 Normal", behavior.Decide(null).Behavior.Name);
      // Each priority from VeryHigh downward is asked of the providers in ProviderPriority order,
      // stopping at the first job, here "1 Normal".
      Assert.Equal(new[] { "0 VeryHigh", "1 VeryHigh", "2 VeryHigh", "0 High", "1 High", "2 High", "0 Normal", "1 Normal" }, asked);
      // The hub's own Accessible is the start handed to the providers.
      Assert.Same(hub.GetComponent<Accessible>(), first.Start);
    }

    [Fact]
    public void DuplicatorCopiesIntoSameTypeComponentsWithMatchingNames()
    {
      GameObject source = new("Source");
      GameObject target = new("Target");
      Named sourceA = source.Attach(new Named("A", 1));
      source.Attach(new Named("B", 2));
      Named targetA = target.Attach(new Named("A", 0));
      Named targetC = target.Attach(new Named("C", 0));
      Duplicator duplicator = Get<Duplicator>("Game");
      // Copying into targetC lands in the target component with the matching name A, and C stays
      // 0.
      duplicator.Duplicate(sourceA, targetC);
      Assert.Equal((1, 0), (targetA.Value, targetC.Value));
      sourceA.Value = 3;
      UnityEngine.Object.Destroy(source);
      // Once the source object is destroyed, nothing is copied, so targetA keeps 1 instead of 3.
      duplicator.Duplicate(sourceA, targetA);
      Assert.Equal(1, targetA.Value);
    }

    [Fact]
    public void TransformSyncRunsEachFrameInGameAndMapEditor()
    {
      // Starting Game syncs once. Each RunFrame adds one more, MapEditor also syncs, and MainMenu
      // does not.
      Assert.Contains("physics synced 1 time(s)", GameHostOutput("Game"));
      int syncs = UnityEngine.Physics.SyncTransformsCount;
      EngineLoop.RunFrame();
      Assert.Equal(syncs + 1, UnityEngine.Physics.SyncTransformsCount);
      Assert.Contains("physics synced 1 time(s)", GameHostOutput("MapEditor"));
      Assert.Contains("physics synced 0 time(s)", GameHostOutput("MainMenu"));
    }

    [Fact]
    public void UrlOpenerHandsTheAddressToTheEngine()
    {
      Get<UrlOpener>("Game").OpenInBrowser("https://example.org/help");
      Assert.Equal("https://example.org/help", Application.OpenedUrlLog.Last());
    }

    [Fact]
    public void PopulationStatisticsComputeTheirTotals()
    {
      // The expected totals are fixed by these constructor inputs.
      Assert.Equal(5, new BeaverContaminationStatistics(3, 2).Total);
      DwellingStatistics dwellings = new(1, 2, 3, 6, 4, 8);
      Assert.Equal((3, 6, 3, 6), (dwellings.NotOperatingDwellings, dwellings.NotOperatingBeds, dwellings.FreeOperatingDwellings, dwellings.FreeOperatingBeds));
      Assert.Equal(5, new EmploymentStatistics(new WorkRefusingStatistics(1, 2, 0), 10, 7, 2).VacantOperatingWorkplaces);
    }

    [Fact]
    public void EveryContextBootsWithAllBindingsResolved()
    {
      // Context names are collected from the host assemblies and sorted before comparing.
      Assert.Equal(new[] { "Bootstrapper", "Game", "MainMenu", "MapEditor" }, Container.ContextNames(GameHost.Assemblies).OrderBy(name => name));
      foreach (Container context in _contexts.Values)
        Assert.Equal(context.Bindings.Count, context.Bindings.Count(binding => context.ResolveAll().Any(binding.Service.IsInstanceOfType)));
    }

    private string GameHostOutput(string context)
    {
      // Unloads the scene first so each start begins fresh. The Bootstrapper container is passed
      // to Start.
      GameHost.UnloadScene();
      StringWriter output = new();
      GameHost.Start(context, _contexts["Bootstrapper"], output);
      return output.ToString();
    }

    private class FakeProvider : IBuilderJobProvider
    {
      /// <summary>
      /// The priority at which this provider returns a job. When null it never returns one.
      /// </summary>
      private readonly Priority? _openAt;
      private readonly List<string> _asked;

      public FakeProvider(int priority, Priority? openAt, List<string> asked)
      {
        ProviderPriority = priority;
        _openAt = openAt;
        _asked = asked;
      }

      public int ProviderPriority { get; }

      public Accessible Start { get; private set; }

      public (Behavior job, Decision decision) GetJob(Accessible start, BehaviorAgent agent, Priority priority)
      {
        Start = start;
        _asked.Add($"{ProviderPriority} {priority}");
        Behavior job = new($"{ProviderPriority} {priority}");
        // Records every call. It returns a job to release when finished only at _openAt, and
        // otherwise (null, ReleaseNow).
        return priority == _openAt ? (job, Decision.ReleaseWhenFinished(job)) : (null, Decision.ReleaseNow());
      }
    }

    /// <summary>
    /// A named component whose duplication copies only Value.
    /// </summary>
    private class Named : Timberborn.BaseComponentSystem.BaseComponent, INamedComponent, IDuplicable<Named>
    {
      public Named(string name, int value)
      {
        ComponentName = name;
        Value = value;
      }

      public string ComponentName { get; }

      public int Value { get; set; }

      public void DuplicateFrom(Named source) => Value = source.Value;
    }
  }
}
