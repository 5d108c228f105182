using System;
using System.IO;
using Example;
using UnityEditor;

namespace Tests
{
  /// <summary>
  /// A fresh copy of example/SampleProject, opened in the editor host: its assets imported and the
  /// start-up methods run.
  /// </summary>
  public static class SampleProject
  {
    public static string Open()
    {
      string source = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../example/SampleProject"));
      string copy = Path.Combine(Path.GetTempPath(), "sample-" + Guid.NewGuid().ToString("N"));
      foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
      {
        string target = Path.Combine(copy, Path.GetRelativePath(source, file));
        Directory.CreateDirectory(Path.GetDirectoryName(target));
        File.Copy(file, target);
      }
      StageUtilityReset();
      EditorHost.Open(copy);
      return copy;
    }

    private static void StageUtilityReset()
    {
      UnityEditor.SceneManagement.StageUtility.GoToMainStage();
      Editor.Inspect(null);
      EditorPrefs.DeleteAll();
    }
  }
}
