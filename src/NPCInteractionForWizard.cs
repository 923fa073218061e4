/*
 * Drives a second NPC with its own camera. Inside its trigger a prompt shows, and F opens one
 * fixed conversation, switches to a third camera and blocks movement. Holding a note at that
 * moment completes the second quest and starts the third, after which F no longer opens the
 * dialogue. SkipInteract runs every frame: it forwards Return or Space, ends the dialogue when the
 * conversation is over, and lets Q abort it.
 */
using DialogueEditor;
using UnityEngine;

public class NPCInteractionForWizard : MonoBehaviour
{
    [SerializeField] private NPCConversation secondConversation;

    [SerializeField] private Camera mainCamera;
    [SerializeField] private Camera thirdCamera;

    private PlayerManager playerManager;
    private AnimatorManager animatorManager;
    private QuestManager questManager;
    private InventoryManager inventoryManager;
    private TogglePress togglePress;
    private CameraManager cameraManager;
    public bool isDialogueActive = false;

    private bool isPlayerInTrigger = false;

    private void Awake()
    {
        inventoryManager = FindAnyObjectByType<InventoryManager>();
        playerManager = FindAnyObjectByType<PlayerManager>();
        animatorManager = FindAnyObjectByType<AnimatorManager>();
        questManager = FindAnyObjectByType<QuestManager>();
        togglePress = FindAnyObjectByType<TogglePress>();
        cameraManager = FindAnyObjectByType<CameraManager>();
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInTrigger = true;
            // Unlike the F check in Update, the prompt ignores quest state, so it still appears
            // after the third quest has started.
            togglePress.ShowInfoUI();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInTrigger = false;
            togglePress.HideInfoUI();
        }
    }

    void Update()
    {
        SkipInteract();
        // Once the third quest has started, this NPC can no longer be talked to.
        if (isPlayerInTrigger && !isDialogueActive && !questManager.isThirdQuestStart && Input.GetKeyDown(KeyCode.F) )
        {
            togglePress.HideInfoUI();
            StartDialogueWizard();
        }
    }

    public void SkipInteract()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
            ConversationManager.Instance.PressSelectedOption();

        if (!ConversationManager.Instance.IsConversationActive)
        {
            // The camera is unlocked only on this path; the Q path below ends the dialogue without
            // calling UnlockCamera.
            cameraManager.UnlockCamera();
            EndDialogue();
        }

        if (Input.GetKeyDown(KeyCode.Q) && isDialogueActive)
        {
            EndDialogue();
        }
    }

    private void StartDialogueWizard()
    {
        isDialogueActive = true;

        animatorManager.SetIdleAnimation();

        SwitchToThirdCamera();

        ConversationManager.Instance.StartConversation(secondConversation);

        playerManager.BlockMovement(true);

        // The note is checked once, when the dialogue opens; starting the third quest here also
        // turns off the F condition in Update for later visits.
        if (inventoryManager.HasNote())
        {
            questManager.CompleteSecondQuest();
            questManager.StartThirdQuest();
        }
    }

    public void EndDialogue()
    {
        ConversationManager.Instance.AudioPlayer.Stop();
        isDialogueActive = false;

        SwitchToMainCamera();

        playerManager.BlockMovement(false);

        DialogueEditor.ConversationManager.Instance.EndConversation();
    }

    private void SwitchToThirdCamera()
    {
        if (thirdCamera != null && mainCamera != null)
        {
            mainCamera.enabled = false;
            thirdCamera.enabled = true;
        }
    }

    /// <summary>
    /// Needs both thirdCamera and mainCamera assigned, matching SwitchToThirdCamera, so the two
    /// toggle as a pair.
    /// </summary>
    private void SwitchToMainCamera()
    {
        if (thirdCamera != null && mainCamera != null)
        {
            thirdCamera.enabled = false;
            mainCamera.enabled = true;
        }
    }
}
