using UnityEngine;
using UnityEngine.UI;

public class SoundSelectController : MonoBehaviour
{
    public Slider music;
    public Slider sfx;

    // Start is called before the first frame update
    void Start()
    {
        // The sliders are seeded from the current settings first, so opening this screen does not
        // overwrite them.
        music.value = AudioManager.instance.music_source.volume;
        sfx.value = AudioManager.instance.sfx_volume;
    }

    // Update is called once per frame
    void Update()
    {
        // These values are written every frame, so slider changes apply immediately.
        AudioManager.instance.music_source.volume = music.value;
        AudioManager.instance.sfx_volume = sfx.value;
    }
}
