using System;

namespace Host {
  public static class Program {
    // Starts the game, then reads the user's input lines (see README) until the input ends.
    public static void Main(string[] args) {
      string data = ".";
      for (int i = 0; i + 1 < args.Length; i++) {
        if (args[i] == "--data") data = args[i + 1];
      }
      Game game = new Game(Console.Out);
      game.start(data);
      string line;
      while ((line = Console.ReadLine()) != null) {
        game.input(line);
      }
    }
  }
}
