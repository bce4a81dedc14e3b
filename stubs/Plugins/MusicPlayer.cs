// Stands in for the music player asset's MusicPlayer component (with its nested MusicClip), as the
// jukebox and karaoke screens (JB_CreationPlayList, JB_EditionKaraoke, JB_Finalisation) drive it: a
// list of clips, one current clip played through an AudioSource, and the project's own
// nettoyageClip that empties the player before a new clip is added.
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    [System.Serializable]
    public class MusicClip
    {
        public enum Type { BUILT_IN }

        public string name = "";
        public AudioClip audioClip;
        public AudioType audioType = AudioType.UNKNOWN;
        public Type type = Type.BUILT_IN;
        public bool showContents;
    }

    public AudioSource audioSource;

    public List<MusicClip> musicClips = new List<MusicClip>();

    private int indexClip = -1;

    void Awake()
    {
        Source();
    }

    private AudioSource Source()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
        }
        return audioSource;
    }

    /// <summary>
    /// Moves to the next clip of the list (after the last, back to the first) and loads it in the
    /// AudioSource, stopped.
    /// </summary>
    public void NextMusicClip()
    {
        if (musicClips.Count == 0)
        {
            indexClip = -1;
            return;
        }
        indexClip = (indexClip + 1) % musicClips.Count;
        Source().Stop();
        Source().clip = musicClips[indexClip].audioClip;
    }

    public void PlayAudioClip()
    {
        if (Source().clip != null)
        {
            Source().Play();
        }
    }

    public void StopMusicAudioClip()
    {
        Source().Stop();
    }

    /// <summary>
    /// Stops playback and lets go of every clip (Resources.UnloadUnusedAssets can then free them),
    /// so the next clip added is the one NextMusicClip moves to.
    /// </summary>
    public void nettoyageClip()
    {
        Source().Stop();
        Source().clip = null;
        musicClips.Clear();
        indexClip = -1;
    }
}
