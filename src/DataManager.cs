using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the master volume and the game results in a small save file, one "key value" pair a line,
/// under Application.persistentDataPath. Without a file, Load leaves every value as it is.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager Instance;

    /// <summary>
    /// The master volume, from 0 to 10. GameManager's volume takes its place while a GameManager exists.
    /// </summary>
    public int volume;
    public string fileName = "save.txt";

    void Awake()
    {
        Instance = this;
    }

    string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// Reads back the settings, the results, or both.
    /// </summary>
    public void Load(bool settings, bool results)
    {
        Dictionary<string, string> data = Read();
        if (settings && data.ContainsKey("volume"))
        {
            volume = int.Parse(data["volume"]);
            if (GameManager.Instance != null)
            {
                GameManager.Instance.volume = volume;
            }
        }
        if (results && data.ContainsKey("victorious"))
        {
            GameResults.dead = bool.Parse(data["dead"]);
            GameResults.victorious = bool.Parse(data["victorious"]);
            GameResults.timeInGame = float.Parse(data["timeInGame"], CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Writes the settings and, when results is set, the results. Results saved before are kept.
    /// </summary>
    public void Save(bool results)
    {
        Dictionary<string, string> data = Read();
        if (GameManager.Instance != null)
        {
            volume = GameManager.Instance.volume;
        }
        data["volume"] = volume.ToString();
        if (results)
        {
            data["dead"] = GameResults.dead.ToString();
            data["victorious"] = GameResults.victorious.ToString();
            data["timeInGame"] = GameResults.timeInGame.ToString(CultureInfo.InvariantCulture);
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pair in data)
        {
            lines.Add(pair.Key + " " + pair.Value);
        }
        File.WriteAllLines(FilePath(), lines);
    }

    Dictionary<string, string> Read()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        if (File.Exists(FilePath()))
        {
            foreach (string line in File.ReadAllLines(FilePath()))
            {
                string[] pair = line.Split(' ');
                data[pair[0]] = pair[1];
            }
        }
        return data;
    }
}
