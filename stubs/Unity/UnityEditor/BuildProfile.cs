// Stand-in for the editor's UnityEditor.Build.Profile.BuildProfile: the active build profile.
using UnityEngine;

namespace UnityEditor.Build.Profile
{
  public sealed class BuildProfile : ScriptableObject
  {
    private static BuildProfile _active;

    public static BuildProfile GetActiveBuildProfile() => _active;

    public static void SetActiveBuildProfile(BuildProfile buildProfile) => _active = buildProfile;
  }
}
