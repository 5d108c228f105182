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
        default:
          Console.Error.WriteLine("usage: game");
          return 2;
      }
    }
  }
}
