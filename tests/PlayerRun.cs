using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the player (the README's start) with a save folder, types commands and returns what it printed;
/// and writes save files with the game's own data classes, so a job can start from a chosen board.
/// </summary>
public static class PlayerRun
{
    public static string NewSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "hexsnake-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Runs the player; a behaviour's exception or a refused command fails the test.</summary>
    public static string Run(string save, params string[] commands)
    {
        string output = run(save, commands);
        Xunit.Assert.DoesNotContain("[exception]", output);
        Xunit.Assert.DoesNotContain("error:", output);
        return output;
    }

    /// <summary>A save folder whose tutorials are done, so no tip blocks the touch.</summary>
    public static string GuidedSave(Action<GameGlobalData> change = null)
    {
        string save = NewSave();
        WriteGlobal(save, g => { g.play.is_guided = g.play.skip_guided = g.play.undo_guided = true; change?.Invoke(g); });
        return save;
    }

    static string run(string save, string[] commands)
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
        info.ArgumentList.Add(save);
        using (Process process = Process.Start(info))
        {
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (string command in commands) process.StandardInput.WriteLine(command);
            process.StandardInput.Close();
            if (!process.WaitForExit(120000)) process.Kill();
            return output.Result;
        }
    }

    /// <summary>The lines of the n-th `screen` print (from the end when n is negative).</summary>
    public static string[] Screen(string output, int n = -1)
    {
        var blocks = output.Split("== screen\n").Skip(1).Select(b => b.Split("== end")[0].TrimEnd('\n').Split('\n')).ToList();
        return blocks[n < 0 ? blocks.Count + n : n];
    }

    static void useSave(string save)
    {
        Application.persistentDataPath = save;
        JsonMapper.RegisterExporter<float>((float obj, JsonWriter writer) => { writer.Write(Convert.ToDouble(obj)); });
        JsonMapper.RegisterImporter((double input) => { return Convert.ToSingle(input); });
    }

    /// <summary>
    /// A saved game: rows[y][x] is '.' for an empty cell, R/B/G/Y for a colour, r/b/g/y for an empty cell
    /// carrying a sub item of that colour; queue is the snake's colour queue, next first.
    /// </summary>
    public static void WriteGame(string save, string[] rows, int head_x, int head_y, string queue, char last_color,
        Action<ScoreBoardData> score = null, int last_x = -1, int last_y = -1)
    {
        useSave(save);
        var nodes = new List<HexCellData>();
        for (int y = 0; y < rows.Length; y++)
            for (int x = 0; x < rows[y].Length; x++)
            {
                char c = rows[y][x];
                var cell = new HexCellData { type_tag = c == '.' || char.IsLower(c) ? HexCell.TypeTag.Empty : HexCell.TypeTag.Color };
                if (cell.type_tag == HexCell.TypeTag.Color) cell.color_tag = tag(c);
                cell.has_sub = char.IsLower(c);
                if (cell.has_sub) cell.sub_color_tag = tag(c);
                cell.is_head = x == head_x && y == head_y;
                cell.is_last_head = x == last_x && y == last_y;
                nodes.Add(cell);
            }
        var board = new ScoreBoardData { undo_mark = 38 };
        if (score != null) score(board);
        var data = new HexSnakePlayData { score_board = board, nodes = nodes.ToArray(), color_prepare = queue.Select(tag).ToArray(), last_color = tag(last_color) };
        GameCacheData.Set(new GameCacheData { has_cache = true, gameplay_data = data });
        GameCacheData.Save();
    }

    public static void WriteGlobal(string save, Action<GameGlobalData> change)
    {
        useSave(save);
        GameGlobalData.Set(null);
        change(GameGlobalData.Get());
        GameGlobalData.Save();
    }

    public static HexCell.ColorTag tag(char c)
    {
        return (HexCell.ColorTag)"RBGY".IndexOf(char.ToUpper(c));
    }
}
