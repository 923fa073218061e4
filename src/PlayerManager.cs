/*
 * Ties the player's frame loop together. Input is read in Update only while movement is not
 * blocked, and physics movement runs in FixedUpdate. The camera follows in LateUpdate, after the
 * player has moved. BlockMovement is the switch the NPC dialogues use to freeze input.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    private Animator animator;
    private InputManager inputManager;
    private PlayerLocoMotion playerLocoMotion;
    private CameraManager cameraManager;

    public bool isMovementBlocked;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        inputManager = GetComponent<InputManager>();
        cameraManager = FindAnyObjectByType<CameraManager>();
        playerLocoMotion = GetComponent<PlayerLocoMotion>();
    }

    private void Update()
    {
        if (!isMovementBlocked)
        {
            inputManager.HandleAllInputs();
        }
    }

    public void BlockMovement(bool state)
    {
        isMovementBlocked = state;
    }

    private void FixedUpdate()
    {
        playerLocoMotion.HandleAllMovement();
    }

    private void LateUpdate()
    {
        cameraManager.HandleAllCameraMovement();
    }
}
