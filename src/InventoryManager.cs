/*
 * Tracks whether the player holds a note and a stone, and shows each item's icon once it is added.
 * Start hides the icons and the note description. Update polls ShowNote every frame, so pressing 1
 * opens the description and pressing 1 or Escape closes it. Other code adds items through AddNote
 * and AddStone and queries them through HasNote and HasStone.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField]
    private GameObject inventoryPanel; // Панель инвентаря (при необходимости)
    [SerializeField]
    private Image noteIcon; // UI элемент для записки
    [SerializeField]
    private Image stoneIcon; // UI элемент для камня
    [SerializeField]
    private Camera mainCamera;
    private AnimatorManager animatorManager;
    private InputManager inputManager;
    [SerializeField]
    private Image noteDesc;
    bool hasNote = false;
    bool hasStone = false;
    bool isNoteDescVisible = false;

    private void Awake()
    {
        inputManager = GetComponent<InputManager>();
        animatorManager = GetComponent<AnimatorManager>();
    }

    private void Start()
    {
        // Скрыть элементы инвентаря в начале
        if (noteIcon != null)
        {
            noteDesc.enabled = false;
            noteIcon.enabled = false;
            // Both the Image component and its GameObject are switched off, so AddNote must turn
            // both back on for the icon to appear.
            noteIcon.gameObject.SetActive(false);
        }
        if (stoneIcon != null)
        {
            stoneIcon.enabled = false;
            stoneIcon.gameObject.SetActive(false);
        }
    }

    // Метод для добавления записки в инвентарь
    public void AddNote()
    {
        // Setting this flag is what lets ShowNote open the description; the icon itself becomes
        // visible through the enable and activate steps that follow.
        hasNote = true;
        if (hasNote)
        {
            noteIcon.enabled = true;
            noteIcon.gameObject.SetActive(true);
        }
        if (noteIcon != null)
        {
            noteIcon.gameObject.SetActive(true);
        }
        Debug.Log("Записка добавлена в инвентарь.");
    }

    // Метод для добавления камня в инвентарь
    public void AddStone()
    {
        hasStone = true;
        if (hasStone)
        {
            stoneIcon.enabled = true;
            stoneIcon.gameObject.SetActive(true);
        }
        if (stoneIcon != null)
        {
            stoneIcon.gameObject.SetActive(true);
        }
        Debug.Log("Магический камень добавлен в инвентарь.");
    }

    // Метод для проверки наличия записки
    public bool HasNote()
    {
        return hasNote;
    }

    // Метод для проверки наличия камня
    public bool HasStone()
    {
        return hasStone;
    }

    public void ShowNote()
    {
        // This runs every frame from Update, and without the note nothing toggles.
        if (!hasNote || noteDesc == null) return; // Если записки нет, ничего не делать
        // The early return keeps the same key press from also reaching the close branch below in
        // this frame. Pressing 1 while hidden opens the description, and the next press of 1 or
        // Escape closes it.
        if (Input.GetKeyDown(KeyCode.Alpha1) && !isNoteDescVisible)
        {
            isNoteDescVisible = true;
            noteDesc.enabled = true;
            return;
        }
        if (isNoteDescVisible)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Escape))
            {
                isNoteDescVisible = false;
                noteDesc.enabled = false;
            }
        }
    }
    private void Update()
    {
        ShowNote();
    }
}
