/*
 * Handles picking up the note. While the first quest is not completed, standing in this trigger
 * shows a prompt. Once the first quest has started, F locks movement and camera and plays the note
 * conversation. It then adds the note to the inventory, completes the first quest, starts the
 * second and destroys the note model. Update releases the locks through EndDialogue once the
 * conversation stops, and PauseScript can call EndDialogue directly when Q is pressed inside the
 * trigger.
 */
using DialogueEditor;
using UnityEngine;

public class Note : MonoBehaviour
{
    [SerializeField] private NPCConversation ThirdNoteConversation;
    [SerializeField] private GameObject NoteModel;

    private QuestManager questManager;
    private InventoryManager inventoryManager;
    private PlayerManager playerManager;
    private TogglePress togglePress;
    private CameraManager cameraManager;
    private AnimatorManager animatorManager;
    public bool isNoteActive;
    public bool isOnTrigger;


    private void Awake()
    {
        togglePress = FindAnyObjectByType<TogglePress>();
        questManager = FindAnyObjectByType<QuestManager>();
        inventoryManager = FindAnyObjectByType<InventoryManager>();
        playerManager = FindAnyObjectByType<PlayerManager>();        
        cameraManager = FindAnyObjectByType<CameraManager>();        
        animatorManager = FindAnyObjectByType<AnimatorManager>();
    }

    private void OnTriggerStay(Collider other)
    {
        /* When the player trigger */
        if (other.CompareTag("Player") && !questManager.questFirstCompleted)
        {
            // After the first quest is completed the player is no longer registered as inside, so
            // the prompt and F stop working here.
            isOnTrigger = true;
            if (!questManager.questFirstCompleted)
            {
                togglePress.ShowInfoUI();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        /* When the player leaves the trigger */
        if (other.CompareTag("Player"))
        {
            isOnTrigger = false;
            if (!questManager.questFirstCompleted)
            {
                // The prompt is hidden only while the first quest is open, matching the condition
                // under which it was shown.
                togglePress.HideInfoUI();
            }
        }
    }

    private void Update()
    {

        /* Player interaction */
        if (isOnTrigger)
        {
            /* Press F for start dialog */
            if (Input.GetKeyDown(KeyCode.F) && questManager.isFirstQuestStart)
            {
                // F is accepted only after the first quest has started; before that the prompt can
                // appear but pressing F does nothing.
                togglePress.HideInfoUI();
                StartNoteInteraction();
            }

            /* Pass the dialog */
            if (isNoteActive)
            {
                // While the note dialogue runs the camera stays unlocked, and EndDialogue is
                // called as soon as ConversationManager reports no active conversation.
                cameraManager.UnlockCamera();
                if (!ConversationManager.Instance.IsConversationActive)
                {
                    EndDialogue();
                }
            }
        }
        else
        {
            /* Select the answer or ready dialogue */
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
            {
                // Outside the trigger, Enter or Space still confirms the selected option of
                // whatever conversation is running and unlocks the camera.
                cameraManager.UnlockCamera();
                ConversationManager.Instance.PressSelectedOption();
            }
        }

    }

    private void StartNoteInteraction()
    {
        /* Start Dialogue */
        /* Lock player movement */
        isNoteActive = true;
        playerManager.BlockMovement(true);
        animatorManager.SetIdleAnimation();
        cameraManager.LockCamera();
        ConversationManager.Instance.StartConversation(ThirdNoteConversation);
        // If the conversation did not start, the locks are released immediately; the pickup below
        // happens regardless.
        if (!ConversationManager.Instance.IsConversationActive)
        {
            EndDialogue();
        }
        // AddNote must come before DestroyNote, because StartSecondQuest also requires
        // inventoryManager.HasNote().
        inventoryManager.AddNote();
        DestroyNote();
    }


    private void DestroyNote()
    {
        // The first quest must be marked completed first, since StartSecondQuest checks
        // questFirstCompleted.
        questManager.CompleteFirstQuest();
        questManager.StartSecondQuest();
        Destroy(NoteModel);
    }

    public void EndDialogue()
    {
        isNoteActive = false;
        ConversationManager.Instance.AudioPlayer.Stop();
        playerManager.BlockMovement(false);
        cameraManager.UnlockCamera();
        ConversationManager.Instance.EndConversation();
    }
    
}
