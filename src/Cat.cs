/*
 * Drives the player character. The cat floats without gravity until the first tap; after that the
 * arrow keys, or the public JumpLeft and JumpRight, launch it, with up to two jumps. Landing on a
 * Figure parents the cat to that figure, turns gravity off, turns the cat to the contact normal
 * and tints it in the figure's color. While the cat is grounded, it is pinned to its saved local
 * pose every frame. Jumping unparents the cat and makes the last figure's collider a trigger so
 * the cat can leave through it; DisableTrigger later makes that collider solid again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cat : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer mySprite;
    [SerializeField]
    private Vector3 velocity;
    [SerializeField]
    private TrailRenderer tail;
    [SerializeField]
    private ParticleSystem jumpParticles;
    [SerializeField]
    private GameObject tapScreen;

    public float jumpForce;
    public float sideForce;
    private int jumpCount;
    private bool grounded;
    /// <summary>
    /// This stays true until the first mouse press, and gravity stays at zero while it is set.
    /// </summary>
    private bool freeze = true;
    private bool onTrigger;
    public static bool jili;
    public static bool jili2;
    private Vector3 lastPos;
    private Vector3 startPos;
    private Quaternion lastRot;

    private Rigidbody2D myRB;
    private GameObject lastFigure;
    private Animator animator;
    void Start()
    {
        startPos = transform.position;
        myRB = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
        tapScreen = GameObject.Find("Tap Screen");

        myRB.gravityScale = 0;


    }

    void Update()
    {
        // The first press starts the fall with gravity 8 and hides the tap prompt; later presses
        // skip this block.
        if(Input.GetMouseButtonDown(0) && freeze)
        {
            myRB.gravityScale = 8;
            freeze = false;
            tapScreen.SetActive(false);
        }

        velocity = transform.InverseTransformDirection(myRB.velocity);
        Movement();

        animator.SetBool("grounded", grounded);

    }

    private void Movement()
    {
        // This condition can hold for several frames in a row, so several coroutines may start.
        // Each one checks the same condition again after 0.1 s.
        if(!grounded && !onTrigger && lastFigure != null)
        {
            StartCoroutine(DisableTrigger());
        }

        // jumpCount also starts at 0, so no jump works before the first landing or Respawn sets it
        // to 2.
        if(jumpCount == 0)
        {
            tail.material.color = Color.white;
            mySprite.color = Color.white;
        }

        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            JumpLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            JumpRight();
        }

        // The local pose saved on landing is applied again here, which keeps the cat on the same
        // spot of the figure while the figure moves or rotates.
        if(grounded)
        {
            transform.localPosition = lastPos;
            transform.localRotation = lastRot;
        }
    }

    private void PrepareToJump()
    {
        transform.parent = null;
        if(lastFigure != null)
        {
            // Making the figure a trigger lets the cat pass through it on the way up instead of
            // landing on it again at once.
            lastFigure.GetComponent<Collider2D>().isTrigger = true;
        }

        grounded = false;
        myRB.gravityScale = 8;
        transform.localRotation = Quaternion.identity;

        animator.SetTrigger("startJump");

        FindObjectOfType<SoundPlayer>().PlaySound("jump");

        jumpParticles.Play();

        // The velocity is zeroed so that each jump starts from rest, and the AddForce that follows
        // gives the same push every time.
        myRB.velocity = Vector2.zero;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Figure")
        {
            mySprite.color = collision.gameObject.GetComponent<Figure>().FigureColor;
            tail.material.color = collision.gameObject.GetComponent<Figure>().FigureColor;

            grounded = true;
            myRB.gravityScale = 0;
            // Only the first contact point is used: its normal becomes the cat's up direction.
            ContactPoint2D contact = collision.contacts[0];
            Quaternion targetRot = Quaternion.FromToRotation(Vector3.up, contact.normal);
            transform.rotation = targetRot;
            gameObject.transform.SetParent(collision.gameObject.transform);
            // These are saved after parenting, so they are relative to the figure; Movement
            // applies them again on every grounded frame.
            lastPos = transform.localPosition;
            lastRot = transform.localRotation;
            lastFigure = collision.gameObject;
            jumpCount = 2;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        onTrigger = true;
    }



    private void OnTriggerExit2D(Collider2D collision)
    {
        onTrigger = false;
    }

    /// <summary>
    /// The 0.1 s delay gives the cat time to get clear. The condition is checked again because the
    /// cat may have landed, or entered a trigger, in the meantime.
    /// </summary>
    IEnumerator DisableTrigger()
    {
        yield return new WaitForSeconds(0.1f);
        if (!grounded && !onTrigger && lastFigure != null)
        {
            lastFigure.GetComponent<Collider2D>().isTrigger = false;
        }
    }

    public void JumpLeft()
    {
        // No jump is allowed once GameManager reports a win.
        if(jumpCount > 0 && !FindObjectOfType<GameManager>().playerWon)
        {
            PrepareToJump();
            transform.localScale = new Vector3(-1, 1, 1);
            myRB.AddForce(new Vector2(-sideForce, jumpForce));
            jumpCount--;
        }
    }

    public void JumpRight()
    {
        if (jumpCount > 0 && !FindObjectOfType<GameManager>().playerWon)
        {
            PrepareToJump();
            transform.localScale = new Vector3(1, 1, 1);
            myRB.AddForce(new Vector2(sideForce, jumpForce));
            jumpCount--;
        }
    }

    /// <summary>
    /// Moves the cat back to its start point with zero velocity and two jumps; the parent, the
    /// grounded flag and the gravity are not changed here.
    /// </summary>
    public void Respawn()
    {
        transform.position = startPos;
        myRB.velocity = Vector2.zero;
        jumpCount = 2;
    }
}
