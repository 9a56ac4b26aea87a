/*
 * Starts the SoundManager's music source once, when this component starts.
 */
using UnityEngine;

public class music : MonoBehaviour
{
    void Start()
    {
        SoundManager.instance.PlayMusic();
    }
}
