// The start: a short console host that plays the engine's and the game's part.
using System;
using System.Linq;

namespace Example
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      switch (args.FirstOrDefault())
      {
        case "game":
          GameHost.Boot(Console.Out);
          return 0;
        case "editor" when args.Length > 1:
          EditorHost.Run(args.Skip(1).ToArray(), Console.Out);
          return 0;
        default:
          Console.Error.WriteLine("usage: game | editor <project-folder> [--menu <menu path>]… [<asset> [<field-path>=<value>]…]");
          return 2;
      }
    }
  }
}
