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

    public AudioSourceInfo(int x, bool y, float z, AudioSource source)
    {
        ID = x;
        IsStop = y;
        Volume = z;
        bgmSource = source;
    }
}
