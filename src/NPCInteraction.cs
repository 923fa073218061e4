/*
 * Runs an NPC dialogue. While the player stays in its trigger a prompt shows, and pressing F
 * switches to a close-up camera, blocks movement and picks a conversation from quest progress.
 * SkipInteract runs every frame: it forwards Return or Space to the conversation, ends the
 * dialogue once no conversation is active, and lets Q abort it. EndDialogue undoes StartDialogue's
 * camera, movement and audio changes.
 */
using TMPro;
using DialogueEditor;
using UnityEngine;

public class NPCInteraction : MonoBehaviour
{
    [SerializeField] private NPCConversation firstConversation;
    [SerializeField] private NPCConversation fifthConversation;

    [SerializeField] private Camera mainCamera;
    [SerializeField] private Camera secondaryCamera;

    private PlayerManager playerManager;
    private AnimatorManager animatorManager;
    private QuestManager questManager;
    private InventoryManager inventoryManager;
    private TogglePress togglePress;

    private bool isPlayerInTrigger = false;
    /// <summary>
    /// Set in StartDialogue and cleared in EndDialogue; while true, F cannot restart the dialogue
    /// and Q can abort it.
    /// </summary>
    public bool isDialogueActive = false;

    private void Awake()
    {
        playerManager = FindAnyObjectByType<PlayerManager>();
        animatorManager = FindAnyObjectByType<AnimatorManager>();
        questManager = FindAnyObjectByType<QuestManager>();
        inventoryManager = FindAnyObjectByType<InventoryManager>();
        togglePress = FindAnyObjectByType<TogglePress>();
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInTrigger = true;
            // The prompt shows unless the first quest has started and the fourth is completed;
            // once both hold, no prompt appears.
            if (!questManager.isFirstQuestStart || !questManager.questForthCompleted)
            {
                togglePress.ShowInfoUI();
            }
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
        if (isPlayerInTrigger && !isDialogueActive && Input.GetKeyDown(KeyCode.F))
        {
            togglePress.HideInfoUI();
            StartDialogue();
        }
    }

    public void SkipInteract()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
            ConversationManager.Instance.PressSelectedOption();

        // Every frame without an active conversation this ends the dialogue again, re-enabling the
        // main camera and unblocking movement.
        if (!ConversationManager.Instance.IsConversationActive)
        {
            EndDialogue();
        }

        if (Input.GetKeyDown(KeyCode.Q) && isDialogueActive)
        {
            ConversationManager.Instance.AudioPlayer.Stop();
            EndDialogue();
        }
    }

    private void StartDialogue()
    {
        isDialogueActive = true;

        animatorManager.SetIdleAnimation();
        // Called on every dialogue start, whichever conversation is chosen below.
        questManager.StartFirstQuest();

        ConversationManager.Instance.AudioPlayer.Play();

        SwitchToSecondaryCamera();

        // If the first quest is done but the fourth has not started, no conversation starts; the
        // next frame's SkipInteract then finds none active and ends the dialogue, restoring camera
        // and movement.
        if (!questManager.questFirstCompleted)
        {
            ConversationManager.Instance.StartConversation(firstConversation);
        }
        else if (questManager.isForthQuestStart && isPlayerInTrigger)
        {
            ConversationManager.Instance.StartConversation(fifthConversation);
            // The fourth quest counts as complete as soon as the fifth conversation opens, not
            // when it ends.
            questManager.CompleteForthQuest();
        }
        playerManager.BlockMovement(true);
    }

    public void EndDialogue()
    {

        isDialogueActive = false;

        ConversationManager.Instance.AudioPlayer.Stop();

        SwitchToMainCamera();

        playerManager.BlockMovement(false);

        DialogueEditor.ConversationManager.Instance.EndConversation();

    }


    private void SwitchToSecondaryCamera()
    {
        // Both cameras must be assigned; if either is missing the view stays unchanged.
        if (secondaryCamera != null && mainCamera != null)
        {
            mainCamera.enabled = false;
            secondaryCamera.enabled = true;
        }
    }

    private void SwitchToMainCamera()
    {
        if (secondaryCamera != null && mainCamera != null)
        {
            secondaryCamera.enabled = false;
            mainCamera.enabled = true;
        }
    }
}
