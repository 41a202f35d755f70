/*
 * Once the player enters its trigger, the pigeon faces away from the player and flies diagonally
 * upward in that direction every frame from then on.
 */
using UnityEngine;

public class PigeonController : MonoBehaviour
{
    public enum direction
    {
        LEFT,
        RIGHT
    }

    public direction current_direction;
    /// <summary>
    /// Set by the trigger and never cleared, so once the flight starts it continues.
    /// </summary>
    private bool active;
    public Animator anim;
    private SpriteRenderer sprite;
    void Start()
    {
        active = false;
        sprite = transform.Find("pigeon_sprite").GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // The sprite is unflipped for LEFT and flipped for RIGHT; the check keeps flipX from being
        // rewritten each frame.
        if (current_direction == direction.LEFT && sprite.flipX)
        {
            sprite.flipX = false;
        }
        else if (current_direction == direction.RIGHT && !sprite.flipX)
        {
            sprite.flipX = true;
        }

        if (active)
        {
            if (current_direction == direction.RIGHT)
            {
                // The step is fixed per frame and not scaled by time: at 60 frames per second this
                // is 3.6 units sideways and 5.4 units up each second.
                transform.position = new Vector3(transform.position.x + 0.06f, transform.position.y + 0.09f, transform.position.z);
            }
            else if (current_direction == direction.LEFT)
            {
                transform.position = new Vector3(transform.position.x - 0.06f, transform.position.y + 0.09f, transform.position.z);
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Pigeon x minus player x above zero means the pigeon is right of the player, so it
            // heads RIGHT; equal x gives LEFT. The player used is the first object found with the
            // Player tag, not necessarily the collider that entered.
            if ((transform.position - GameObject.FindGameObjectWithTag("Player").transform.position).x > 0)
            {
                current_direction = direction.RIGHT;
            }
            else
            {
                current_direction = direction.LEFT;
            }
            active = true;
            anim.SetBool("active", true);
        }
    }
}
