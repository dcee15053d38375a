// Job 1 (boot and stored settings) and job 20 (friend progress in Steam remote storage).
using System;
using System.Diagnostics;
using System.IO;
using Landfall;
using Landfall.Settings;
using Steamworks;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartUpLoadsEverySettingAndAStoredValueSurvivesARestart()
    {
        Harness.Fresh();
        // After a fresh start the handler must hold exactly nine settings, so adding or removing a
        // setting means changing this count.
        Assert.Equal(9, SettingsHandler.AllSettings.Length);
        ResolutionSetting resolution = SettingsHandler.Q<ResolutionSetting>("setting_video_resolution");
        resolution.SetValue(new Unity.Mathematics.int2(1600, 900));
        FloatSetting master = SettingsHandler.Q<FloatSetting>("setting_audio_master");
        master.SetValue(42f);
        SettingsHandler.SaveSettings();
        SettingsHandler.ApplyVideoSettings();
        // Applying the video settings puts the 1600×900 resolution on the screen, so the width
        // reads back as 1600.
        Assert.Equal(1600, Screen.width);

        // A fresh start of the game reads the stored values back.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", $"\"{typeof(GameHost).Assembly.Location}\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        using Process game = Process.Start(start);
        // The second game process reads commands from its redirected input: "quit" ends it, and
        // closing the stream leaves it no further input.
        game.StandardInput.WriteLine("quit");
        game.StandardInput.Close();
        // Reading all output before WaitForExit keeps the child from blocking on a full output
        // pipe while the test waits for it to exit.
        string log = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        Assert.Contains("Initialized Client", log);
        // The new process logs each setting it reads back. Finding 42 and int2(1600, 900) shows
        // both values went through SaveSettings, not just through memory.
        Assert.Contains($"Deserialized Setting: {master.GetName()}, value: 42", log);
        Assert.Contains($"Deserialized Setting: {resolution.GetName()}, value: int2(1600, 900)", log);
    }

    [Fact]
    public void AnUnsavedSettingReadsItsDefault()
    {
        Harness.Fresh();
        FloatSetting music = SettingsHandler.Q<FloatSetting>("setting_audio_music");
        // With its stored key gone, Deserialize has nothing to read, so the setting has to fall
        // back to its default.
        PlayerPrefs.DeleteKey("setting_audio_music");
        music.Deserialize();
        Assert.Equal(music.GetDefaultValue(), music.value);
    }

    [Fact]
    public void FriendProgressIsWrittenToRemoteStorageAndMergedOnRead()
    {
        Harness.Fresh();
        FriendProgressHandler progress = FriendProgressHandler.Instance;
        // The handler is one shared instance, so entries left by other tests are cleared first.
        progress.FriendProgressDic.Clear();
        // These two calls are what the stored file holds: friend 11 at 3 and friend 22 at 1.
        progress.AddProgress(11, 3);
        progress.AddProgress(22, 1);

        // The game's state moves on before the stored file is read back: the higher value wins per
        // friend and nobody is dropped.
        progress.FriendProgressDic.Remove(11);
        progress.FriendProgressDic[22].SetNewProgress(5);
        progress.FriendProgressDic.Add(33, new FriendProgress(33, 2));
        SteamStorageHandler.Instance.ReadFriendFile();
        // Running the loop lets the read finish and merge. Traced: 11 comes back from the file at
        // 3, 22 keeps the in-memory 5 over the stored 1, and 33, which is absent from the file,
        // keeps 2.
        EngineLoop.Run(0.1f);

        Assert.Equal(3, progress.GetFriendProgress(11).Progress);
        Assert.Equal(5, progress.GetFriendProgress(22).Progress);
        Assert.Equal(2, progress.GetFriendProgress(33).Progress);
    }

    [Fact]
    public void TruncatedProgressDataKeepsTheEntriesReadBeforeTheEnd()
    {
        // There is no Harness.Fresh here: bytes go straight to InsertProgress, so only the cleared
        // dictionary matters.
        FriendProgressHandler progress = FriendProgressHandler.Instance;
        progress.FriendProgressDic.Clear();
        // Layout: a 4-byte entry count, then 9 bytes per entry, an 8-byte friend ID followed by
        // one progress byte. The count says 2 and entry one is ID 7 with progress 4, but only 4
        // bytes remain for entry two, so the read runs off the end.
        byte[] data = new byte[4 + 9 + 4];
        BitConverter.GetBytes(2).CopyTo(data, 0);
        BitConverter.GetBytes(7UL).CopyTo(data, 4);
        data[12] = 4;
        Assert.Throws<EndOfStreamException>(() => progress.InsertProgress(data));
        // The entry parsed before the failure stays in the dictionary; nothing rolls it back.
        Assert.Equal(4, progress.FriendProgressDic[7].Progress);
    }
}
