using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DataDisplay : MonoBehaviour
{
    public TMP_Text totalScore;
    public Text currentLevel;

    private GameManager gameManager;

    private void Awake()
    {
        totalScore.text = PlayerPrefs.GetInt("totalScore", 0).ToString();
        currentLevel.text = ConvertFromData( PlayerPrefs.GetString("last", "lv1"));




#if UNITY_EDITOR
        PlayerPrefs.DeleteAll();
#endif
    }

    private string ConvertFromData(string name)
    {
        switch (name)
        {
            case "lv1":
                return "关卡 1";
            case "lv2":
                return "关卡 2";
            case "lv3":
                return "关卡 3";
            case "lv4":
                return "关卡 4";
            case "lv5":
                return "关卡 5";
            case "lv6":
                return "关卡 6";
            case "lv7":
                return "关卡 7";
            case "lv8":
                return "关卡 8";
            case "lv9":
                return "关卡 9";
            case "lv10":
                return "关卡 10";
            case "lv11":
                return "关卡 11";
            case "lv12":
                return "关卡 12";
            case "lv13":
                return "关卡 13";
            case "lv14":
                return "关卡 14";
            case "lv15":
                return "关卡 15";
            case "lv16":
                return "关卡 16";
            case "lv17":
                return "关卡 17";
            case "lv18":
                return "关卡 18";
            case "lv19":
                return "关卡 19";
            case "lv20":
                return "关卡 20";
            case "lv21":
                return "关卡 21";
            case "lv22":
                return "关卡 22";
            case "lv23":
                return "关卡 23";
            case "lv24":
                return "关卡 24";
            case "lv25":
                return "关卡 25";
            case "lv26":
                return "关卡 26";
            case "lv27":
                return "关卡 27";
            case "lv28":
                return "关卡 28";
            case "lv29":
                return "关卡 29";
            case "lv30":
                return "关卡 30";
            default:
                return "没有更多的关卡了 =(";
        }
    }
}
