using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The example's scene, fed typed commands as a user would, with what it prints kept. It starts
/// with the mouse at the screen's centre and one frame run.
/// </summary>
public sealed class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly Scene scene;

    public Play(bool handheld = false, int width = 960, int height = 600)
    {
        Console.SetOut(output);
        scene = Scene.build(width, height, handheld);
        run($"mouse {width / 2} {height / 2}", "frames 1");
    }

    public Play run(params string[] lines)
    {
        foreach (string line in lines) scene.run(line);
        return this;
    }

    public Play click(int x, int y) => run($"mouse {x} {y}", "button 0 down", "frames 1", "button 0 up", "frames 1");

    /// <summary>
    /// What was printed since the last call.
    /// </summary>
    public string printed()
    {
        string s = output.ToString();
        output.GetStringBuilder().Clear();
        return s;
    }

    public static T get<T>(string name) where T : Component => Scene.find(name).GetComponent<T>();

    public static bool active(string name) => Scene.find(name).activeInHierarchy;

    public static Transform ship => Scene.find("PlayerShip").transform;

    /// <summary>
    /// The private hit count of the object's first script.
    /// </summary>
    public static int hits(string name)
    {
        MonoBehaviour m = Scene.find(name).GetComponents<MonoBehaviour>()[0];
        return (int)m.GetType().GetField("hits", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
    }

    public static bool online => get<NavigatorControl>("Controls").isOnline();

    public void Dispose() => Console.SetOut(console);
}
