using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>Starts the example scene for a test on its own temporary data folder.</summary>
public static class TestScene
{
    /// <summary>Builds the scene on a new data folder and runs its first frames.</summary>
    public static ExampleScene Start(int frames = 3)
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "debrisEye-tests", Guid.NewGuid().ToString("N"), "Assets");
        return Restart(dataPath, frames);
    }

    /// <summary>Starts the program again on the given data folder (and so on the same DB).</summary>
    public static ExampleScene Restart(string dataPath, int frames = 3)
    {
        var scene = ExampleScene.Build(dataPath);
        scene.Run(frames);
        return scene;
    }

    /// <summary>Runs one SQL statement with ? parameters on the scene's DB.</summary>
    public static void Sql(this ExampleScene scene, string sql, params object[] args)
    {
        scene.Sql.Execute(sql, args);
    }

    /// <summary>Writes numbers with a decimal comma, as some locales do, until disposed.</summary>
    public static IDisposable CommaDecimals()
    {
        var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        culture.NumberFormat.NumberDecimalSeparator = ",";
        return new CultureScope(culture);
    }

    private sealed class CultureScope : IDisposable
    {
        private readonly CultureInfo _previous = CultureInfo.CurrentCulture;

        public CultureScope(CultureInfo culture) => CultureInfo.CurrentCulture = culture;

        public void Dispose() => CultureInfo.CurrentCulture = _previous;
    }
}
