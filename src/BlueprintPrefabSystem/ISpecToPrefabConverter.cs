/*
 * Converter contract: CanConvert tests a ComponentSpec, and Convert applies it to an owner
 * GameObject.
 */
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.BlueprintPrefabSystem
{
  public interface ISpecToPrefabConverter
  {
    bool CanConvert(ComponentSpec spec);
    void Convert(GameObject owner, ComponentSpec spec);
  }
}
