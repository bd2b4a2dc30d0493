/*
 * A platform the cat can land on. The first collision of any kind activates it just once: it swaps
 * the sprite, shows the particles, lowers GameManager.figures by one and adds score. Cat turns
 * this collider into a trigger while jumping away, and leaving either the trigger or the contact
 * makes it solid again.
 */
using UnityEngine;

public class Figure : MonoBehaviour
{
    [SerializeField]
    private Sprite activeSprite;
    [SerializeField]
    private GameObject particles;
    [SerializeField]
    private Color figureColor;

    private bool isActivated;
    private SoundPlayer soundPlayer;

    private void Start()
    {
        soundPlayer = FindObjectOfType<SoundPlayer>();
    }

    public Color FigureColor
    {
        get { return figureColor; }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GetComponent<Collider2D>().isTrigger = false;
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        GetComponent<Collider2D>().isTrigger = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(!isActivated)
        {
            soundPlayer.PlaySound("figure");
            isActivated = true;
            GetComponent<SpriteRenderer>().sprite = activeSprite;
            if(particles != null)
            {
                particles.SetActive(true);
            }
            FindObjectOfType<GameManager>().figures--;

            // A player contact earns 15, the same per-figure amount GameManager uses for maxScore.
            // Any other collider earns 20 and raises maxScore by 5, so with 4 figures it counts 20
            // out of 65.
            if(collision.gameObject.tag == "Player")
            {
                FindObjectOfType<GameManager>().score += 15;
            }
            else
            {
                FindObjectOfType<GameManager>().score += 20;
                FindObjectOfType<GameManager>().maxScore += 5;
            }
        }
    }
}
