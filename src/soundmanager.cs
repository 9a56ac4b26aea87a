using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gameplay scripts reach it through the static instance rather than by reference.
/// </summary>
public class SoundManager : MonoBehaviour
{
    //singleton
    public static SoundManager instance;


    [Header("sounds")]
    public AudioClip[] fishesSounds;
    public AudioClip[] bubblesSounds;
    public AudioClip[] damagesSounds;
    public AudioClip[] shellsSounds;
    public AudioClip[] gearSounds;
    public AudioClip[] footstepSounds;

    [Header("mushroomsSounds")]
    public MushRoomSounds mushroomsSounds;
    [System.Serializable]
    public struct MushRoomSounds
    {
        public AudioClip button;
        public AudioClip longMove;
        public AudioClip shortMove;

    }

    [Header("shellINOutSound")]
    public ShellInNOutSounds shellInNOutSounds;
    [System.Serializable]
    public struct ShellInNOutSounds
    {
        public AudioClip enter, exit;
    }

    [Header("musicSource")]
    public AudioSource musicSource;
    /// <summary>
    /// A dedicated source means each new step replaces the previous clip instead of stacking.
    /// </summary>
    public AudioSource footStepsSource;

    private bool walking = false;
    private bool step = true;



    private void Awake()
    {
        // Each new SoundManager overwrites this, so the most recently awakened one is used.
        instance = this;
    }

    /// <summary>
    /// A fresh AudioSource per call lets clips overlap. The clip must be non-null because its
    /// length sets when the source is destroyed.
    /// </summary>
    public void PlaySound(AudioClip audioClip)
    {
        // add an AudioSource to this game object
        AudioSource source = gameObject.AddComponent<AudioSource>();
        //sound clip
        source.clip = audioClip;
        //playing sound
        source.Play();
        //destroyig it 
        Destroy(source, audioClip.length);
    }
    public void PlayMusic()
    {
        //music loop
        musicSource.Play();
    }
    /*****************FISHES*****************/
    public void ShoalSound()
    {
        PlaySound(fishesSounds[0]);
    }

    /*****************MUSHROOMS*****************/
    //when player presses space on the button
    public void Button()
    {
        PlaySound(mushroomsSounds.button);
    }
    //when the mushroom brings player up high
    public void MushRoomLong()
    {
        PlaySound(mushroomsSounds.longMove);
    }
    //when the mushroom brings player up short
    public void MushRoomShort()
    {
        PlaySound(mushroomsSounds.shortMove);
    }

    /*****************DAMAGE*****************/
    //when player touches the spikes
    public void DeathSpikes()
    {
        // The int Range max is exclusive, so this picks indices 0 to 3. damagesSounds needs at
        // least four clips.
        int randomType = UnityEngine.Random.Range(0, 4);
        PlaySound(damagesSounds[randomType]);
    }
    //when player falls from too high
    public void DeathFall()
    {
        // This is always the last clip in damagesSounds.
        PlaySound(damagesSounds[damagesSounds.Length - 1]);
    }

    /*****************BUBBLE*****************/
    //when player presses space to make his shield appear
    public void BubblesAppear()
    {
        // The int Range max is exclusive, so this picks one of the first two clips.
        int randomType = UnityEngine.Random.Range(0, 2);
        PlaySound(bubblesSounds[randomType]);
    }
    //when palayer enables the shield and it pops
    public void BubblesDisappear()
    {
        // One of the last two clips, so at least two clips are needed.
        int randomType = UnityEngine.Random.Range(bubblesSounds.Length - 2, bubblesSounds.Length);
        PlaySound(bubblesSounds[randomType]);
    }

    /*****************SHELL INTERACT*****************/
    //when player uses liberates shell
    public void EnterShell()
    {
        PlaySound(shellInNOutSounds.enter);
    }
    //when player gets who he is
    public void ExitShell()
    {
        PlaySound(shellInNOutSounds.exit);
    }
    //when player drops a shell
    public void DroppingShell()
    {
        // Any clip of the array; the int Range max is exclusive.
        int randomType = UnityEngine.Random.Range(0, shellsSounds.Length);
        PlaySound(shellsSounds[randomType]);
    }
    //when player touches the shell and collects it
    public void WearShell()
    {
        // Any clip of the array.
        int randomType = UnityEngine.Random.Range(0, gearSounds.Length);
        PlaySound(gearSounds[randomType]);
    }

    /*****************FOOTSTEPS*****************/
    public void FootSteps(bool _walking)
    {
        // Stored for WaitForFootSteps, which stops the source as soon as walking turns false.
        walking = _walking;
        // Only walking plays a step.
        if (step == true && _walking)
        {
            int randomType = UnityEngine.Random.Range(0, 2);
            AudioClip stepSound = footstepSounds[randomType];
            footStepsSource.clip = stepSound;
            footStepsSource.Play();
            StartCoroutine(WaitForFootSteps(stepSound.length));
        }
    }
    /// <summary>
    /// Holds step false until stepsLength has passed or walking stops, which blocks new footstep
    /// clips meanwhile.
    /// </summary>
    IEnumerator WaitForFootSteps(float stepsLength)
    {
        step = false;
        float timer = 0;

        while (timer < stepsLength)
        {
            if (walking == false)
            {
                footStepsSource.Stop();
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        step = true;
    }
}
