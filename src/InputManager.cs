using UnityEngine;

/// <summary>
/// Reads the movement keys for the player. PlayerManager calls HandleAllInputs each Update while
/// movement is not blocked; PlayerLocoMotion reads the stored values.
/// </summary>
public class InputManager : MonoBehaviour
{
    private AnimatorManager animatorManager;
    private PlayerLocoMotion playerLocoMotion;

    public float horizontalInput;
    public float verticalInput;
    public float moveAmount;

    private void Awake()
    {
        animatorManager = GetComponent<AnimatorManager>();
        playerLocoMotion = GetComponent<PlayerLocoMotion>();
    }

    public void HandleAllInputs()
    {
        HandleMovementInput();
        HandleSprintingInput();
        // Only the forward amount goes to the animator; the turn is done by PlayerLocoMotion.
        animatorManager.UpdateAnimatorValues(0, moveAmount, playerLocoMotion.isSprinting);
    }

    private void HandleMovementInput()
    {
        horizontalInput = Input.GetAxis("Horizontal");
        verticalInput = Input.GetAxis("Vertical");
        moveAmount = Mathf.Clamp01(Mathf.Abs(horizontalInput) + Mathf.Abs(verticalInput));
    }

    private void HandleSprintingInput()
    {
        // Sprinting needs Left Shift held and the player moving.
        playerLocoMotion.isSprinting = Input.GetKey(KeyCode.LeftShift) && moveAmount > 0;
    }
}
