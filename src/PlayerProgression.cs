/*
 * Keeps one PlayerProgressData in a static cache that the first read of Data fills from the saved
 * file, or with new data when no file exists; later reads reuse it. Every save serializes the
 * whole cached object; setting FirstLaunch saves at once, and ResetPlayerProgress swaps in fresh
 * data and writes it over the file.
 */
using System.IO;
using Assets.Core.HyperEngine.Scripts.Meta;
using JellyTools.Utils;
using UnityEngine;

/// <summary>
/// Loads and saves the player's progress as JSON under the persistent data path.
/// </summary>
public static class PlayerProgression
{
    private const string FileName = "PlayerProgress.json";

    private static PlayerProgressData _data;

    private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

    public static PlayerProgressData Data => _data ?? LoadPlayerProgress();

    public static bool FirstLaunch
    {
        get => Data.FirstLaunch;
        set
        {
            Data.FirstLaunch = value;
            SavePlayerProgress();
        }
    }

    public static PlayerProgressData LoadPlayerProgress()
    {
        _data = File.Exists(FilePath)
            ? JsonUtil.Deserialize<PlayerProgressData>(File.ReadAllText(FilePath))
            : new PlayerProgressData();
        return _data;
    }

    public static void SavePlayerProgress()
    {
        // Ensures the folder exists before the file is written.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonUtil.Serialize(Data));
    }

    public static PlayerProgressData ResetPlayerProgress()
    {
        _data = new PlayerProgressData();
        SavePlayerProgress();
        return _data;
    }
}
