using System.Collections.Generic;
using UnityEngine;

public class SkinController : MonoBehaviour
{
    public static SkinController instance;
    public int current_skin;
    public List<RuntimeAnimatorController> controllers;

    /// <summary>
    /// The first instance stays, and later duplicates destroy their GameObject.
    /// </summary>
    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Index 0 is the default skin. Code that reads current_skin assumes it is a valid index
        // into the card and controller lists.
        current_skin = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
