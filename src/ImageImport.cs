/*
 * Downloads the image at url when the object starts and applies it as the main texture of this
 * object's renderer material.
 */
using System.Collections;
using UnityEngine;

public class ImageImport : MonoBehaviour
{
    public string url = "https://images.example/img/DumpedIcon.PNG";

    private IEnumerator Start()
    {
        WWW www = new WWW(url);
        yield return www;

        Renderer renderer = GetComponent<Renderer>();

        renderer.material.mainTexture = www.texture;
        www.Dispose();
    }
}
