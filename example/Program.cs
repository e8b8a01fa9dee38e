using System;

namespace Example
{
    /// <summary>
    /// Starts the game as the Unity player would (the menu, or the scene named as the argument)
    /// and takes typed commands until quit or the end of input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Start(args.Length > 0 ? args[0] : null);
            Host.Run(Console.In, Console.Out);
        }
    }
}
