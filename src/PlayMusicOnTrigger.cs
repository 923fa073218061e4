/*
 * Plays musicClip from the beginning on this object's AudioSource each time a Player-tagged
 * collider enters the trigger.
 */
using UnityEngine;

public class PlayMusicOnTrigger : MonoBehaviour
{
    public AudioClip musicClip;
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            audioSource.clip = musicClip;
            audioSource.Play();
        }
    }
}
