/*
 * Moves an enemy sideways each frame, then along a timed arc. Start launches the Direction
 * coroutine, which alone rewrites current_direction and speed; Update only reads them to shift the
 * position. After one second a LEFT or RIGHT enemy turns to its rising variant, slows to a stop,
 * reverses horizontally, speeds back up and levels out. It is destroyed 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChalupaController : Enemy
{
    public enum direction
    {
        LEFT,
        RIGHT,
        RIGHTUP,
        LEFTUP
    }
    public direction current_direction;
    public float speed;
    private float max_speed;

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the inspector speed so both ramps in Direction know the level to return to, and
        // Update can derive the climb rate.
        max_speed = speed;
        StartCoroutine(Direction());
    }

    // Update is called once per frame
    void Update()
    {
        if(current_direction == direction.RIGHT)
        {
            transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
        }
        else if(current_direction == direction.LEFT)
        {
            transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
        }
        else if(current_direction == direction.LEFTUP)
        {
            // The rise is max_speed minus speed, so climbing grows as horizontal speed falls: zero
            // at full speed, max_speed per frame once speed reaches zero.
            transform.position = new Vector3(transform.position.x - speed, transform.position.y + (max_speed - speed), transform.position.z);
        }
        else if(current_direction == direction.RIGHTUP)
        {
            transform.position = new Vector3(transform.position.x + speed, transform.position.y + (max_speed - speed), transform.position.z);
        }
        
    }

    public IEnumerator Direction()
    {
        yield return new WaitForSeconds(1f);
        // Only the flat directions are turned into rising ones; an enemy that starts in LEFTUP or
        // RIGHTUP keeps it.
        if(current_direction == direction.LEFT)
        {
            current_direction = direction.LEFTUP;
        }
        else if(current_direction == direction.RIGHT)
        {
            current_direction = direction.RIGHTUP;
        }
        // Speed drops 0.02 per frame until it is zero or below, so it can end slightly negative:
        // 0.05 goes to 0.03, then 0.01, then -0.01.
        while(speed > 0)
        {
            speed -= 0.02f;
            yield return null;
        }
        if (current_direction == direction.LEFTUP)
        {
            current_direction = direction.RIGHTUP;
        }
        else if(current_direction == direction.RIGHTUP)
        {
            current_direction = direction.LEFTUP;
        }
        // Speed climbs 0.02 per frame and may pass max_speed on its last step.
        while(speed < max_speed)
        {
            speed += 0.02f;
            yield return null;
        }
        if (current_direction == direction.LEFTUP)
        {
            current_direction = direction.LEFT;
        }
        else if(current_direction == direction.RIGHTUP)
        {
            current_direction = direction.RIGHT;
        }
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }

    public override void Death()
    {
        base.Death();
        Destroy(gameObject);
    }
}
