/*
 * When a Player-tagged collider enters this trigger, it asks GameManager to begin losing and plays
 * the death sound.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            FindObjectOfType<GameManager>().TryToLose();
            FindObjectOfType<SoundPlayer>().PlaySound("death");
        }
    }
}
