/*
 * Lights the star icons on the win screen. For each position up to the given count it hides the
 * dark icon and shows the light one, so a count of 2 lights the first two stars and leaves the
 * third dark.
 */
using UnityEngine;

public class StarDisplay : MonoBehaviour
{
    [SerializeField]
    private GameObject star1Light;
    [SerializeField]
    private GameObject star1Dark;
    [SerializeField]
    private GameObject star2Light;
    [SerializeField]
    private GameObject star2Dark;
    [SerializeField]
    private GameObject star3Light;
    [SerializeField]
    private GameObject star3Dark;

    public void ShowStars(int stars)
    {
        if(stars >= 1)
        {
            star1Dark.SetActive(false);
            star1Light.SetActive(true);
        }
        if (stars >= 2)
        {
            star2Dark.SetActive(false);
            star2Light.SetActive(true);
        }
        if (stars >= 3)
        {
            star3Dark.SetActive(false);
            star3Light.SetActive(true);
        }
    }
}
