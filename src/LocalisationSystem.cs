/*
 * Loads the localisation table once, on the first lookup, and answers text requests from it. Load
 * reads every csv line through Split, keeps the first keyed line as the header and the rest by
 * key. GetTxt then finds the row, picks the cell under the current language's column through Cell,
 * and uses EN when that cell is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Texts from Resources/localisation.csv: header "key,EN,PL,..." with one column per Language name.
/// An empty cell falls back to EN; an unknown key returns the key.
/// </summary>
public static class LocalisationSystem
{
    /// <summary>
    /// Null until the first GetTxt call, which triggers Load.
    /// </summary>
    private static Dictionary<string, string[]> rows;
    private static string[] header;

    public static string GetTxt(string key)
    {
        if (rows == null) Load();
        if (!rows.TryGetValue(key, out var row)) return key;
        var lang = TranslationManager.Instance ? TranslationManager.Instance.language : Language.EN;
        var txt = Cell(row, lang.ToString());
        return txt.Length > 0 ? txt : Cell(row, nameof(Language.EN));
    }

    private static string Cell(string[] row, string column)
    {
        // Column 0 holds the key, so only indexes above 0 count; a missing column or a short row
        // gives "" and thus the EN fallback.
        int i = Array.IndexOf(header, column);
        return i > 0 && i < row.Length ? row[i] : "";
    }

    private static void Load()
    {
        rows = new Dictionary<string, string[]>();
        header = new string[0];
        var asset = Resources.Load<TextAsset>("localisation");
        // With no asset the table stays empty, so every GetTxt returns its key.
        if (asset == null) return;
        foreach (var line in asset.text.Split('\n'))
        {
            var cells = Split(line.TrimEnd('\r'));
            if (cells[0].Length == 0) continue;
            // Lines with an empty first cell, such as blank lines, are skipped; a repeated key
            // replaces the earlier row.
            if (header.Length == 0) header = cells;
            else rows[cells[0]] = cells;
        }
    }

    // Splits one csv line; quoted fields may hold commas and "" for a quote.
    private static string[] Split(string line)
    {
        // Example: a,"b,c","d""e" splits into a, then b,c, then d"e.
        var cells = new List<string>();
        var sb = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c != '"') sb.Append(c);
                else if (i + 1 < line.Length && line[i + 1] == '"') sb.Append(line[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { cells.Add(sb.ToString()); sb.Clear(); }
            else sb.Append(c);
        }
        cells.Add(sb.ToString());
        return cells.ToArray();
    }
}
