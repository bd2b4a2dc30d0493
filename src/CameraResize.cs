/*
 * Scales the background to match the main camera's orthographic size. From the first mouse press
 * on, it also moves that size toward 16, or toward 25 once four seconds pass without a press. The
 * first press also switches on CameraFollow.
 */
using UnityEngine;

public class CameraResize : MonoBehaviour
{
    public Transform bg;
    public float originalSize = 16f;
    public float resizetime = 2f;
    private bool resize;
    private float timer = 4f;

    private void Awake()
    {
        // For example, a size of 16 gives a scale of 2 and a size of 25 gives a scale of 3.125.
        float scale = (Camera.main.orthographicSize / 16f) * 2f;
        bg.localScale = new Vector3(scale, scale, scale);
    }

    void Update()
    {
        if (timer <= 0f)
        {
            originalSize = 25f;
        }
        else
        {
            originalSize = 16f;
        }
        if(Input.GetMouseButton(0))
        {
            resize = true;
            GetComponent<CameraFollow>().enabled = true;
            timer = 4f;
        }
        if(resize)
        {
            // Mathf.Lerp clamps t to the range 0 to 1, so with a resizetime of 1 or more the size
            // jumps straight to the goal.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, originalSize, resizetime);
            float scale = (Camera.main.orthographicSize / 16f) * 2f;
            bg.localScale = new Vector3(scale, scale, scale);
        }
        timer -= Time.deltaTime;
    }
}
