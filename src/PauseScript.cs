/*
 * Runs the in-game pause menu, the settings panel and the volume sliders, and offers shortcuts
 * that end the scripted dialogues. Each frame, unless the settings panel is open, it calls
 * SkipInteract on both NPC scripts. It also lets Q end the note, artefact or opening dialogue when
 * the player is in that trigger, and toggles Pause and Resume on Escape. Pause freezes time,
 * pauses dialogue audio, hides the quest and inventory panels and locks camera and movement.
 * Resume reverses this and sets the camera and movement locks from the dialogue flags of the
 * interaction scripts. Slider values are converted to decibels and written to the mixer.
 */
using DialogueEditor;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour
{
    [Header("UI panels")]
    [SerializeField] private GameObject PauseMenu;
    [SerializeField] private GameObject Settings;
    [SerializeField] private GameObject inventoryPanel;
    [SerializeField] private GameObject questPanel;
    [SerializeField] private GameObject blackScreen;

    [Header("Quests moments")]
    [SerializeField] private StartConversation startConversation;
    [SerializeField] private NPCInteraction npcInteraction;
    [SerializeField] private Note note;
    [SerializeField] private NPCInteractionForWizard interactWizard;
    [SerializeField] private Artefact artefact;
    [SerializeField] private GameObject QuestLock;

    [Header("Audio moments")]
    [SerializeField] private Scrollbar masterVolumeSlider;
    [SerializeField] private Scrollbar musicVolumeSlider;
    [SerializeField] private Scrollbar dialogueVolumeSlider;
    [SerializeField] private AudioMixer audioMixer;

    private InputManager inputManager;
    private PlayerManager playerManager;
    private CameraManager cameraManager;
    private AnimatorManager animatorManager;
    private QuestManager questManager;
    private CursorManager cursorManager;

    /// <summary>
    /// Changed only by Pause and Resume; the Escape handler reads it to choose between them.
    /// </summary>
    public bool isPaused = false;

    /// <summary>
    /// Unity calls Awake before Start, so cursorManager is already found when the cursor is locked
    /// here.
    /// </summary>
    private void Start()
    {
        /* Disable all UI and set UI sliders for music and other sounds */
        cursorManager.LockCursor();
        Settings.SetActive(false);
        PauseMenu.SetActive(false);

        masterVolumeSlider.value = 1f;
        // Music starts at 0.2, about -14 dB after conversion; master and dialogue start at full
        // level, 0 dB.
        musicVolumeSlider.value = 0.2f;
        dialogueVolumeSlider.value = 1f;

        // The listeners are attached only below, so these calls are what push the start levels to
        // the mixer.
        SetMasterVolume(masterVolumeSlider.value);
        SetMusicVolume(musicVolumeSlider.value);
        SetDialogueVolume(dialogueVolumeSlider.value);

        // From now on every slider change is applied to the mixer straight away.
        masterVolumeSlider.onValueChanged.AddListener(SetMasterVolume);
        musicVolumeSlider.onValueChanged.AddListener(SetMusicVolume);
        dialogueVolumeSlider.onValueChanged.AddListener(SetDialogueVolume);

    }

    private void Awake()
    {
        cursorManager = FindAnyObjectByType<CursorManager>();
        inputManager = FindAnyObjectByType<InputManager>();
        playerManager = FindAnyObjectByType<PlayerManager>();
        cameraManager = FindAnyObjectByType<CameraManager>();   
        animatorManager = FindAnyObjectByType<AnimatorManager>();
        questManager = FindAnyObjectByType<QuestManager>();
    }

    private void Update()
    {
        /*option: settings */
        if (Settings.activeSelf)
        {
            // While the settings panel is open, Escape, Q and the skip calls are all ignored until
            // ExitSettings closes it.
            return;
        }
        /* Skip dialogue */ 
        npcInteraction.SkipInteract();
        interactWizard.SkipInteract();
        /* From paper -> dialogue with hal*/
        if (Input.GetKeyDown(KeyCode.Q) && note.isOnTrigger)
        {
            // The three Q checks are independent, so one press ends every dialogue whose trigger
            // the player is in.
            note.EndDialogue();
        }
        /* From stone -> dialogue with hal*/
        if (Input.GetKeyDown(KeyCode.Q) && artefact.isOnTrigger)
        {
            artefact.EndDialogue();
        }
        /* From first conversation */
        if (Input.GetKeyDown(KeyCode.Q) && startConversation.isOnTrigger)
        {
            startConversation.EndDialogue();
        }
        /* For open pause menu */
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles the pause state; timeScale 0 does not stop Update, so the next press
            // can still resume.
            if (!isPaused)
            {
                Pause();
            }
            else if (isPaused)
            {
                Resume();
            }
        }
        else
        {
            return;
        }

    }

    /* method "sttings" buttons in actions with UI panels */
    public void SettingsButton()
    {
        // Swapping the pause menu for the settings panel also makes Update ignore Escape until
        // ExitSettings runs.
        Settings.SetActive(true);
        PauseMenu.SetActive(false);
    }

    public void ExitSettings()
    {
        Settings.SetActive(false);
        PauseMenu.SetActive(true);

    }

    public void Resume()
    {
        /* Resume the game after the pause */
        /* Lock cursor and ununlock player movement */
        cursorManager.LockCursor();
        // Resume mirrors Pause: dialogue audio continues, the quest lock and panels return and
        // time runs again at scale 1.
        ConversationManager.Instance.AudioPlayer.UnPause();
        QuestLock.SetActive(true);
        PauseMenu.SetActive(false);
        startConversation.isDialogueActive = true;
        Time.timeScale = 1f;
        questPanel.SetActive(true);
        inventoryPanel.SetActive(true);
        // The camera stays locked only when both NPC dialogues are active; movement is blocked
        // again if either one is.
        if (!npcInteraction.isDialogueActive || !interactWizard.isDialogueActive)
        {
            cameraManager.UnlockCamera();
        }
        if (npcInteraction.isDialogueActive || interactWizard.isDialogueActive)
        {
            playerManager.BlockMovement(true);
        }
        if (note.isNoteActive || artefact.isArtefactActive || startConversation.isDialogueActive)
        {
            cameraManager.UnlockCamera();
        }
        else
        {
            playerManager.BlockMovement(false);
        }
        isPaused = false;

    }
    
    public void Pause()
    {
        /* Put the game on Pause */
        /* Unlock the cursor and block the player movement */
        cursorManager.UnlockCursor();
        // Pausing the conversation audio keeps voice lines from running on while time is frozen;
        // Resume calls UnPause.
        ConversationManager.Instance.AudioPlayer.Pause();
        startConversation.isDialogueActive = false;
        QuestLock.SetActive(false);
        PauseMenu.SetActive(true);
        // Scale 0 stops Time.deltaTime-based motion and physics, but Update and input keep
        // running.
        Time.timeScale = 0f;
        questPanel.SetActive(false);
        animatorManager.SetIdleAnimation();
        inventoryPanel.SetActive(false);
        cameraManager.LockCamera();
        playerManager.BlockMovement(true);
        isPaused = true;
    }

    /* quitgame method with loadscene*/
    public void QuitGame()
    {
        // Loads the main menu scene by name, so that scene must be in the build settings.
        SceneManager.LoadScene("MainMenu");
    }

    /*Audio method */

    public void SetMasterVolume(float volume)
    {
        // 20·log10 turns the linear slider value into decibels: 1 gives 0 dB and 0.5 about -6 dB;
        // the 0.0001 floor turns 0 into -80 dB instead of negative infinity.
        float dB = Mathf.Log10(Mathf.Max(volume, 0.0001f)) * 20;
        // The string must match an exposed parameter name on the mixer; the other two setters do
        // the same with "Music" and "Dialogue".
        audioMixer.SetFloat("Master", dB);
    }

    public void SetMusicVolume(float volume)
    {
        float dB = Mathf.Log10(Mathf.Max(volume, 0.0001f)) * 20;
        audioMixer.SetFloat("Music", dB);
    }

    public void SetDialogueVolume(float volume)
    {
        float dB = Mathf.Log10(Mathf.Max(volume, 0.0001f)) * 20;
        audioMixer.SetFloat("Dialogue", dB);
    }

}
