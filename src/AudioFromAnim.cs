/*
 * Plays clips from the sound array through the AudioSources on the main camera, choosing a source
 * by index. Index 0 and 1 are background channels, 2 is for one-shot effects, 3 and 4 are
 * replaceable effect channels, and 5 is a loop. The source array is static and filled in every
 * instance's Awake, so all instances share the camera's sources. The SFX preference gates all
 * playback.
 */
using UnityEngine;

public class AudioFromAnim : MonoBehaviour {

    /// <summary>
    /// The array holds the main camera's AudioSources in component order. The code expects at least
    /// six.
    /// </summary>
    private static AudioSource[] mainCamera;

	public AudioClip[] sound;

	void Awake () {
        mainCamera = Camera.main.GetComponents<AudioSource>();
	}

    public void PlayAudioBackground1(int audioToPlay, float volume){
        if(sound != null){
            mainCamera[0].clip = sound[audioToPlay];
            if(PlayerPrefs.GetInt("SFX") ==1){
                mainCamera[0].volume = volume;
            }else{
                mainCamera[0].volume = 0;
            }
            mainCamera[0].Play();
        }
    }

    public void PlayAudioBackground2(int audioToPlay, float volume){
        if(sound != null){
            mainCamera[1].clip = sound[audioToPlay];
            if(PlayerPrefs.GetInt("SFX") ==1){
                mainCamera[1].volume = volume;
            }else{
                mainCamera[1].volume = 0;
            }
            mainCamera[1].Play();
        }
    }

    public void PlayAudioSFX(int audioToPlay, float volume = 1f){
        // Unlike the other channels, this one skips playback entirely when SFX is off.
        if(sound != null && PlayerPrefs.GetInt("SFX") == 1){
            mainCamera[2].PlayOneShot(sound[audioToPlay],volume);
        }
    }

    public void PlayAudioSFX2(int audioToPlay, float volume = 1f){
        if(sound != null){
            mainCamera[3].clip = sound[audioToPlay];
            if(PlayerPrefs.GetInt("SFX") ==1){
                mainCamera[3].volume = volume;
            }else{
                mainCamera[3].volume = 0;
            }
            mainCamera[3].Play();
        }
    }

    /// <summary>
    /// Pitch is only applied while SFX is on. When muted, the previous pitch stays.
    /// </summary>
    public void PlayAudioSFX3(int audioToPlay, float volume,float pitch){
        if(sound != null){
            mainCamera[4].clip = sound[audioToPlay];
            if(PlayerPrefs.GetInt("SFX") ==1){
                mainCamera[4].volume = volume;
                mainCamera[4].pitch = pitch;
            }else{
                mainCamera[4].volume = 0;
            }
            mainCamera[4].Play();
        }
    }

    /// <summary>
    /// The string encodes a clip index digit followed by a volume digit in tenths. For example,
    /// "37" plays sound[3] at 0.7.
    /// </summary>
    public void PlayAnimationAudio(string audioToPlay){
        int _audioToPlay = (int)char.GetNumericValue(audioToPlay[0]);
        float _volume = (float)char.GetNumericValue(audioToPlay[1])/10;
        if(sound != null && PlayerPrefs.GetInt("SFX") == 1){
            mainCamera[2].PlayOneShot(sound[_audioToPlay],_volume);
        }
    }

    public void PlayAudioLoop(int audioToPlay, float volume){
        if(sound != null){
            mainCamera[5].clip = sound[audioToPlay];
            if(PlayerPrefs.GetInt("SFX") ==1){
                mainCamera[5].volume = volume;
            }else{
                mainCamera[5].volume = 0;
            }
            // A loop that is already playing is not restarted. Only its clip and volume are set.
            if(!mainCamera[5].isPlaying){
                mainCamera[5].Play();
            }
        }
    }

    public void StopAudioLoop(){
        if(sound != null){
            mainCamera[5].Stop();
        }
    }
}
