/*
 * Plays one-shot sounds. It spawns a copy of a prefab AudioSource at the given position, plays the
 * clip, and destroys the copy after the clip's length. Other scripts call it through the static
 * instance.
 */
using UnityEngine;

public class SoundFXManager : MonoBehaviour
{
    public static SoundFXManager instance;
    [SerializeField] private AudioSource soundFXObject;
    private void Awake(){
        // Keeps the first manager that registers; a later one's Awake leaves instance unchanged.
        if(instance == null){
            instance = this;
        }
    
    }
    public void PlaySoundFXClip(AudioClip audioclip, Transform spawn, float volume){
     // spawn in gameobject
     AudioSource audiosource = Instantiate(soundFXObject, spawn.position, Quaternion.identity);
     // assign audioclip
     audiosource.clip = audioclip;
     // assign volume
     audiosource.volume = volume;
     // play sound
     audiosource.Play();
     float clipLength = audiosource.clip.length;
     Destroy(audiosource.gameObject, clipLength);
    }
}
