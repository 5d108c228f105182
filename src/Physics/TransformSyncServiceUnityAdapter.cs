/*
 * Each frame after Update, pushes Transform changes into Unity's physics engine.
 */
using UnityEngine;

namespace Timberborn.Physics;

internal class TransformSyncServiceUnityAdapter : MonoBehaviour
{
    public void LateUpdate() => UnityEngine.Physics.SyncTransforms();
}
