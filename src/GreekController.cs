/*
 * Runs a boss fight as a state machine. Update faces the boss toward the player, switches JUMPING
 * to CHARGE when the player is more than 7.5 units away, and starts at most one coroutine per
 * boss_action, guarded by a can_ flag that the coroutine resets when it ends. Three hops lead to
 * one kebab throw, and then jumping resumes. Handles to Jump and Throw are kept so that a charge
 * can stop just those two. DAMAGED is only entered by writing current_action from outside; Damage
 * removes one of five health points and returns to the interrupted action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GreekController : Enemy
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
        DAMAGED,
        CHARGE,
        NONE
    }
    public direction current_direction;
    public boss_action current_action;
    public boss_action interrupted_action;
    public bool can_jump;
    public bool can_take_damage;
    public bool can_attack;
    public bool can_charge;
    private bool double_shot;
    private Rigidbody2D rb;
    public float jump_force;
    public float charge_speed;
    /// <summary>
    /// Counts landed hops and resets at three, when a throw is queued.
    /// </summary>
    private int current_hops;
    private int health;
    private int number_of_attacks;
    public GameObject kebab_prefab;

    /// <summary>
    /// Handles of the latest Throw and Jump, kept so the CHARGE case can stop them without ending
    /// Damage or Charge.
    /// </summary>
    private Coroutine attack;
    private Coroutine jump;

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
        can_charge = true;
        number_of_attacks = 0;
        current_hops = 0;
        health = 5;
        sprite = transform.Find("greek_sprite").GetComponent<SpriteRenderer>();
        current_action = boss_action.JUMPING;
        interrupted_action = boss_action.NONE;
        audio_source = GetComponent<AudioSource>();
        audio_source.volume = AudioManager.instance.sfx_volume;
        AudioManager.instance.SwitchSong(AudioManager.song.BOSSFIGHT);
        UIManager.instance.StartCoroutine(UIManager.instance.BossFightCards(1));
    }

    // Update is called once per frame
    void Update()
    {
        // This is an exact check: health starts at 5 and drops by one per hit, so the fifth hit
        // ends the fight on the next frame.
        if(health == 0 && dead == false)
        {

            dead = true;
            StopAllCoroutines();
            Defeated();
        }
        // Facing is frozen during CHARGE so the rush keeps its line. At an equal x neither branch
        // runs and the last facing stays.
        if(((transform.position.x - GameObject.FindGameObjectWithTag("Player").transform.position.x) > 0) && current_action != boss_action.CHARGE)
        {
            current_direction = direction.LEFT;
        }
        else if(((transform.position.x - GameObject.FindGameObjectWithTag("Player").transform.position.x) < 0) && current_action != boss_action.CHARGE)
        {

            current_direction = direction.RIGHT;
        }
        if(current_direction == direction.LEFT)
        {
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
        // For example, with the boss at x 10 and the player at 2, the gap of 8 exceeds 7.5, so a
        // jumping boss switches to CHARGE.
        if(Mathf.Abs(transform.position.x - GameObject.FindGameObjectWithTag("Player").transform.position.x) > 7.5 && current_action == boss_action.JUMPING)
        {
            current_action = boss_action.CHARGE;
        }
        switch (current_action)
        {
            case boss_action.JUMPING:
                if (can_jump)
                {
                    can_jump = false;
                    jump = StartCoroutine(Jump());
                }
                break;
            case boss_action.DAMAGED:
                if(can_take_damage)
                {
                    // Stopping all coroutines cuts off Jump, Throw or Charge before it resets its
                    // flag, which Damage then restores for interrupted_action.
                    StopAllCoroutines();
                    can_take_damage = false;
                    StartCoroutine(Damage());
                }
                break;
            case boss_action.ATTACKING:
                if(can_attack)
                {
                    if(number_of_attacks > 0)
                    {
                        can_attack = false;
                        attack = StartCoroutine(Throw());
                    }

                }
                break;
            case boss_action.CHARGE:
                if(can_charge)
                {
                    print("here");
                    if(attack != null)
                    { 
                        StopCoroutine(attack);
                    }
                    // Stopping Jump early leaves can_jump false; Charge sets it back to true when
                    // it ends.
                    if(jump != null)
                    { 
                        StopCoroutine(jump);
                    }
                    can_charge = false;
                    // The direction is passed by value, so the charge keeps the facing it started
                    // with.
                    StartCoroutine(Charge(current_direction));
                }
                break;
            default:
                break;
        }
    }

    IEnumerator Charge(direction dir)
    {
        anim.SetTrigger("charge");
        // Clears any momentum from a jump so the charge starts from rest.
        rb.velocity = Vector3.zero;
        if(dir == direction.RIGHT)
        {
            // A right charge runs until x reaches 5 units past level_spawn_offset; with an offset
            // of 20 it stops at x 25, and a left charge stops at 15.
            while(transform.position.x < 5 + LevelManager.instance.level_spawn_offset)
            {

                // charge_speed is in units per second, whatever the frame rate.
                rb.velocity = new Vector2(charge_speed, rb.velocity.y);
                yield return null;
            }
        }
        else if(dir == direction.LEFT)
        {
            while(transform.position.x > -5 + LevelManager.instance.level_spawn_offset)
            {

                rb.velocity = new Vector2(-charge_speed, rb.velocity.y);
                yield return null;
            }
        }

        print("here");
        // Stops the rush, then reopens both the jump and charge paths.
        rb.velocity = Vector3.zero;
        current_action = boss_action.JUMPING;
        can_jump = true;
        can_charge = true;

    }

    IEnumerator Jump()
    {
        anim.SetTrigger("jump");
        // Zeroing velocity before the windup removes leftover motion from the previous hop or
        // charge.
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.5f);

        audio_source.PlayOneShot(jump_sound);
        if (current_direction == direction.RIGHT)
        {

            rb.AddForce(transform.up * jump_force + transform.right * Random.Range(1.5f, 3f), ForceMode2D.Impulse);
        }
        else if(current_direction == direction.LEFT)
        {

            rb.AddForce(transform.up * jump_force + (-transform.right * Random.Range(1.5f, 3f)), ForceMode2D.Impulse);
        }
        // Waits frame by frame until the vertical velocity reads exactly zero before counting the
        // hop.
        while(rb.velocity.y != 0)
        {
            yield return null;
        }
        current_hops += 1;
        // Every third hop queues one throw: hops one and two keep JUMPING, and the third switches
        // to ATTACKING and resets the count.
        if(current_hops == 3)
        {
            current_action = boss_action.ATTACKING;
            //Change this to increase number of jumps before throw
            number_of_attacks = 1;
            current_hops = 0;
        }
        can_jump = true;

    }

    IEnumerator Throw()
    {
        anim.SetTrigger("throw");
        yield return new WaitForSeconds(1.2f);

        audio_source.PlayOneShot(throw_sound);
        // The kebab takes the boss's facing at spawn time, which Update has kept toward the
        // player.
        GameObject kebab = Instantiate(kebab_prefab, transform.position, Quaternion.identity);
        if(current_direction == direction.LEFT)
        {
            kebab.GetComponent<KebabController>().current_direction = KebabController.direction.LEFT;
        }
        else if(current_direction == direction.RIGHT)
        {
            kebab.GetComponent<KebabController>().current_direction = KebabController.direction.RIGHT;
        }
        yield return new WaitForSeconds(0.15f);
        // The count drops only after the short 0.15 second recovery. While it stays above zero,
        // another Throw starts on the next frame.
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
        // Restores the flag of the interrupted action, since StopAllCoroutines in Update cut off
        // its coroutine before its own reset.
        if(interrupted_action == boss_action.ATTACKING)
        {
            can_attack = true;
        }
        else if(interrupted_action == boss_action.JUMPING)
        {
            can_jump = true;
        }
        else if(interrupted_action == boss_action.CHARGE)
        {
            can_charge = true;
        }
        // The boss resumes whatever was interrupted. With NONE, current_action becomes NONE, which
        // the switch in Update passes over.
        current_action = interrupted_action;
        sprite.color = new Color(0.57f, 0.2f, 0.47f);
        // For these 5 seconds can_take_damage stays false, so DAMAGED requests start nothing.
        yield return new WaitForSeconds(5f);
        sprite.color = Color.white;
        can_take_damage = true;
    }

    public void Defeated()
    {
        audio_source.PlayOneShot(death);
        anim.SetTrigger("defeated");
        transform.gameObject.layer = 19;
        ScoreManager.instance.current_score += 5000;
        if (PizzaController.instance != null)
        {
            // The floating 5000 label appears half a unit above the pizza player, under the object
            // named ui.
            GameObject p = Instantiate(PizzaController.instance.score, PizzaController.instance.transform.position + Vector3.up / 2, Quaternion.identity, GameObject.Find("ui").transform);
            p.GetComponent<Text>().text = 5000.ToString();
        }
        LevelManager.instance.boss_active = false;
    }
}
