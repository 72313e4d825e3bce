/*
 * Counts kills per killer name and prey name in a nested dictionary, and mirrors every count as a
 * text line in viewKills. IncreaseKill and GetKillCount both create a zero entry first, so an
 * unknown pair reads 0 and gains an entry. Before Awake has run, IncreaseKill does nothing and
 * GetKillCount returns 0.
 */
using System;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class KillManager : MonoBehaviour
{

    public static KillManager Instance = null;


    Dictionary<string, Dictionary<string, int>> Kills;
    public List<string> viewKills;

    void Awake()
    {
        Kills = new Dictionary<string, Dictionary<string, int>>();
        viewKills = new List<string>();
        Instance = this;
    }

    void Start()
    {
    }

    public void IncreaseKill(string killer, string prey)
    {
        if (Kills == null)
            return;

        CheckOrAddKill(killer, prey);

        // The entry surely exists here, because CheckOrAddKill ran just before.
        Kills[killer][prey] = Kills[killer][prey] + 1;
        UpdateViewKills();
    }

    void UpdateViewKills()
    {
        // The list is rebuilt from scratch on every change, with one line per pair, for example
        // "Kill: A -> B : 2".
        viewKills.Clear();
        foreach (KeyValuePair<string, Dictionary<string, int>> entry in Kills)
        {
            foreach (KeyValuePair<string, int> e in entry.Value)
            {
                viewKills.Add("Kill: " + entry.Key + " -> " + e.Key + " : " + e.Value);
            }
        }
    }

    void CheckOrAddKill(string killer, string prey)
    {
        if (Kills == null)
            return;

        if (!Kills.ContainsKey(killer))
        {
            Kills.Add(killer, new Dictionary<string, int>());
        }
        if (!Kills[killer].ContainsKey(prey))
        {
            Kills[killer].Add(prey, 0);
        }
    }
    public int GetKillCount(string killer, string prey)
    {
        if (Kills == null)
            return 0;

        CheckOrAddKill(killer, prey);
        return Kills[killer][prey];
    }
}
