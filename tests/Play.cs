using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game printed (log lines, sounds) while an action ran.
public static class Play
{
    public static string output(Action action)
    {
        TextWriter before = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try {
            action();
        } finally {
            Console.SetOut(before);
        }
        return captured.ToString();
    }
}
