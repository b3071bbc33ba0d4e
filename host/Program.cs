// The engine's part: load the scene, then one command a line from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.build();
        string line;
        while ((line = Console.ReadLine()) != null) {
            scene.run(line);
        }
    }
}
