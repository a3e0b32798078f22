// The host's part: Unity loads the main scene, then runs frames. This program builds the example
// scene, runs the engine loop for the given number of frames and prints the engine log.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 180;
        string dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH")
            ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        var scene = ExampleScene.Build(dataPath);
        scene.Run(frames);
        foreach (string line in EngineLoop.Log)
        {
            Console.WriteLine(line);
        }
        Console.WriteLine($"{EngineLoop.FrameCount} frames; database: {Path.GetFullPath(scene.DatabasePath)}");
        return 0;
    }
}
