using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the host does and plays it with the host's commands.</summary>
public abstract class Game
{
    protected static void Start(string scene)
    {
        Time.timeScale = 1;
        Program.Start(scene);
    }

    protected static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    /// <summary>The opening talk gone through, leaving the player free at the start.</summary>
    protected static void StartPlaying()
    {
        Start("MainScene");
        Play("wait 1", "press Return", "press Return");
    }

    protected static T Get<T>() where T : Component => (T)Scenes.Component(typeof(T).Name);

    protected static GameObject Find(string name) => Scenes.Find(name);

    /// <summary>The names on show's "shown:" line.</summary>
    protected static string[] Shown() => Program.Show().Split('\n').First(l => l.StartsWith("shown:"))
        .Substring(6).Split(',').Select(s => s.Trim().Split(' ')[0]).ToArray();
}
