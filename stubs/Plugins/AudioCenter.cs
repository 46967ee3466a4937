// Stand-in for the sound-pool plug-in (AudioCenter): sound files are loaded into a pool by id and
// played by id. Nothing is heard; each played file name is kept in AudioCenter.played.
using System.Collections.Generic;
using UnityEngine;

public static class AudioCenter
{
    /// <summary>File names of the played sounds, in order (cleared by Host.Reset).</summary>
    public static readonly List<string> played = new List<string>();

    static readonly List<string> loaded = new List<string>();

    static AudioCenter()
    {
        Host.OnReset += () =>
        {
            played.Clear();
            loaded.Clear();
        };
    }

    /// <summary>Puts the file in the pool and returns its id.</summary>
    public static int loadSound(string file)
    {
        loaded.Add(file);
        return loaded.Count - 1;
    }

    /// <summary>Plays the sound of that id; an id that was not loaded plays nothing.</summary>
    public static void playSound(int id)
    {
        if (id >= 0 && id < loaded.Count)
            played.Add(loaded[id]);
    }
}
