/*
 * Moves and turns the player's Rigidbody relative to the main camera, using InputManager's stored
 * axis values. HandleMovement runs from Update here, and again with HandleRotation through
 * HandleAllMovement, which PlayerManager calls in FixedUpdate. Both are skipped while
 * PlayerManager has movement blocked. A downward raycast each frame records ground contact.
 */
using UnityEngine;

public class PlayerLocoMotion : MonoBehaviour
{
    InputManager inputManager;
    Vector3 moveDirection;
    Transform cameraObject;
    Rigidbody playerRigidbody;

    [Header("Movement Speeds")]
    public float walkingSpeed = 1.5f;
    public float runningSpeed = 5f;
    public float sprintingSpeed = 7f;
    public float rotationSpeed = 15f;

    public bool isSprinting;

    public LayerMask groundLayer;

    public float groundCheckDistance = 0.2f;
    private bool isGrounded;

    private void Awake()
    {
        inputManager = GetComponent<InputManager>();
        playerRigidbody = GetComponent<Rigidbody>();
        cameraObject = Camera.main.transform;
    }

    private void Update()
    {
        CheckGroundStatus();
        HandleMovement();
    }

    public void HandleAllMovement()
    {
        HandleMovement();
        // While movement is blocked the stored input is stale, so the player does not turn either.
        if (!GetComponent<PlayerManager>().isMovementBlocked)
            HandleRotation();
    }

    private void CheckGroundStatus()
    {
        Vector3 checkPosition = transform.position + Vector3.down * 0.1f;
        // The ray starts 0.1 below the pivot, so with 0.2 it tests 0.1 to 0.3 units below.
        isGrounded = Physics.Raycast(checkPosition, Vector3.down, groundCheckDistance, groundLayer);
    }

    public void HandleMovement()
    {
        // With no input the Rigidbody's velocity is left as it was.
        if (inputManager.moveAmount <= 0f)
            return;

        if (!GetComponent<PlayerManager>().isMovementBlocked)
        {
            moveDirection = cameraObject.forward * inputManager.verticalInput;
            moveDirection += cameraObject.right * inputManager.horizontalInput;
            // y is zeroed before normalizing, so a tilted camera does not shorten the flat vector.
            moveDirection.y = 0f;
            moveDirection.Normalize();

            // Example: with a level camera, vertical 1 and horizontal 1 give forward plus right,
            // of length about 1.41. This is normalized to 1, then scaled to 1.5 when walking or 7
            // when sprinting.
            if (isSprinting)
            {
                moveDirection *= sprintingSpeed;
            }
            else
            {
                moveDirection *= walkingSpeed;
            }

            Vector3 movementVelocity = moveDirection;
            // Vertical velocity is clamped to -10..0, so upward motion is cancelled and falling is
            // capped at 10 units per second while moving.
            movementVelocity.y = Mathf.Clamp(playerRigidbody.linearVelocity.y, -10f, 0f);
            playerRigidbody.linearVelocity = movementVelocity;
        }
    }

    public void HandleRotation()
    {
        Vector3 targetDirection = Vector3.zero;

        targetDirection = cameraObject.forward * inputManager.verticalInput;
        targetDirection += cameraObject.right * inputManager.horizontalInput;
        targetDirection.Normalize();
        targetDirection.y = 0f;

        // LookRotation needs a non-zero direction, so with no input the player keeps its current
        // facing.
        if (targetDirection == Vector3.zero)
        {
            targetDirection = transform.forward;
        }

        Quaternion targetRotation = Quaternion.LookRotation(targetDirection);
        // In FixedUpdate, Time.deltaTime is the fixed step; with a 0.02 step, each call turns 30%
        // of the remaining angle.
        Quaternion playerRotation = Quaternion.Slerp(
            transform.rotation, targetRotation,
            rotationSpeed * Time.deltaTime);

        transform.rotation = playerRotation;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.down * groundCheckDistance);
    }
}
