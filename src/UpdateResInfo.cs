/*
 * Reads and writes a plain-text resource manifest with one "name|md5|size" line per entry.
 * GetAllResInfoDict parses a file into a dictionary keyed by name, and SavePath writes a
 * dictionary back in the same pipe-separated layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UpdateResInfo
{
    public string name;
    public string md5;
    public string size;
    public UpdateResInfo(string name, string md5, string size)
    {
        this.name = name;
        this.md5 = md5;
        this.size = size;
    }

    /// <summary>
    /// Blank lines are skipped, and each remaining line becomes one entry keyed by its first field;
    /// a repeated name keeps its last line.
    /// </summary>
    public static Dictionary<string, UpdateResInfo> GetAllResInfoDict(string filePath)
    {
        string[] lines = File.ReadAllLines(filePath);
        Dictionary<string, UpdateResInfo> fileDicts = new Dictionary<string, UpdateResInfo>();
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (string.IsNullOrEmpty(line))
                continue;
            string[] infos = line.Split('|');
            // Lines with fewer than three fields are dropped. For example, "a.png|abc" splits into
            // two parts and is skipped, while any fields after the third are ignored.
            if (infos.Length < 3)
                continue;
            UpdateResInfo info = new UpdateResInfo(infos[0], infos[1], infos[2]);
            if (fileDicts.ContainsKey(info.name))
            {
                Debug.Log("UpdateResInfo has save key：" + info.name);
            }

            // Uses the indexer rather than Add so that a duplicate name overwrites the earlier
            // entry instead of throwing.
            fileDicts[info.name] = info;
        }
        return fileDicts;
    }
    public static void SavePath(string path, Dictionary<string, UpdateResInfo> fileDicts)
    {
        // Writes one line per entry, in the dictionary's enumeration order.
        string[] lines = new string[fileDicts.Values.Count];
        int dex = 0;
        foreach (var value in fileDicts.Values)
        {
            lines[dex] = value.name + "|" + value.md5 + "|" + value.size;
            dex++;
        }
        File.WriteAllLines(path, lines);
    }
}
