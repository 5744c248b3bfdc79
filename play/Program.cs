// Stand-in for the Unity player executable: boots the scene and reads host commands from standard input until quit.
using System;

static class Program
{
    static void Main()
    {
        var host = new Host(Console.Out);
        host.Boot();
        for (string line; !host.Quit && (line = Console.ReadLine()) != null;) host.Run(line);
    }
}
