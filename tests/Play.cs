using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does and plays it with the example's commands.</summary>
public abstract class Play : IDisposable
{
    private readonly TextWriter _console = Console.Out;
    private readonly StringWriter _log = new StringWriter();

    protected Play()
    {
        Console.SetOut(_log);
        Scenes.Register();
        Host.Start(0);
    }

    public void Dispose()
    {
        LocalizationManager.instance.SetLanguage(0);
        Console.SetOut(_console);
    }

    protected string[] Lines => _log.ToString().Split(Environment.NewLine);
    protected static void Do(params string[] commands) => Array.ForEach(commands, Commands.Run);
    protected static GameObject Find(string name) => Host.Objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static Vector3 At(string name) => Find(name).transform.position;
    protected static Color Bulb(string name) => Get<Renderer>(name).sharedMaterials[1].GetColor("_BaseColor");

    private static FieldInfo Member(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    protected static T Field<T>(object target, string name) => (T)Member(target, name).GetValue(target);
    protected static void SetField(object target, string name, object value) => Member(target, name).SetValue(target, value);

    /// <summary>From the menu through the black hole intro, until the player has input.</summary>
    protected static void NewGame() => Do("click Start", "wait 0.1", "click New game", "wait 12.3");

    /// <summary>Flies or walks the player to (x, z) with move and stop, as a player would.</summary>
    protected static void GoTo(float x, float z)
    {
        var body = Get<Rigidbody>("Player");
        for (int i = 0; i < 300; i++)
        {
            var d = new Vector3(x - body.position.x, 0, z - body.position.z);
            var v = new Vector3(body.linearVelocity.x, 0, body.linearVelocity.z);
            if (d.magnitude < 0.3f) break;
            Do(d.magnitude < v.magnitude / body.linearDamping + 0.05f ? "stop" : FormattableString.Invariant($"move {d.x} {d.z}"), "wait 0.04");
        }
        Do("stop", "wait 0.3");
    }

    /// <summary>Takes the wire end at x, carries it to the plug at (plugX, -3) and plugs it in.</summary>
    protected static void Carry(float x, float plugX)
    {
        GoTo(x, 3);
        Do("interact");
        GoTo(plugX, -3);
        Do("interact");
    }

    protected static void OpenComputer()
    {
        GoTo(82, 2);
        Do("interact", "wait 0.1");
    }
}
