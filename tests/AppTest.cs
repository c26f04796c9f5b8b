using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install: an empty persistentDataPath, the app's static state anew,
/// no server, no camera image, and the host's scenes registered.
/// </summary>
public abstract class AppTest
{
    protected readonly string data;

    protected AppTest()
    {
        data = Directory.CreateTempSubdirectory("optikus").FullName;
        Engine.PersistentDataPath = data;
        Engine.ServerUrl = null;
        Engine.CameraImage = null;
        Engine.Platform = RuntimePlatform.LinuxPlayer;
        Engine.QuitRequested = false;
        Engine.OpenedUrls.Clear();
        typeof(mydata).TypeInitializer.Invoke(null, null);
        Scenes.Register();
    }

    /// <summary>Opens a scene as the app does on a load, and returns the screen once it settles.</summary>
    protected static string Open(string scene)
    {
        Engine.OpenScene(scene);
        Engine.Settle();
        return Program.Screen();
    }

    protected static string Run(string command) { return Program.Run(command); }

    protected static T Script<T>() { return (T)Program.Find(typeof(T).Name, null); }

    /// <summary>The database as DatabaseHelper leaves it on first start.</summary>
    protected void InstallDatabase()
    {
        File.Copy(Path.Combine(UnityEngine.Application.streamingAssetsPath, "optikus2"), Path.Combine(data, "optikus2"));
    }
}
