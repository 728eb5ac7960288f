/*
 * Handles in-game UI buttons. It shows or hides an info panel and toggles pause by setting
 * Time.timeScale and showing or hiding two overlay objects, with a different sound for each
 * direction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Button : MonoBehaviour
{
    
    public GameObject Info;
    public GameObject PauseAura;
    public GameObject BackroundBlack;
    public AudioClip Select;
    public AudioClip Unpause;
    /// <summary>
    /// Chooses which branch PauseGame takes; it starts false, so the first press pauses.
    /// </summary>
    private bool IsPaused;
    
    public void Start()
    {
        Info.SetActive(false);
        PauseAura.SetActive(false);
    }
    public void ToggleInfo()
    {
        if(!Info.activeSelf){
        Info.SetActive(true);
    }
    else{
        Info.SetActive(false);
    }
    }

    public void CloseGame(){
        // Time.timeScale is global, so it is reset to 1 before leaving; otherwise the loaded scene
        // would start frozen after a pause.
        Time.timeScale = 1;
        SceneManager.LoadScene("Main Screen");

    }

    public void PauseGame(){
        
        if(!IsPaused){
            SoundFXManager.instance.PlaySoundFXClip(Select, transform, 0.5f);
            Time.timeScale = 0;
            IsPaused = true;
            PauseAura.SetActive(true);
            BackroundBlack.SetActive(true);
            
        } else {
            SoundFXManager.instance.PlaySoundFXClip(Unpause, transform, 0.5f);
            Time.timeScale = 1;
            IsPaused = false;
            PauseAura.SetActive(false);
            BackroundBlack.SetActive(false);
        }
        
       
    }
    

}
