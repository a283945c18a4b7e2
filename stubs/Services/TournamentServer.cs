// Stand-in for the tournament server: it keeps each tournament's league on this machine, in
// Application.persistentDataPath/tournaments/<tournament id>.json. The league's other players and
// their scores come from Services/tournament_league.json; a player enrolls, then posts the scores
// the standings are ranked by.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class TournamentServer
{
    #region Classes

    public class Entry
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public double Score { get; set; }
    }

    #endregion

    #region Constants

    private const string FOLDER = "tournaments";
    private const string LEAGUE_FILE = "tournament_league.json";

    #endregion

    #region Methods

    /// <summary>
    /// Joins the league of the tournament with a score of 0; joining again renames the player.
    /// </summary>
    public static void enroll(string tournament_id, string user_id, string user_name)
    {
        List<Entry> entries = load(tournament_id);
        if (entries.Count == 0)
            entries = read_league();

        Entry entry = entries.Find(x => x.Id == user_id);
        if (entry == null)
        {
            entry = new Entry { Id = user_id, Score = 0d };
            entries.Add(entry);
        }
        entry.Name = user_name;

        save(tournament_id, entries);
        Debug.Log(string.Format("TournamentServer: {0} ({1}) enrolled in {2}", user_name, user_id, tournament_id));
    }

    /// <summary>
    /// Only an enrolled player's score is kept.
    /// </summary>
    public static void post_score(string tournament_id, string user_id, double score)
    {
        List<Entry> entries = load(tournament_id);
        Entry entry = entries.Find(x => x.Id == user_id);
        if (entry == null || entry.Score == score)
            return;

        entry.Score = score;
        save(tournament_id, entries);
    }

    /// <summary>
    /// The league's players, highest score first; empty when no one here enrolled.
    /// </summary>
    public static List<Entry> get_standings(string tournament_id)
    {
        List<Entry> entries = load(tournament_id);
        entries.Sort((x, y) => y.Score.CompareTo(x.Score));
        return entries;
    }

    private static string get_path(string tournament_id)
    {
        return Path.Combine(Application.persistentDataPath, FOLDER, tournament_id + ".json");
    }

    private static List<Entry> load(string tournament_id)
    {
        string path = get_path(tournament_id);
        return File.Exists(path) ? JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(path)) : new List<Entry>();
    }

    private static void save(string tournament_id, List<Entry> entries)
    {
        string path = get_path(tournament_id);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonSerializer.Serialize(entries));
    }

    private static List<Entry> read_league()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Services", LEAGUE_FILE);
        return File.Exists(path) ? JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(path)) : new List<Entry>();
    }

    #endregion
}
