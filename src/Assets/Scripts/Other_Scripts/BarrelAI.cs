/*
 * Each frame, checks whether hits from the attack scripts have brought health to zero or below; if
 * so, it plays a sound, drops XP and deactivates the barrel.
 */
using UnityEngine;

public class BarrelAI : MonoBehaviour
{
    public AudioClip BarrelDestroy;
    public float health = 50f;
    
    
    // Drop XP

    void Update()
    {
        if(health <= 0){
            // Play Destroy SFX
            SoundFXManager.instance.PlaySoundFXClip(BarrelDestroy, transform, 2);
            // LevelCounter / 5 is integer division. At level 12 it adds 2, giving Random.Range(7,
            // 11). The integer overload excludes the max, so this drops 7 to 10 XP.
            Movement.SpawnXP(Random.Range(5 + Movement.LevelCounter / 5, 9 + Movement.LevelCounter / 5), gameObject.transform.position);
            gameObject.SetActive(false);
        }
    }
}
