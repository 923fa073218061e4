/*
 * Turns movement input into stepped blend values from -2 to 2 and feeds them, damped, to the
 * Animator's Horizontal and Vertical parameters. Awake caches the Animator and the hashed
 * parameter names, and both public methods rely on them, so neither may run before it.
 */
using UnityEngine;

public class AnimatorManager : MonoBehaviour
{
    private Animator animator;
    private int horizontal;
    private int vertical;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        horizontal = Animator.StringToHash("Horizontal");
        vertical = Animator.StringToHash("Vertical");
    }

    public void UpdateAnimatorValues(float horizontalMovement, float verticalMovement, bool isSprinting)
    {
        #region Horizontal

        float h;
        // Input between 0 and 1.05 snaps to walk (1), and input above it snaps to run (2); for
        // example, 0.5 gives 1 and 1.5 gives 2, and negatives mirror this.
        if (horizontalMovement > 0 && horizontalMovement < 1.05f)
        {
            h = 1;
        }
        else if (horizontalMovement > 1.05f)
        {
            h = 2;
        }
        else if (horizontalMovement < 0 && horizontalMovement > -1.05f)
        {
            h = -1;
        }
        else if (horizontalMovement < -1.05f)
        {
            h = -2;
        }
        else
        {
            h = 0;
        }

        #endregion Horizontal

        #region Vertical

        float v;
        if (verticalMovement > 0 && verticalMovement < 1.05f)
        {
            v = 1;
        }
        else if (verticalMovement > 1.05f)
        {
            v = 2;
        }
        else if (verticalMovement < 0 && verticalMovement > -1.05f)
        {
            v = -1;
        }
        else if (verticalMovement < -1.05f)
        {
            v = -2;
        }
        else
        {
            v = 0;
        }

        #endregion Vertical

        // Sprinting skips the snapping: the horizontal value passes through unchanged, and the
        // vertical is forced to full run even when the input points backward.
        if (isSprinting)
        {
            h = horizontalMovement;
            v = 2;
        }

        // передача значений в animator
        animator.SetFloat(horizontal, h, 0.1f, Time.deltaTime);
        animator.SetFloat(vertical, v, 0.1f, Time.deltaTime);
    }

    public void SetIdleAnimation()
    {
        animator.SetFloat(horizontal, 0.0f);
        animator.SetFloat(vertical, 0.0f);
    }
}
