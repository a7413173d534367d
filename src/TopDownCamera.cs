/*
 * Follows the player from above. Each LateUpdate copies the player's x and z into the camera
 * position, clamped to cameraBounds, and sets the height to cameraHeight. With goToCameraHeight
 * set, the height eases toward cameraHeight instead of snapping. Start caches the transform before
 * it first yields, so the cached transform is set before LateUpdate uses it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CameraBoundary
{
    public float[] x;
    public float[] y;
}

[Serializable]
public class TopDownCamera : MonoBehaviour
{
    public Transform player;
    public float movementDamping;
    public float cameraHeight;
    private Transform thisTransform;
    /// <summary>
    /// The x pair holds the minimum and maximum world x. The y pair bounds world z.
    /// </summary>
    public CameraBoundary cameraBounds = new CameraBoundary();
    public bool goToCameraHeight = true;

    public virtual IEnumerator Start()
    {
        thisTransform = transform;
        yield return new WaitForSeconds(1);

        goToCameraHeight = true;
    }

    public virtual void LateUpdate()
    {
        float newX = Mathf.Clamp(player.position.x, cameraBounds.x[0], cameraBounds.x[1]);
        Vector3 vectorX = thisTransform.position;
        vectorX.x = newX;
        thisTransform.position = vectorX;

        if (goToCameraHeight)
        {
            // Lerp with 3 × deltaTime closes that fraction of the remaining gap each frame, about
            // 5% at 60 fps.
            float newY = Mathf.Lerp(thisTransform.position.y, cameraHeight, 3 * Time.deltaTime);
            Vector3 posY = thisTransform.position;
            posY.y = newY;
            thisTransform.position = posY;
        }
        else
        {
            float newY = cameraHeight;
            Vector3 posY = thisTransform.position;
            posY.y = newY;
            thisTransform.position = posY;
        }

        float newZ = Mathf.Clamp(player.position.z, cameraBounds.y[0], cameraBounds.y[1]);
        Vector3 vectorZ = thisTransform.position;
        vectorZ.z = newZ;
        thisTransform.position = vectorZ;
    }
}
