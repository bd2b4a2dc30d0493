/*
 * Each frame sets the scroll view's vertical position from the slider's normalized value, so the
 * slider drives the scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollFix : MonoBehaviour
{
    public ScrollRect content;
    public Slider slider;

    void Update()
    {
        content.verticalNormalizedPosition = slider.normalizedValue;
    }
    public void ScrollWithFinger()
    {
        print("Scrolling" + Time.time);
    }
}
