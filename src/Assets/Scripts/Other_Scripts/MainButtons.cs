/*
 * Main menu actions. StartGame counts the run and resets the static stats in Movement, Upgrading,
 * AttackController and the map decorations to starting values. It then loads the "Loading" scene,
 * so a new run does not carry over values from the last one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MainButtons : MonoBehaviour
{
    
    public GameObject UpdateInfo1;
    public TMP_Text gamestart;
    /// <summary>
    /// Static, so it survives scene loads and counts runs started while the app is open.
    /// </summary>
    public static int plays;

    /// <summary>
    /// After at least one earlier run, relabels the start button and sets its font size to 15.
    /// </summary>
    void Start(){
        if(plays > 0){
        gamestart.SetText("Start New Game");
        gamestart.fontSize = 15;
        }
    }

    public void StartGame(){
        plays += 1;
        // Movement
        Movement.speed = 9f;
        Movement.health = 100;
        Movement.maxhealth = 100;
        Movement.critmultiplier = 2;
        Movement.critchance = 1;
        Movement.regen = 1;
        Movement.defence = 0;
        // Upgrades
        Upgrading.MakeArrayZero();
        
        // AttackController
        
        AttackController.DaggerDirection = 0;
        // Level 0 keeps AttackController's dagger and shot coroutines polling without firing until
        // something raises the level.
        AttackController.DaggerLevel = 0;
        AttackController.DaggerDamage = 3;
        AttackController.DaggerAmount = 3;
        AttackController.DaggerCooldown = 2.5f;
        AttackController.DaggerSpeed = 16f;
        
        AttackController.OrbitDamage = 10;
        AttackController.OrbitSpeed = 4f;
        AttackController.OrbitDistance = 1.8f;
        
        AttackController.ShotLevel = 0;
        AttackController.ShotDamage = 30;
        AttackController.ShotAmount = 2;
        AttackController.ShotCooldown = 8f;
        AttackController.ShotSpeed = 22f;
        
        // Map
        System.Array.Clear(NdMapGenerator.Decorations, 0, NdMapGenerator.Decorations.Length);
        
        
        Movement.xpcount = 0;
        // Barrel XP formulas divide LevelCounter by 5, so levels 1 to 4 add nothing to the drop
        // range.
        Movement.LevelCounter = 1;
        SceneManager.LoadScene("Loading", LoadSceneMode.Single);
    }

    public void ExitGame(){
        Application.Quit();
    }

    public void ShowUpdateInfo(){
        if(!UpdateInfo1.activeSelf){
        UpdateInfo1.SetActive(true);
        } else {
            UpdateInfo1.SetActive(false);
        }

    }
}
