/*
 * Runs the player's three attacks from static stats that other scripts change. Three orbs circle
 * the player each frame. A dagger coroutine fires volleys in a pattern chosen by
 * Upgrading.upg[3,5], and a shot coroutine fires projectiles in random directions. Start hides the
 * shot template and the extra orbs, launches both coroutines, then turns on the second and third
 * orb paths half a second apart. Each dagger or shot moves through a chain of restarted coroutines
 * that ends when DestroyObj deactivates it after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackController : MonoBehaviour
{   
    // Attacks
    public GameObject player;
    /// <summary>
    /// Templates copied with Instantiate for each dagger and shot.
    /// </summary>
    public GameObject dagger;
    public GameObject shot;

    // Orbits
    private bool StartOrb1;
    /// <summary>
    /// Start sets these after 0.5 and 1 second, so each later orb begins its circle later. With
    /// OrbitSpeed 4, each trails the previous one by about 2 radians.
    /// </summary>
    private bool StartOrb2;
    public GameObject BaseAttack1;
    public GameObject BaseAttack2;
    public GameObject BaseAttack3;

    // Orbit Values
    private float angle1;
    private float angle2;
    private float angle3;


    // Attack Stats
    public static int DaggerLevel = 0;
    public static float DaggerDamage = 3;
    public static float DaggerAmount = 3;
    public static float DaggerCooldown = 2.5f;
    public static float DaggerSpeed = 16f;
    
    /// <summary>
    /// Set by DaggerAttack to the number of daggers fired per volley step: 1, 2, 3, 4 or 8.
    /// </summary>
    public static float DaggerDirection = 0;

    public static float OrbitDamage = 10;
    public static float OrbitSpeed = 4f;
    public static float OrbitDistance = 1.8f;

    public static int ShotLevel = 0;
    public static float ShotDamage = 30;
    public static float ShotAmount = 2;
    public static float ShotCooldown = 8f;
    public static float ShotSpeed = 22f;

    

    void Update()
    {
        BaseAttack();
    }

    /// <summary>
    /// Unity runs a Start that returns IEnumerator as a coroutine, so the waits below do not block.
    /// </summary>
    IEnumerator Start(){
        shot.SetActive(false);
        BaseAttack2.SetActive(false);
        BaseAttack3.SetActive(false);
        StartCoroutine(DaggerAttack());
        StartCoroutine(ShotAttack());
        yield return new WaitForSeconds(0.5f);
        StartOrb1 = true;
        yield return new WaitForSeconds(0.5f);
        StartOrb2 = true;
    }

    public IEnumerator DaggerAttack(){
        yield return new WaitForSeconds(0.5f);
        // While DaggerLevel is 0, the loop is skipped and the coroutine restarts itself, checking
        // again every 0.5 seconds. Once a level is set, the while loop never exits.
        if(DaggerLevel != 0){
        while(true){
        // DaggerAmount counts volley steps, not daggers. For example, amount 3 with upg[3,5] = 2
        // fires 3 steps of 3 daggers, 9 in all, 0.08 seconds apart, then waits DaggerCooldown.
        for(int i = 1; i <= DaggerAmount; i++){
            // upg[3,5] picks the pattern; a value outside 0 to 4 fires nothing in that step.
            if(Upgrading.upg[3,5] == 0){
                DaggerDirection = 1;
                DaggerGo(dagger, 1, 0);
            }
            if(Upgrading.upg[3,5] == 1){
                DaggerDirection = 2;
                DaggerGo(dagger, 1, 0);
                DaggerGo(dagger, -1, 0);
            }
            if(Upgrading.upg[3,5] == 2){
                DaggerDirection = 3;
                // Two daggers angle down-left and down-right and one goes straight up;
                // RotateDagger has matching angles for ±0.75.
                DaggerGo(dagger, 0.75f, -1);
                DaggerGo(dagger, -0.75f, -1);
                DaggerGo(dagger, 0, 1);
            }
            if(Upgrading.upg[3,5] == 3){
                DaggerDirection = 4;
                DaggerGo(dagger, 1, 0);
                DaggerGo(dagger, -1, 0);
                DaggerGo(dagger, 0, 1);
                DaggerGo(dagger, 0, -1);
            }
            if(Upgrading.upg[3,5] == 4){
                DaggerDirection = 8;
                DaggerGo(dagger, 1, 0);
                DaggerGo(dagger, -1, 0);
                DaggerGo(dagger, 0, 1);
                DaggerGo(dagger, 0, -1);
                DaggerGo(dagger, 1, 1);
                DaggerGo(dagger, -1, -1);
                DaggerGo(dagger, -1, 1);
                DaggerGo(dagger, 1, -1);
            }
            yield return new WaitForSeconds(0.08f);
        }
        yield return new WaitForSeconds(DaggerCooldown);
    }
    }
    StartCoroutine(DaggerAttack());
    }
    /// <summary>
    /// Copies the template, turns it to face its direction, schedules its deactivation after 1
    /// second, then places and launches it.
    /// </summary>
    public void DaggerGo(GameObject obj, float x, float y){
        GameObject go = Instantiate(obj);
        go = RotateDagger(go, x, y);
        StartCoroutine(DestroyObj(go, 1));
        StartDagger(go, x, y);
    }

    /// <summary>
    /// Maps each direction DaggerAttack uses to a fixed z angle; any other pair keeps the copy's
    /// current rotation. Exact float comparison matches because callers pass these same literals.
    /// </summary>
    public GameObject RotateDagger(GameObject obj, float x, float y){
        Vector3 direction = obj.transform.rotation.eulerAngles;
        if(x==1 && y==0){
            direction.z=-45;
        }
        if(x==-1 && y==0){
            direction.z=135;
        }
        if(x==0 && y==1){
            direction.z=45;
        }
        if(x==0 && y==-1){
            direction.z=-135;
        }
        if(x==1 && y==-1){
            direction.z=270;
        }
        if(x==-1 && y==-1){
            direction.z=180;
        }
        if(x==1 && y==1){
            direction.z=0;
        }
        if(x==-1 && y==1){
            direction.z=90;
        }
        if(x==0.75f && y==-1){
            direction.z=250;
        }
        if(x==-0.75f && y==-1){
            direction.z=200;
        }
        obj.transform.rotation = Quaternion.Euler(direction);
        return obj;
    }

    public void StartDagger(GameObject obj, float x, float y){
        Vector3 pos = player.transform.position;
        // Starts 1.3 units from the player along (x, y). Diagonals such as (1, 1) are not
        // normalized, so they start about 1.84 units out and move √2 times faster.
        pos.x = pos.x + x * 1.3f;
        pos.y = pos.y + y * 1.3f;
        pos.z = -0.6f;
        obj.transform.position = pos;
        obj.SetActive(true);
        StartCoroutine(DaggerMove(obj, x, y));
    }
    /// <summary>
    /// Moves one step, then waits. WaitForSeconds(0.001) resumes on a later frame, so the dagger
    /// moves about once per frame by DaggerSpeed * deltaTime. Each step starts a new coroutine, and
    /// the chain stops once the dagger is inactive.
    /// </summary>
    public IEnumerator DaggerMove(GameObject obj, float x, float y){
        Vector3 pos = obj.transform.position;
        pos.x = pos.x + (DaggerSpeed * Time.deltaTime) * x;
        pos.y = pos.y + (DaggerSpeed * Time.deltaTime) * y;
        obj.transform.position = pos;
        yield return new WaitForSeconds(0.001f);
        if(obj.activeSelf){
        StartCoroutine(DaggerMove(obj, x, y));
        }
    }

    // Dagger End

    // Orb Attack Start

    public void BaseAttack(){
         // The first orb always moves; the other two move only after Start sets their flags.
         BaseAttackCircle1();
          if(StartOrb1 == true){
             BaseAttackCircle2();
             }
          if(StartOrb2 == true){
             BaseAttackCircle3();
             }
    }

    /// <summary>
    /// Puts the orb on a circle of radius OrbitDistance around the player. At angle 0 with default
    /// stats it sits 1.8 units to the right.
    /// </summary>
    private void BaseAttackCircle1(){
         angle1 += OrbitSpeed * Time.deltaTime;
         float x = Mathf.Cos(angle1) * OrbitDistance;
         float y = Mathf.Sin(angle1) * OrbitDistance;
         BaseAttack1.transform.position = new Vector3(player.transform.position.x + x, player.transform.position.y + y, -0.6f);
    }
    private void BaseAttackCircle2(){
        // Turns the orb on only when upg[2,4] is exactly 1. It is never turned off here, and it is
        // positioned whether or not it is visible.
        if(Upgrading.upg[2,4] == 1){
        BaseAttack2.SetActive(true);
        }
        angle2 += OrbitSpeed * Time.deltaTime;
        float x = Mathf.Cos(angle2) * OrbitDistance;
        float y = Mathf.Sin(angle2) * OrbitDistance;
        BaseAttack2.transform.position = new Vector3(player.transform.position.x + x, player.transform.position.y + y, -0.6f);
    }
    private void BaseAttackCircle3(){
        // Shown only when upg[2,4] is exactly 2.
        if(Upgrading.upg[2,4] == 2){
        BaseAttack3.SetActive(true);
        }
        angle3 += OrbitSpeed * Time.deltaTime;
        float x = Mathf.Cos(angle3) * OrbitDistance;
        float y = Mathf.Sin(angle3) * OrbitDistance;
        BaseAttack3.transform.position = new Vector3(player.transform.position.x + x, player.transform.position.y + y, -0.6f);
    }

    /// <summary>
    /// Polls like DaggerAttack while ShotLevel is 0, then loops forever. Each round fires
    /// ShotAmount shots at once from the player, each with a random z rotation, then waits
    /// ShotCooldown.
    /// </summary>
    public IEnumerator ShotAttack(){
        yield return new WaitForSeconds(0.5f);
        if(ShotLevel != 0){
        while(true){
        for(int i = 1; i <= ShotAmount; i++){
            GameObject obj = Instantiate(shot);
            obj.transform.position = player.transform.position;
            float rand = Random.Range(0f, 360f);
            Quaternion targetRotation = Quaternion.Euler(0, 0, rand);
            obj.transform.rotation = targetRotation;
            obj.SetActive(true);
            StartCoroutine(DestroyObj(obj, 1));
            StartCoroutine(MoveShot(obj));
        }
        yield return new WaitForSeconds(ShotCooldown);
    }
    }
    StartCoroutine(ShotAttack());
    }
    /// <summary>
    /// Moves along the shot's local up axis, which its random z rotation sets; it steps once per
    /// frame like DaggerMove.
    /// </summary>
    public IEnumerator MoveShot(GameObject obj){
        obj.transform.position = obj.transform.position + obj.transform.up * ShotSpeed * Time.deltaTime;
        yield return new WaitForSeconds(0.001f);
        if(obj.activeSelf){
        StartCoroutine(MoveShot(obj));
        }
    }

    /// <summary>
    /// Deactivates rather than destroys; the move chains stop on the activeSelf check.
    /// </summary>
    public IEnumerator DestroyObj(GameObject obj, float time){
        yield return new WaitForSeconds(time);
        obj.SetActive(false);
    }
}
