/*
 * Hides the assigned lose-ad panel, stops this component's coroutines and respawns the cat.
 */
using UnityEngine;

public class SecondChance : MonoBehaviour
{
    public GameObject loseAdsPanel;
    
    // Start is called before the first frame update
    void Start()
    {
        // instance is set only once Start has run on a scene object.
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static SecondChance instance;

   

    public static SecondChance GetInstance()
    {
        if (instance == null)
        {
            instance = new SecondChance();
        }
        return instance;
    }

    public void SecChance()
    {
        Debug.Log("9999999999999999999999");
        if(loseAdsPanel==null)
        {
            Debug.Log("1111111111111111111");
        }
        else
        {
            Debug.Log("2222222222222222222");

        }
        // Here loseAdsPanel comes from the Inspector, unlike GameManager.SecChance, which finds
        // the panel by name.
        loseAdsPanel.SetActive(false);
        Debug.Log("88888888888888888");
        // This stops only the coroutines started on this component.
        StopAllCoroutines();
        Debug.Log("77777777777777777777777");
        FindObjectOfType<Cat>().Respawn();
        Debug.Log("0000000000000000000000");

    }

    
}
