using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the images in order on this object's material, over animationDuration seconds per pass,
/// replaying while loop is set.
/// </summary>
public class DefaultImageSequencePlayer : MonoBehaviour
{
    //Simple animation player that accepts an array of images and plays them sequentially (loader)
    //default texture animator (script to attach)

    public Texture[] images;//array that contains all images
    public bool playAtStart;         //activating animation at Start
    public bool loop;                //looping the animation

    protected PLAY_MODE playMode;         //PLAYMOD : STARTED, STOPPED
    protected bool isPlaying;
    public float animationDuration = 1f;//how long it lasts
    protected float lapTime;              //lapTime in second
    protected bool isLoopFinished = true;

    private void Start()
    {
        if (playAtStart)
        {
            playMode = PLAY_MODE.STARTED;//start the animation
        }
    }

    // Update is called once per frame
    private void Update()
    {
        //if this is true, the animation will play
        switch (playMode)
        {
            case PLAY_MODE.STARTED:
                //if the animation is not playing yet
                if (isLoopFinished)
                {
                    //start the animation routine
                    StartCoroutine("play_routine");
                }
                break;
        }
    }

    public void Play()
    {
        playMode = PLAY_MODE.STARTED;//start the animation
    }

    public void Stop()
    {
        playMode = PLAY_MODE.STOPPED;//stop the animation
    }

    private IEnumerator play_routine()
    {
        // An empty array leaves lapTime at its old value and the loop below runs zero times.
        // Example: animationDuration 1 with 4 images gives 0.25 s per image.
        if (images.Length > 0)
            lapTime = animationDuration / images.Length;//divide the animation time by the number of images

        // This flag is the only thing stopping Update from starting a new routine every frame
        // while this one is waiting.
        isLoopFinished = false;//set isLoopFinished to false so the routine will not be started again
        if (renderer && renderer.material)//if this object has a renderer and has a material applied to it
        {

            for (int i = 0; i < images.Length; i++)//go through all images
            {
                    if (playMode == PLAY_MODE.STOPPED)
                    {

                        // Stop is only seen between images, so the current image stays on the
                        // material and no further wait happens.
                        i = images.Length;
                    }
                    else
                    {

                        renderer.material.mainTexture = images[i];//change the mainTexture
                        //wait until the animation routine needs to play the next image
                        yield return new WaitForSeconds(lapTime);
                    }
                
            }
        }

        // With loop set, playMode stays STARTED and Update starts the next pass on the first frame
        // after isLoopFinished is true.
        if (!loop)
        {
            playMode = PLAY_MODE.STOPPED;
        }
        isLoopFinished = true;

    }

    protected enum PLAY_MODE
    {
        STOPPED,
        STARTED,
        PLAYING
    }
}
