/*
 * Power shot hit handling through a trigger, so the shot is not stopped by what it hits. On
 * entering a "LootBox" or "BigLootBox", it plays a sound, subtracts ShotDamage * Movement.crit()
 * from that barrel's health, and starts Movement.DamageTaken on it.
 */
using UnityEngine;

public class PowerShotAttackAI : MonoBehaviour
{
    public AudioClip LootBoxDamage;
    public AudioClip BigLootBoxDamage;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if(collision.gameObject.tag == "LootBox")
        {
           // Play Loot Box Hurt SFX
            SoundFXManager.instance.PlaySoundFXClip(LootBoxDamage, transform, 1);
            
            // The tag picks the component: BarrelAI for "LootBox", RareBarrelAI for "BigLootBox".
            BarrelAI barrel = collision.gameObject.GetComponent<BarrelAI>();
            barrel.health -= AttackController.ShotDamage * Movement.crit();
            Debug.Log(barrel.health);
            // Runs on this shot, which DestroyObj deactivates after one second, so that
            // deactivation stops the coroutine.
            StartCoroutine(Movement.DamageTaken(collision.gameObject));
        }
        if(collision.gameObject.tag == "BigLootBox")
        {
            // Play Loot Box Hurt SFX
            SoundFXManager.instance.PlaySoundFXClip(BigLootBoxDamage, transform, 0.5f);

            RareBarrelAI barrel = collision.gameObject.GetComponent<RareBarrelAI>();
            barrel.health -= AttackController.ShotDamage * Movement.crit();
            Debug.Log(barrel.health);
            StartCoroutine(Movement.DamageTaken(collision.gameObject));
        }
    }
}
