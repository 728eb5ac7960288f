/*
 * Orb hit handling. On hitting an object tagged "LootBox" or "BigLootBox", it plays a sound and
 * subtracts OrbitDamage * Movement.crit() from that barrel's health. It then starts
 * Movement.DamageTaken on the barrel, and the barrel's own Update handles its destruction.
 */
using UnityEngine;

public class BaseAttackAI : MonoBehaviour
{
    public AudioClip LootBoxDamage;
    public AudioClip BigLootBoxDamage;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "LootBox")
        {
            // Play Loot Box Hurt SFX
            SoundFXManager.instance.PlaySoundFXClip(LootBoxDamage, transform, 1);
            // The tag picks which component to fetch: BarrelAI for "LootBox", RareBarrelAI for
            // "BigLootBox".
            BarrelAI barrel = collision.gameObject.GetComponent<BarrelAI>();
            barrel.health -= AttackController.OrbitDamage * Movement.crit();
            Debug.Log(barrel.health);
            // This coroutine runs on the orb, so it stops if the orb is deactivated.
            StartCoroutine(Movement.DamageTaken(collision.gameObject));
            
        }
        if(collision.gameObject.tag == "BigLootBox")
        {
            // Play Loot Box Hurt SFX
            SoundFXManager.instance.PlaySoundFXClip(BigLootBoxDamage, transform, 0.5f);
            RareBarrelAI barrel = collision.gameObject.GetComponent<RareBarrelAI>();
            barrel.health -= AttackController.OrbitDamage * Movement.crit();
            Debug.Log(barrel.health);
            StartCoroutine(Movement.DamageTaken(collision.gameObject));
            
        }
    }
}
