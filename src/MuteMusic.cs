/*
 * Keeps background music matched to GeneralInfo.musicOn and, when continueFromLastPos is set,
 * carries the song index and playback position across scenes through GeneralInfo. Start resumes or
 * picks a song, and Update pauses, resumes or replaces a finished clip. Update also saves
 * audio.time every frame so the next instance can seek to it.
 */
using UnityEngine;

public class MuteMusic : MonoBehaviour {
	public AudioClip[] clips;
    private bool wasPlaying;
    public bool continueFromLastPos = true;

	void Start () {
        if (GeneralInfo.musicOn && !audio.isPlaying)
        {
            if(continueFromLastPos)
            {
                // A saved position of exactly zero counts as a fresh start, so a random song is
                // chosen instead of resuming.
                if (GeneralInfo.audioLastTime == 0)
                {
                    GeneralInfo.currentSong = Random.Range(0, clips.Length);
                }
                if (clips.Length > 0) 
                    audio.clip = clips[GeneralInfo.currentSong];
            }
            audio.Play();
            if(continueFromLastPos)
            {
                audio.time = GeneralInfo.audioLastTime;
            }
        }
        if (!GeneralInfo.musicOn && audio.isPlaying)
        {
            audio.Pause();
        }
	}

	void Update () {
        // wasPlaying holds the previous frame's state, so this branch runs only when a clip
        // stopped on its own while music stayed on.
        if (wasPlaying && !audio.isPlaying && GeneralInfo.musicOn && continueFromLastPos)
        {
            int newSong = Random.Range(0, clips.Length);
            while (newSong == GeneralInfo.currentSong && clips.Length > 1)
            {
                newSong = Random.Range(0, clips.Length);
            }
            GeneralInfo.currentSong = newSong;
            audio.clip = clips[GeneralInfo.currentSong];
            audio.Play();
        }
        else if (GeneralInfo.musicOn && !audio.isPlaying)
        {
            audio.Play();
        }
        if (!GeneralInfo.musicOn && audio.isPlaying)
        {
            audio.Pause();
        }

        if(continueFromLastPos)
        {
            GeneralInfo.audioLastTime = audio.time;
        }
        if (audio.isPlaying)
        {
            wasPlaying = true;
        }
        else
        {
            wasPlaying = false;
        }
	}
}
