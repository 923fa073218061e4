using DialogueEditor;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opening sequence. The scene starts frozen behind a black screen. On the first Update it resumes
/// time, fades the screen over five seconds and starts the opening conversation.
/// </summary>
public class StartConversation : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] private Image blackScreen;

    [Header("Dialogue")]
    [SerializeField] private NPCConversation startConversation;

    [SerializeField] private GameObject TriggerModel;

    private QuestManager questManager;
    private PlayerManager playerManager;
    private CameraManager cameraManager;
    private AnimatorManager animatorManager;

    public bool isDialogueActive = false;
    /// <summary>
    /// isStartConversation is set once and never cleared, so the opening conversation starts only
    /// once even after Pause clears isDialogueActive.
    /// </summary>
    public bool isStartConversation = false;
    public bool isOnTrigger;

    private bool isCursorLocked = true;

    /* When the player reaches the game in a certain trigger and get the textt for quest */

    private void OnTriggerStay(Collider other)
    {
        //When the player -trigger
        if (other.CompareTag("Player"))
        {
            isOnTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        //when the player leaves the trigger
        if (other.CompareTag("Player"))
        {
            isOnTrigger = false;
            // Leaving the trigger removes TriggerModel and shows the first quest text.
            Destroy(TriggerModel);
            questManager.GameBeginingQuest();
        }
    }

    /// <summary>
    /// Start runs after every Awake in the scene, so cameraManager is already assigned.
    /// </summary>
    private void Start()
    {
        //First start
        /* Show the black screen, stop the time, lock camera and unlock cursor for better UI in game */
        blackScreen.color = new Color(0, 0, 0, 1);
        // Update still runs at time scale 0, so the next frame can restart time.
        Time.timeScale = 0f;
        cameraManager.LockCamera();
        // isCursorLocked starts true, so the cursor is always unlocked here.
        if (isCursorLocked)
        {
            UnlockCursor(); 
        }
    }

    private void Awake()
    {
        animatorManager = FindAnyObjectByType<AnimatorManager>();
        questManager = FindAnyObjectByType<QuestManager>();
        playerManager = FindAnyObjectByType<PlayerManager>();
        cameraManager = FindAnyObjectByType<CameraManager>();
    }

    private void Update()
    {
        /* If the player not trigger in the box, and nont start the dialogue - start it  */
        if (!isDialogueActive && !isStartConversation)
        {
            // StartDialogueSequence restores the time scale to 1 before the fade starts. At 0,
            // Time.deltaTime would be 0 and the fade would never finish.
            StartDialogueSequence();
            StartDialogue();
        }

        /*Player interactions */
        /* if the player - talk with Hal ( dialogue) */
        if (isOnTrigger)
        {
            if (isDialogueActive)
            {
                /* enable the camera again after the end of the dialogue (can be changed depends of player. Float only for this beginning )*/
                cameraManager.UnlockCamera();
                /* Close the dialog */
                if (!ConversationManager.Instance.IsConversationActive)
                {
                    EndDialogue();
                }
            }
        }
        /* if the player - talk for the answer */
        else
        {
            if (isDialogueActive)
            {
                /* select the answer with a button " Enter or Space "*/
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
                {
                    ConversationManager.Instance.PressSelectedOption();
                }
            }
        }

    }

    private void StartDialogueSequence()
    {
        /* Start the dialogue with Hal */
        /* time is moving again */
        Time.timeScale = 1f;
        isDialogueActive = true;
        StartCoroutine(FadeOutBlackScreen());
    }

    /* Dellay for tthe black screen and fading part */
    private IEnumerator FadeOutBlackScreen()
    {
        /*Duration 5 seconds */
        float fadeDuration = 5f;
        float elapsedTime = 0f;

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // appearance based on the A-channel
            float alpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeDuration);
            blackScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }

        // Make the background transparent. We can return and see what's going on
        blackScreen.color = new Color(0, 0, 0, 0);
        blackScreen.gameObject.SetActive(false);
    }

    private void StartDialogue()
    {
        /* Start Dialogue */
        /* Player see the charachted(pic for dialogue), say the conversation and player can chouse the reacion to the dialogue */
        /* Lock player movement */
        isStartConversation = true;
        playerManager.BlockMovement(true);
        cameraManager.LockCamera();
        animatorManager.SetIdleAnimation();
        ConversationManager.Instance.StartConversation(startConversation);
        if (!ConversationManager.Instance.IsConversationActive)
        {
            EndDialogue();
        }
    }

    public void EndDialogue()
    {
        /* After the dialogue - deleting the background which we beg anfor the beginning of the game. not highliht and makes the game more clear */
        blackScreen.gameObject.SetActive(false);

        isDialogueActive = false;
        playerManager.BlockMovement(false);
        cameraManager.UnlockCamera();
        ConversationManager.Instance.EndConversation();
    }

    public void UnlockCursor()
    {
        /* Unlock the currsor for menu*/
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        isCursorLocked = false;
    }
}
