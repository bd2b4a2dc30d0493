/*
 * Each frame eases the camera toward the target's position plus a fixed offset, with smoothTime
 * setting how long the approach takes.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Vector3 offset;
    public float smoothTime = 1f;
    /// <summary>
    /// This is the speed that SmoothDamp carries from one frame to the next, and SmoothDamp updates
    /// it through the ref argument.
    /// </summary>
    private Vector3 velocity = Vector3.zero;


    // Update is called once per frame
    void Update()
    {
        Vector3 targetPos = target.position + offset;
        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothTime);
        
    }
}
