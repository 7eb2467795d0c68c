/*
 * Groups public Unity audio sources and publishes the component through a static reference so
 * other code can stop the main background track.
 */
using UnityEngine;

public class SoundsController : MonoBehaviour
{
    public AudioSource goal;
    public AudioSource kick;
    public AudioSource firekick;
    public AudioSource click;
    public AudioSource mainBg;
    public AudioSource menuMusicBg;

    /// <summary>
    /// Null until an Awake runs; each later Awake overwrites it, so the last instance to wake wins.
    /// </summary>
    public static SoundsController instance;

    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        
    }

    public void StopMain()
    {
        mainBg.Stop();
    }
}
