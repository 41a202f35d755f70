using UnityEngine;
using System;
public class ParallaxController : MonoBehaviour
{
    public float growth_rate;
    public float starting_y;
    private Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
        starting_y = transform.position.y; 
    }

    // Update is called once per frame
    void Update()
    {
        // Rises with the log of camera height: at camera y 0 the offset is 0, at y 125 it is
        // growth_rate times ln 2, about 0.69. Camera y must stay above -125 or the log is
        // undefined.
        transform.position = new Vector3(transform.position.x, starting_y + growth_rate * Convert.ToSingle(Math.Log((cam.transform.position.y + 125) / 125)), transform.position.z);
    }
}
