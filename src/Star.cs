/*
 * A pickup that chases the player once the player enters its trigger, covering 35% of the
 * remaining distance each frame (4 units becomes 2.6, then 1.69). Within 0.5 units it plays a
 * sound, adds a star, spawns the explosion and destroys itself.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    [SerializeField]
    private GameObject explosion;
    private Transform target;

    private void Update()
    {
        if(target != null)
        {
            MoveToTarget();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            target = collision.transform;
        }
    }

    private void MoveToTarget()
    {
        transform.position = Vector2.Lerp(transform.position, target.position, 0.35f);

        if (Vector2.Distance(transform.position, target.position) < 0.5f)
        {
            FindObjectOfType<SoundPlayer>().PlaySound("star");
            FindObjectOfType<GameManager>().stars++;
            Instantiate(explosion, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }


}
