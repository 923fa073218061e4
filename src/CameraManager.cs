using UnityEngine;

/// <summary>
/// Sits on the main camera. Keeps it behind and above the player and turns it with the mouse.
/// PlayerManager calls HandleAllCameraMovement in LateUpdate, after the player has moved.
/// </summary>
public class CameraManager : MonoBehaviour
{
    private Transform targetTransform; // Игрок

    [Header("Camera Position")]
    public float cameraDistance = 4f;
    public float cameraHeight = 2f;

    [Header("Camera Rotation")]
    public float cameraLookSpeed = 100f;
    public float minimumPivotAngle = -35f;
    public float maximumPivotAngle = 35f;

    private float lookAngle; // Поворот влево-вправо
    private float pivotAngle; // Наклон вверх-вниз
    private bool isCameraLocked;

    private void Awake()
    {
        targetTransform = FindAnyObjectByType<PlayerManager>().transform;
    }

    public void HandleAllCameraMovement()
    {
        if (!isCameraLocked)
        {
            RotateCamera();
        }
        FollowTarget();
    }

    private void RotateCamera()
    {
        // Scaled by deltaTime, so the camera does not turn while time is stopped.
        lookAngle += Input.GetAxis("Mouse X") * cameraLookSpeed * Time.deltaTime;
        pivotAngle -= Input.GetAxis("Mouse Y") * cameraLookSpeed * Time.deltaTime;
        pivotAngle = Mathf.Clamp(pivotAngle, minimumPivotAngle, maximumPivotAngle);
        transform.rotation = Quaternion.Euler(pivotAngle, lookAngle, 0);
    }

    private void FollowTarget()
    {
        transform.position = targetTransform.position + Vector3.up * cameraHeight
            - transform.forward * cameraDistance;
    }

    /* Dialogues, the pause and the opening stop the mouse look */
    public void LockCamera()
    {
        isCameraLocked = true;
    }

    public void UnlockCamera()
    {
        isCameraLocked = false;
    }
}
