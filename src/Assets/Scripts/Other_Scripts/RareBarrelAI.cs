/*
 * Rarer barrel with 100 health. Once hits bring health to zero or below, it plays a sound, drops a
 * large amount of XP and deactivates itself.
 */
using UnityEngine;

public class RareBarrelAI : MonoBehaviour
{
    public AudioClip BarrelDestroy;
    [SerializeField]public float health = 100f;
    
    
    // Drop XP

    void Update()
    {
        if(health <= 0){
            // Play Destroy SFX
            SoundFXManager.instance.PlaySoundFXClip(BarrelDestroy, transform, 1);
            // Example: at LevelCounter 10 both bounds gain 2, so Random.Range(42, 52) drops 42 to
            // 51 XP.
            Movement.SpawnXP(Random.Range(40 + Movement.LevelCounter / 5, 50 + Movement.LevelCounter / 5), gameObject.transform.position);
            gameObject.SetActive(false);
        }
    }
}
