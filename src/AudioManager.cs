/*
 * Plays background music through one shared AudioSource, choosing the clip from the songs list by
 * enum value. Start looks up the source and begins the menu track. The sound settings screen reads
 * and writes music_source volume and sfx_volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public enum song 
    {
        MENU,
        INGAME,
        BOSSFIGHT,
        CHARACTERSELECT
    }

    public song current_song;

    public static AudioManager instance;

    public List<AudioClip> songs;

    public AudioSource music_source;

    [Range(0f, 1f)]
    public float sfx_volume;

    /// <summary>
    /// The first copy registers itself as the shared instance; any later copy destroys its whole
    /// GameObject.
    /// </summary>
    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The source must be fetched before SwitchSong, which plays through it.
        music_source = this.GetComponent<AudioSource>();
        instance.SwitchSong(song.MENU);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each enum value maps to a list position (MENU 0, INGAME 1, BOSSFIGHT 2, CHARACTERSELECT 3),
    /// so songs needs at least four clips in that order; calling it restarts playback even for the
    /// current song.
    /// </summary>
    public void SwitchSong(song song) 
    {
        current_song = song;

        switch (current_song) 
        {
            case song.MENU:
                music_source.clip = songs[0];
                music_source.Play();
                break;
            case song.INGAME:
                music_source.clip = songs[1];
                music_source.Play();
                break;
            case song.BOSSFIGHT:
                music_source.clip = songs[2];
                music_source.Play();
                break;
            case song.CHARACTERSELECT:
                music_source.clip = songs[3];
                music_source.Play();
                break;
        }
    }
}
