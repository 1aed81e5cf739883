/*
 * Sets the image's Animator speed to the slider value, but only while that Animator is enabled.
 */
using UnityEngine;

public class SliderAnimation : MonoBehaviour
{
    public GameObject image;

    public void AdjustSpeed(float speed)
    {
        if (image.GetComponent<Animator>().enabled)
        {
            image.GetComponent<Animator>().speed = speed;
        }

    }

}
