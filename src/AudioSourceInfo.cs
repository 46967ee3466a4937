using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif


public class AudioSourceInfo
{
    public int ID;
    public bool IsStop;
    public float Volume;
    public AudioSource bgmSource;

    public AudioSourceInfo(int id, bool isStop, float volume, AudioSource source)
    {
        ID = id;
        IsStop = isStop;
        Volume = volume;
        bgmSource = source;
    }
}
