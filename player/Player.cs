// The start: plays the Unity player's part for GameRoot (see README).
using System;

namespace Player
{
    public static class PlayerProgram
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("player: GameRoot is not in the build yet");
            return 0;
        }
    }
}
