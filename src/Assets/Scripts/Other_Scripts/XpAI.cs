/*
 * XP orb. When the player touches its trigger, it plays a sound, adds 1 to Movement.xpcount and
 * deactivates. Some orbs also deactivate on their own after 60 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XpAI : MonoBehaviour
{
    public AudioClip XpPickup;
    public void Start(){
        gameObject.SetActive(true);
        // Only orbs whose x + y is 500 or less get the 60-second timeout; others stay until
        // collected.
        if(gameObject.transform.position.x + gameObject.transform.position.y <= 500){
            StartCoroutine(Destroy(60));
        }
    }
     private void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject.tag == "Player"){
        SoundFXManager.instance.PlaySoundFXClip(XpPickup, transform, 0.2f);
        Movement.xpcount += 1;
        gameObject.SetActive(false);
        }
    }
    private IEnumerator Destroy(float time){
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }

}
