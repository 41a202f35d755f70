/*
 * Keeps one shared instance and swaps this object's sprite for a building sprite chosen by a style
 * name.
 */
using UnityEngine;

public class BuildingManager : MonoBehaviour
{
    public static BuildingManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetSprite(string style)
    {
        // Loads the Resources asset named style plus "_building", so style "x" loads "x_building";
        // a missing asset gives null and clears the sprite.
        GetComponent<SpriteRenderer>().sprite = Resources.Load(style + "_building", typeof(Sprite)) as Sprite;

    }
}
