/*
 * Empty marker spec; the configurator attaches every builder-hub component to templates carrying
 * it.
 */
using Timberborn.BlueprintSystem;

namespace Timberborn.BuilderHubSystem
{
  [System.Serializable]
  public record BuilderHubSpec : ComponentSpec
  {
  }
}
