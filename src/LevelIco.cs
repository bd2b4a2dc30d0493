/*
 * Sets up one level button from the PlayerPrefs value that GameData stores for levelName. A value
 * of 0 shows the lock; any higher value shows the info and lights one star for each point above 1.
 */
using UnityEngine;

public class LevelIco : MonoBehaviour
{
    [SerializeField]
    private string levelName;
    [SerializeField]
    private GameObject infoObj;
    [SerializeField]
    private GameObject lockObj;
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

    private SoundPlayer soundPlayer;

    private void Awake()
    {
        soundPlayer = FindObjectOfType<SoundPlayer>();
       
        // For example, a stored 1 means unlocked with no stars, and a stored 4 means all three
        // stars.
        int stars = PlayerPrefs.GetInt(levelName, 0);

        // 如果上他星数为零
        if(stars == 0)
        {
            Locked();
            return;
        }
        Unlocked(stars);
    }
    private void Locked()
    {
        infoObj.SetActive(false);
        lockObj.SetActive(true);
        
            
    }
    private void Unlocked(int stars)
    {
        infoObj.SetActive(true);
        lockObj.SetActive(false);
        // This code only turns stars on, so dark stars stay as the scene set them; for example, a
        // stored 3 lights stars one and two.
        if (stars >= 2)
        {
            star1Dark.SetActive(false);
            star1Light.SetActive(true);
        }
        if(stars >= 3)
        {
            star2Dark.SetActive(false);
            star2Light.SetActive(true);
        }
        if(stars >= 4)
        {
            star3Dark.SetActive(false);
            star3Light.SetActive(true);
        }
    }

    public void PlaySound()
    {
        soundPlayer.PlaySound("button");
    }
}
