/*
 * Plays one random clip at Start with a random pitch between min and max. Every frame it keeps
 * that pitch multiplied by Time.timeScale and mod, so slow motion lowers the pitch.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public float mod = 1;
    public float max = 1.25f;
    public float min = 0.75f;


    void Start()
    {
        if (!audio)
        {
            audio = GetComponent<AudioSource>();
        }
        pitch = Random.Range(min, max);
        audio.pitch = pitch * Time.timeScale * mod;
        audio.clip = clip[Random.Range(0, clip.Length)];
        // Play happens only when the source is enabled and the chosen entry is a clip, so a null
        // entry in the array skips playback.
        if(audio.enabled && audio.clip)
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        audio.pitch = pitch * Time.timeScale * mod;
    }

    public AudioSource audio;
    public AudioClip[] clip;
    private float pitch;
}
