/*
 * Stores level progress in PlayerPrefs as 1 + stars and never lowers a stored value. Saving with
 * zero stars also records that level as "last".
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    public void Save(string level, int stars)
    {
        int value = 1 + stars;

        if(PlayerPrefs.GetInt(level,0) < value)
        {
            PlayerPrefs.SetInt(level, value);
        }
        if(value == 1)
        {
            PlayerPrefs.SetString("last", level);
        }
        PlayerPrefs.Save();
    }
}
