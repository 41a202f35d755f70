/*
 * Activates a checkpoint the first time the player touches it. It counts the checkpoint in
 * DataManager, plays a sound, triggers the open animation and moves the player spawn beside the
 * checkpoint.
 */
using UnityEngine;

public class CheckpointController : MonoBehaviour
{
    public enum direction
    {
        LEFT,
        RIGHT
    }
    /// <summary>
    /// Set on first activation and never cleared, so later contact does nothing.
    /// </summary>
    private bool opened;
    public direction current_direction;

    private AudioSource audio_source;
    public AudioClip checkpoint;

    void Start()
    {
        audio_source = GetComponent<AudioSource>();
        // Volume is read once here, so later changes to the sfx volume don't reach this source.
        audio_source.volume = AudioManager.instance.sfx_volume;
    }

    void Update()
    {

    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player") && !opened)
        {
            DataManager.instance.total_checkpoints++;
            DataManager.instance.UpdateData();
            audio_source.PlayOneShot(checkpoint);

            opened = true;
            transform.Find("sprite").GetComponent<Animator>().SetTrigger("open");

            GameObject new_spawn = GameObject.FindGameObjectWithTag("player_spawn");
            GameObject player = LevelManager.instance.current_player;
            Vector3 old_pos = player.transform.position;
            // LEFT puts the spawn 1.5 units to the checkpoint's right and RIGHT puts it to the
            // left, so a checkpoint at x 10 facing LEFT gives a spawn at x 11.5.
            if (current_direction == direction.LEFT)
            {
                new_spawn.transform.position = new Vector3(transform.position.x + 1.5f, transform.position.y, transform.position.z);
            }
            else
            {
                new_spawn.transform.position = new Vector3(transform.position.x - 1.5f, transform.position.y, transform.position.z);
            }
            // Writes back the position read before the spawn moved, so the player stays put even
            // if moving the spawn carried it along.
            player.transform.position = old_pos;
        }
    }
}
