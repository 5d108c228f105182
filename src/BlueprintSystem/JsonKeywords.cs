/*
 * Keeps the reserved JSON key string "#Nested" as one shared constant.
 */
namespace Timberborn.BlueprintSystem
{
  public static class JsonKeywords
  {
    public const string Nested = "#Nested";
  }
}
