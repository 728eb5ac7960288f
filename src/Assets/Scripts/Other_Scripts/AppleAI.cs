/*
 * Heals the player on contact: plays a pickup sound, adds 30 to the shared Movement.health up to
 * maxhealth, then deactivates the apple.
 */
using UnityEngine;

public class AppleAI : MonoBehaviour
{
    public AudioClip ApplePickup;
    private void OnCollisionEnter2D(Collision2D collision){
        if(collision.gameObject.tag == "Player"){
            SoundFXManager.instance.PlaySoundFXClip(ApplePickup, transform, 0.5f);
            // Example: health 85 with max 100 gives 115, which is at least 100, so health is set
            // to 100.
            if(Movement.health + 30 >= Movement.maxhealth){
                Movement.health = Movement.maxhealth;
            } else {
                Movement.health += 30;
        }
            gameObject.SetActive(false);
    }
}
}
