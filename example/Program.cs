using UnityEngine;

// The start: plays the engine's part for the title scene (filled in by the start's issue).
public static class Program
{
    public static void Main()
    {
        Host.Reset();
        Host.Frame();
        System.Console.WriteLine("Level loaded: " + Application.loadedLevelName);
    }
}
