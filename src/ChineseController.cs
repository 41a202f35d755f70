/*
 * Runs a boss fight as a state machine. Each frame Update faces the boss toward the player and,
 * for the current boss_action, starts at most one coroutine, guarded by a can_ flag that the
 * coroutine sets back when it ends. The normal cycle is a jump, then one takeout throw, then
 * another jump. DAMAGED is only entered by writing current_action from outside, since no method
 * here assigns it; Damage then removes one of five health points and moves on to a jump throw.
 * Reaching zero health stops every coroutine and runs Defeated once, guarded by dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ChineseController : Enemy
{
    public enum direction
    {
        LEFT,
        RIGHT,
    }
    public enum boss_action
    {
        JUMPING,
        ATTACKING,
        JUMP_ATTACKING,
        DAMAGED,
        NONE
    }
    public direction current_direction;
    public boss_action current_action;
    public boss_action interrupted_action;
    public bool can_jump;
    public bool can_take_damage;
    public bool can_attack;
    public bool can_jump_attack;
    private Rigidbody2D rb;
    public float jump_force;
    private int health;
    private int number_of_attacks;
    public GameObject takeout_prefab;

    private AudioSource audio_source;
    public AudioClip damage;
    public AudioClip death;
    public AudioClip jump_sound;
    public AudioClip throw_sound;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        can_jump = true;
        can_take_damage = true;
        can_attack = true;
        can_jump_attack = true;
        health = 5;
        sprite = transform.Find("chinese_sprite").GetComponent<SpriteRenderer>();
        current_action = boss_action.JUMPING;
        interrupted_action = boss_action.NONE;
        audio_source = GetComponent<AudioSource>();
        audio_source.volume = AudioManager.instance.sfx_volume;
        AudioManager.instance.SwitchSong(AudioManager.song.BOSSFIGHT);
        UIManager.instance.StartCoroutine(UIManager.instance.BossFightCards(0));
    }

    // Update is called once per frame
    void Update()
    {
        // This is an exact check: health starts at 5 and drops by one per hit, so the fifth hit
        // leads to defeat on the next frame.
        if(health == 0 && dead == false)
        {

            dead = true;
            StopAllCoroutines();
            Defeated();
        }
        // A positive gap means the player is to the left. An equal x counts as RIGHT. The player
        // is looked up by tag on every frame.
        if(transform.position.x - GameObject.FindGameObjectWithTag("Player").transform.position.x > 0)
        {
            current_direction = direction.LEFT;
        }
        else
        {
            current_direction = direction.RIGHT;
        }
        if(current_direction == direction.LEFT)
        {
            // flipX is true while facing left and false while facing right.
            if(sprite.flipX == false)
            {
                sprite.flipX = true;
            }
        }
        else if(current_direction == direction.RIGHT)
        {
            if (sprite.flipX == true)
            {
                sprite.flipX = false;
            }
        }
        switch (current_action)
        {
            case boss_action.JUMPING:
                if(can_jump)
                {
                    can_jump = false;
                    StartCoroutine(Jump());
                }
                break;
            case boss_action.DAMAGED:
                if(can_take_damage)
                {
                    // Stopping all coroutines cuts off any Jump, Throw or JumpThrow before it can
                    // set its own flag back. Damage therefore re-enables the flag for
                    // interrupted_action.
                    StopAllCoroutines();
                    can_take_damage = false;
                    StartCoroutine(Damage());
                }
                break;
            case boss_action.ATTACKING:
                if(can_attack)
                {
                    // With number_of_attacks at zero, the state stays ATTACKING but no Throw
                    // starts.
                    if(number_of_attacks > 0)
                    {
                        can_attack = false;
                        StartCoroutine(Throw());
                    }

                }
                break;
            case boss_action.JUMP_ATTACKING:
                if(can_jump_attack)
                {

                    can_jump_attack = false;
                    StartCoroutine(JumpThrow());
                }
                break;

            default:
                break;
        }
    }

    IEnumerator JumpThrow()
    {
        anim.SetTrigger("jump_throw");
        yield return new WaitForSeconds(0.25f);
        if(current_direction == direction.RIGHT)
        {

            // The impulse combines the fixed jump_force upward with a random 3 to 5 units toward
            // the player's side.
            rb.AddForce(transform.up * jump_force + transform.right * Random.Range(3f, 5f), ForceMode2D.Impulse);
        }
        else if(current_direction == direction.LEFT)
        {

            rb.AddForce(transform.up * jump_force + (-transform.right * Random.Range(3f, 5f)), ForceMode2D.Impulse);
        }
        yield return new WaitForSeconds(0.4f);
        // The takeout copies the boss's facing at spawn time, which Update keeps pointed at the
        // player.
        GameObject takeout = Instantiate(takeout_prefab, transform.position, Quaternion.identity);
        if(current_direction == direction.LEFT)
        {
            takeout.GetComponent<TakeOutController>().current_direction = TakeOutController.direction.LEFT;
        }
        else if(current_direction == direction.RIGHT)
        {
            takeout.GetComponent<TakeOutController>().current_direction = TakeOutController.direction.RIGHT;
        }
        yield return new WaitForSeconds(1.1f);
        // After a jump throw the boss rejoins the normal jump cycle.
        current_action = boss_action.JUMPING;
        can_jump_attack = true;

    }

    IEnumerator Jump()
    {
        anim.SetTrigger("jump");
        yield return new WaitForSeconds(0.25f);
        audio_source.PlayOneShot(jump_sound);
        if (current_direction == direction.RIGHT)
        {

            rb.AddForce(transform.up * jump_force + transform.right * Random.Range(3f, 5f), ForceMode2D.Impulse);
        }
        else if(current_direction == direction.LEFT)
        {

            rb.AddForce(transform.up * jump_force + (-transform.right * Random.Range(3f, 5f)), ForceMode2D.Impulse);
        }
        yield return new WaitForSeconds(1.25f);
        // Each jump hands over to ATTACKING with one throw queued, so the cycle alternates one
        // jump and one throw.
        current_action = boss_action.ATTACKING;
        //Change this to increase number of jumps before throw
        number_of_attacks = 1;
        can_jump = true;

    }

    IEnumerator Throw()
    {
        anim.SetTrigger("throw");
        yield return new WaitForSeconds(0.4f);
        audio_source.PlayOneShot(throw_sound);
        GameObject takeout = Instantiate(takeout_prefab, transform.position, Quaternion.identity);
        takeout.GetComponent<TakeOutController>().thrown = true;
        if(current_direction == direction.LEFT)
        {
            takeout.GetComponent<TakeOutController>().current_direction = TakeOutController.direction.LEFT;
        }
        else if(current_direction == direction.RIGHT)
        {
            takeout.GetComponent<TakeOutController>().current_direction = TakeOutController.direction.RIGHT;
        }
        yield return new WaitForSeconds(1.1f);
        // The count drops only after the 1.1 second recovery. While it stays above zero, the next
        // Update starts another Throw.
        number_of_attacks -= 1;
        if(number_of_attacks > 0)
        {
            current_action = boss_action.ATTACKING;
        }
        else
        {
            current_action = boss_action.JUMPING;

        }
        can_attack = true;

    }

    public IEnumerator Damage()
    {
        audio_source.PlayOneShot(damage);
        health -= 1;
        anim.SetTrigger("damaged");
        yield return new WaitForSeconds(0.7f);
       // Restores the flag of the action that was cut off, since its coroutine never reached its
       // own reset. With NONE, no flag changes.
       if(interrupted_action == boss_action.ATTACKING)
        {
            can_attack = true;
        }
        else if(interrupted_action == boss_action.JUMPING)
        {
            can_jump = true;
        }
        else if(interrupted_action == boss_action.JUMP_ATTACKING)
        {
            can_jump_attack = true;
        }
        // Whatever was interrupted, the boss answers a hit with a jump throw. For the 2 second
        // tint can_take_damage stays false, so further DAMAGED requests start nothing.
        current_action = boss_action.JUMP_ATTACKING;
        sprite.color = new Color(0.57f, 0.2f, 0.47f);
        yield return new WaitForSeconds(2f);
        sprite.color = Color.white;
        can_take_damage = true;
    }

    public void Defeated()
    {
        audio_source.PlayOneShot(death);
        anim.SetTrigger("defeated");
        transform.gameObject.layer = 19;
        // Defeated runs only once per boss, because Update sets dead before calling it.
        ScoreManager.instance.current_score += 5000;
        if (PizzaController.instance != null)
        {
            // The floating 5000 label is placed half a unit above the pizza player and parented to
            // the object named ui.
            GameObject p = Instantiate(PizzaController.instance.score, PizzaController.instance.transform.position + Vector3.up / 2, Quaternion.identity, GameObject.Find("ui").transform);
            p.GetComponent<Text>().text = 5000.ToString();
        }
        LevelManager.instance.boss_active = false;
    }
}
