using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// GameManager, PlayerPrefs and the tweens are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the player in this process as a person runs it, one launch a call.
/// </summary>
static class Play
{
    /// <summary>
    /// A new install with its own save data, and a backend store of its own unless one is given.
    /// </summary>
    public static string install(string store = null)
    {
        Engine.quit();
        var folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("NCMB_STORE", store ?? Path.Combine(folder, "store.json"));
        GameManager.loadedFlag = false;
        return folder;
    }

    /// <summary>
    /// One launch fed with the commands, which are made as the run reaches them; what it printed.
    /// </summary>
    public static string run(IEnumerable<string> commands)
    {
        GameManager.loadedFlag = false;
        var screen = new StringWriter();
        var console = Console.Out;
        Console.SetOut(screen);
        try
        {
            Player.run(new Commands(commands.GetEnumerator()));
        }
        finally
        {
            Console.SetOut(console);
        }
        return screen.ToString();
    }

    public static string run(params string[] commands)
    {
        return run((IEnumerable<string>)commands);
    }

    /// <summary>
    /// What the screen showed after the last command.
    /// </summary>
    public static string last(string output)
    {
        return output.Substring(output.LastIndexOf("\n> ") + 1);
    }

    /// <summary>
    /// The head of the standing tower that thunder would strike, or -99 when none stands.
    /// </summary>
    public static float highestHead()
    {
        var heads = Engine.objects().Select(go => go.GetComponent<Tower>()).Where(t => t != null && !t.dead).Select(t => t.head.transform.position.y);
        return heads.DefaultIfEmpty(-99f).Max();
    }

    class Commands : TextReader
    {
        readonly IEnumerator<string> commands;

        public Commands(IEnumerator<string> commands)
        {
            this.commands = commands;
        }

        public override string ReadLine()
        {
            return commands.MoveNext() ? commands.Current : null;
        }
    }
}
