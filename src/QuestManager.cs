/*
 * Tracks progress through a chain of four quests and drives the quest text and map markers. Each
 * StartXQuest acts only when the previous quest is completed and this one has not started yet; the
 * second also needs the note in the inventory. Each CompleteXQuest acts only once its quest has
 * started, so calls made out of order are ignored. Starting a quest rewrites the text and moves
 * the visible marker from markerQuest to house, mountain, forest and back to markerQuest;
 * completing the fourth hides it. Note and Artefact read the public flags and call these methods.
 */
using DialogueEditor;
using TMPro;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    [Header("Quests completed")]
    public string currentQuest = null;

    /// <summary>
    /// Each quest has a started and a completed flag; interaction scripts gate their prompts and
    /// keys on them.
    /// </summary>
    public bool questFirstCompleted = false;
    public bool isFirstQuestStart = false;

    public bool questSecondCompleted = false;
    public bool isSecondQuestStart = false;


    public bool questThirdCompleted = false;
    public bool isThirdQuestStart = false;


    public bool questForthCompleted = false;
    public bool isForthQuestStart = false;


    [Header("Markers for quests")]

    public GameObject markerQuest;
    public GameObject markerHouse;
    public GameObject markerMountain;
    public GameObject markerForest;

    [Header("UI")]
    private bool isQuestUIShown = false;
    [SerializeField] public GameObject questPanel;
    [SerializeField] private TextMeshProUGUI questText;

    private InventoryManager inventoryManager;
    private NPCInteraction nPCInteraction;
    /// <summary>
    /// Awake hides the quest panel and leaves only markerQuest visible; GameBeginingQuest later
    /// shows the panel.
    /// </summary>
    private void Awake()
    {
        nPCInteraction = FindAnyObjectByType<NPCInteraction>();
        inventoryManager = FindAnyObjectByType<InventoryManager>();
        HideQuestUI();      
        markerQuest.SetActive(true);
        markerHouse.SetActive(false);
        markerMountain.SetActive(false);
        markerForest.SetActive(false);
    }

    //Start text in game
    public void GameBeginingQuest()
    {
        // The panel is shown before the opening text is written.
        ShowQuestUI();
        UpdateQuestText("Кажется, Хальдрик хотел видеть тебя. Отправляйся к нему.");
    }

    //Start first quest
    public void StartFirstQuest()
    {
        // The guard makes repeat calls harmless, because the text and markers are changed only
        // once.
        if (!isFirstQuestStart)
        {
            isFirstQuestStart = true;
            // Starting also clears the completed flag, so the quest can only count as completed
            // after it has begun.
            questFirstCompleted = false;
            UpdateQuestText("Отправляйся к дому Скалдрена.");
            /* Effect marker */
            markerQuest.SetActive(false);
            markerHouse.SetActive(true);
        }
    }

    // Complete First quest
    public void CompleteFirstQuest()
    {
        // Completion is ignored unless the quest has started, so a pickup before that does not
        // count.
        if (!questFirstCompleted && isFirstQuestStart)
        {
            questFirstCompleted = true;
        }
    }

    //Start second quest 
    public void StartSecondQuest()
    {
        // Besides the order check, the note must already be in the inventory; Note adds it just
        // before calling this.
        if (questFirstCompleted && !isSecondQuestStart && inventoryManager.HasNote())
        {
            isSecondQuestStart = true;
            UpdateQuestText("Скалдрен должен быть где-то в на дороге к горам. Разыщи его.\r\n");
            markerHouse.SetActive(false);
            markerMountain.SetActive(true);
        }
    }

    // Complete Second quest
    public void CompleteSecondQuest()
    {
        // Same pattern as the first quest: completion counts only after StartSecondQuest has run.
        if (!questSecondCompleted && isSecondQuestStart)
        {
            questSecondCompleted = true;
        }
    }

    // Start third quest
    public void StartThirdQuest()
    {
        if (questSecondCompleted && !isThirdQuestStart)
        {
            isThirdQuestStart = true;
            UpdateQuestText("Кажется я видел какой-то знак около дороги, может он видет к аванпосту мракочащи\n");
            markerMountain.SetActive(false);
            markerForest.SetActive(true);
        }
    }

    // Complete third quest
    public void CompleteThirdQuest()
    {
        if (!questThirdCompleted && isThirdQuestStart)
        {
            questThirdCompleted = true;
        }
    }

    // Start forth quest
    public void StartForthQuest()
    {
        // Requires the third quest completed; Artefact completes it immediately before calling
        // this.
        if (questThirdCompleted && !isForthQuestStart)
        {
            isForthQuestStart = true;
            UpdateQuestText("Ты отыскал артефакт! Возвращайся к Хальдрику как можно скорее.");
            markerForest.SetActive(false);
            markerQuest.SetActive(true);
        }
    }

    // Complete forth quest
    public void CompleteForthQuest()
    {
        // Hiding markerQuest here leaves no marker visible once the chain is finished.
        if (!questForthCompleted && isForthQuestStart)
        {
            questForthCompleted = true;
            markerQuest.SetActive(false);
        }
    }

    // End game
    public void EndGame()
    {
        // Does nothing until the fourth quest is completed.
        if (questForthCompleted)
        {
            UpdateQuestText("Ты справился с поручением Хальдрика. Пока можешь отдыхать. Но только пока...");
        }
    }

    //Update text of quest
    void UpdateQuestText(string text)
    {
        // A missing text reference is logged as an error instead of throwing, and the caller's
        // flag and marker changes still take effect.
        if (questText != null)
        {
            questText.text = text;
        }
        else
        {
            Debug.LogError("Не подключен TextMeshProUGUI для обновления текста!");
        }
    }

    //Method for show quest panel in scene
    public void ShowQuestUI()
    {
        // The flag is set only when a panel exists, so a missing panel keeps the flag false.
        if (!isQuestUIShown)
        {
            if (questPanel != null)
            {
                questPanel.SetActive(true);
                isQuestUIShown = true;
                Debug.Log("Quest UI shown.");
            }
        }
    }

    //Method for hide quest panel in scene
    public void HideQuestUI()
    {
        // Unlike ShowQuestUI, hiding ignores the flag and always deactivates an assigned panel.
        if (questPanel != null) 
        { 
            questPanel.SetActive(false);
            isQuestUIShown = false;
            Debug.Log("Quest UI hidden.");
        }
        
    }
}
