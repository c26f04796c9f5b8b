using System;
using System.Collections.Generic;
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
        mydata.kitaplar = new List<secimClass>();
        mydata.uniteler = new List<secimClass>();
        mydata.testler = new List<secimClass>();
        mydata.ogrenciler = new List<ogrenci>();
        mydata.kttOgrenciler = new List<OgrenciClass>();
        mydata.ygsOgrenciler = new List<OgrenciClass>();
        mydata.oncekiSonuclar = new List<string>();
        mydata.vt = new video_tests();
        mydata.test = new Test();
        mydata.ogrenci = new OgrenciClass();
        mydata.testType = null;
        mydata.ogrenci_no = string.Empty;
        mydata.qr = string.Empty;
        mydata.ilkGuncelle = true;
        mydata.Ogrenci = true;
        mydata.yeniOptik = true;
        mydata.yanlisDogru = 0;
        mydata.maxPuan = 100;
        mydata.kttbolumId = 0;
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

    /// <summary>Opens a reading scene and gives the camera the sheet; returns the screen.</summary>
    protected static string Read(string scene, string sheet)
    {
        Open(scene);
        return Run("camera " + sheet);
    }

    protected static T Script<T>() { return (T)Program.Find(typeof(T).Name, null); }

    /// <summary>The texture the reading scene displays.</summary>
    protected static Texture2D Shown()
    {
        foreach (GameObject g in Engine.Objects)
            if (g.GetComponent<Renderer>() != null) return (Texture2D)g.GetComponent<Renderer>().material.mainTexture;
        return null;
    }

    /// <summary>The database as DatabaseHelper leaves it on first start.</summary>
    protected void InstallDatabase()
    {
        File.Copy(Path.Combine(UnityEngine.Application.streamingAssetsPath, "optikus2"), Path.Combine(data, "optikus2"));
    }
}
