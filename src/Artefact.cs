/*
 * Runs the artefact pickup. While the player stands in this trigger and the fourth quest has not
 * started, pressing F locks movement and camera and plays the artefact conversation. It then adds
 * a stone to the inventory, moves the quest chain from the third to the fourth quest and destroys
 * the model. Update watches ConversationManager each frame and calls EndDialogue once no
 * conversation is running, which frees movement and camera again. EndDialogue is public so
 * PauseScript can end this dialogue early with Q.
 */
using DialogueEditor;
using UnityEngine;

public class Artefact : MonoBehaviour
{
    private QuestManager questManager;
    private InventoryManager inventoryManager;
    private TogglePress togglePress;
    private CameraManager cameraManager;
    private AnimatorManager animatorManager;
    private PlayerManager playerManager;

    [SerializeField] private NPCConversation TalkForArtefact;
    [SerializeField] private GameObject ArtefactModel;
    /// <summary>
    /// True from the start of the artefact dialogue until EndDialogue; PauseScript reads it when
    /// resuming.
    /// </summary>
    public bool isArtefactActive;
    /// <summary>
    /// Set while a Player-tagged collider stays inside; PauseScript checks it to decide whether Q
    /// ends this dialogue.
    /// </summary>
    public bool isOnTrigger;
    private void Awake()
    {
        // FindAnyObjectByType returns null when no instance is loaded, so every manager used below
        // must exist in the scene.
        animatorManager = FindAnyObjectByType<AnimatorManager>();
        playerManager = FindAnyObjectByType<PlayerManager>();
        cameraManager = FindAnyObjectByType<CameraManager>();
        questManager = FindAnyObjectByType<QuestManager>();
        inventoryManager = FindAnyObjectByType<InventoryManager>();
        togglePress = FindAnyObjectByType<TogglePress>();
    }

    private void OnTriggerStay(Collider other)
    {
        /* When the player trigger */
        if (other.CompareTag("Player"))
        {
            isOnTrigger = true;
            // The prompt is offered under the same condition that F checks, so it stops appearing
            // once the fourth quest has started.
            if (!questManager.isForthQuestStart)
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
            togglePress.HideInfoUI();
        }
    }

    private void Update()
    {
        /* Player interaction */
        if (isOnTrigger)
        {
            /* Press F to start the dialogue */
            if (Input.GetKeyDown(KeyCode.F) && !questManager.isForthQuestStart)
            {
                togglePress.HideInfoUI();
                StartDialogueArtefact();
            }
            /* Pass the dialogue */
            if (!isArtefactActive)
            {
                // Outside a dialogue the camera is kept unlocked; when no conversation runs,
                // EndDialogue resets the locks and the rest of Update is skipped that frame.
                cameraManager.UnlockCamera();
                if (!ConversationManager.Instance.IsConversationActive)
                {
                    EndDialogue();
                    return;
                }
            }
            else
            {
                /* Select the answer or ready dialogue */
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
                {
                    // Enter or Space confirms the highlighted option of the running conversation.
                    ConversationManager.Instance.PressSelectedOption();
                }
                /* The dialogue has ended: release the locks */
                if (!ConversationManager.Instance.IsConversationActive)
                {
                    EndDialogue();
                }
            }
        }
    }

    private void StartDialogueArtefact()
    {
        /* Start Dialogue */
        /* Lock player movement */
        isArtefactActive = true;
        playerManager.BlockMovement(true);
        animatorManager.SetIdleAnimation();
        cameraManager.LockCamera();
        ConversationManager.Instance.StartConversation(TalkForArtefact);
        // If the conversation did not start, the locks are released at once; the pickup below
        // happens either way.
        if (!ConversationManager.Instance.IsConversationActive)
        {
            EndDialogue();
        }
        inventoryManager.AddStone();
        DestroyArtefact();
    }

    private void DestroyArtefact()
    {
        // CompleteThirdQuest must run first, because StartForthQuest only acts once
        // questThirdCompleted is true; both calls are ignored if the third quest never started.
        questManager.CompleteThirdQuest();
        questManager.StartForthQuest();
        Destroy(ArtefactModel);
    }

    public void EndDialogue()
    {
        isArtefactActive = false;
        // Stops any voice clip still playing before the conversation is closed.
        ConversationManager.Instance.AudioPlayer.Stop();
        playerManager.BlockMovement(false);
        cameraManager.UnlockCamera();
        ConversationManager.Instance.EndConversation();
    }

}
