using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndScript : MonoBehaviour
{
    [SerializeField]
    private GameObject endScenePanel; // Панель с сообщением о конце
    private QuestManager questManager; // Сcсылка на QuestManager
    private NPCInteraction npcInteraction; // Ссылка на NPCInteraction
    [SerializeField]
    private float fadeDuration = 2f; // Время постепенного появления

    private CursorManager cursorManager; // Ссылка на CursorManager

    private void Awake()
    {
        cursorManager = FindAnyObjectByType<CursorManager>();
        questManager = FindAnyObjectByType<QuestManager>();
        npcInteraction = FindAnyObjectByType<NPCInteraction>();
    }

    private void Start()
    {
        // The panel must start hidden, or the activeSelf check in Update would never start the
        // fade.
        endScenePanel.SetActive(false); // Убедиться, что панель скрыта в начале
    }

    private void Update()
    {
        // Проверка, если все задания выполнены
        if (questManager.questForthCompleted && !endScenePanel.activeSelf && !npcInteraction.isDialogueActive)
        {
            // FadeInPanel activates the panel before its first yield, so this branch runs only
            // once.
            cursorManager.UnlockCursor();
            questManager.EndGame();
            StartCoroutine(FadeInPanel()); // Запуск постепенного появления панели
        }
    }

    /// <summary>
    /// Корутин для постепенного появления панели
    /// </summary>
    /// <returns></returns>
    private IEnumerator FadeInPanel()
    {
        endScenePanel.SetActive(true); // Делаем панель активной

        CanvasGroup canvasGroup = endScenePanel.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = endScenePanel.AddComponent<CanvasGroup>(); // Добавить компонент, если его нет
        }

        canvasGroup.alpha = 0f; // Начальная прозрачность
        float elapsedTime = 0f;

        // Постепенное увеличение прозрачности
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(0f, 1f, elapsedTime / fadeDuration); // Прозрачность увеличивается
            yield return null;
        }

        // With fadeDuration zero or less the loop never runs, so only this line makes the panel
        // visible.
        canvasGroup.alpha = 1f; // Убедиться, что прозрачность достигла максимума
    }

    public void ExitToMainMenu()
    {
        // The name must match a scene added to the build settings.
        SceneManager.LoadScene("MainMenu");
    }
}
