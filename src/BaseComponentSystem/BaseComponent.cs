using System.Collections.Generic;
using UnityEngine;

namespace Timberborn.BaseComponentSystem
{
  /// <summary>
  /// A component of an entity. Like every engine object, a missing or destroyed one tests false.
  /// </summary>
  public class BaseComponent : MonoBehaviour
  {
    public Transform Transform => transform;

    public IEnumerable<object> AllComponents => GetComponents<object>();
  }
}
