/*
 * Spawns one random cloud prefab every five seconds while the UI shows its INGAME menu, placing it
 * left of the level near the player's height.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
    public List<GameObject> clouds;
    private bool can_cloud;
    private bool can_kill;

    // Start is called before the first frame update
    void Start()
    {
        can_cloud = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(UIManager.instance.current_menu == UIManager.menu.INGAME)
        {
            if (can_cloud)
            {
                // StartCoroutine runs cloud_delay up to its first yield at once, so can_cloud is
                // already false before the next frame.
                StartCoroutine(cloud_delay());
                int n = Random.Range(0, clouds.Count);
                // The integer Random.Range excludes its upper bound, so n is a valid index. The y
                // value falls from 5 below the player to 30 above.
                Instantiate(clouds[n], new Vector3(-15 + LevelManager.instance.level_spawn_offset, Random.Range(LevelManager.instance.player.transform.position.y - 5, LevelManager.instance.player.transform.position.y + 30)), Quaternion.identity, LevelManager.instance.level.transform);
            }
            
        }
    }

    IEnumerator cloud_delay()
    {
        can_cloud = false;
        yield return new WaitForSeconds(5);
        can_cloud = true;
    }
}
