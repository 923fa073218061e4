using UnityEngine;
using UnityEngine.UI;

public class CursorManager : MonoBehaviour
{

    private bool isCursorLocked = true; // Отслеживание состояния курсора

    /// <summary>
    /// The cursor is hidden from the first frame; EndScript shows it again for the end panel.
    /// </summary>
    private void Start()
    {
        LockCursor();
    }

    /// <summary>
    /// Метод для блокировки курсора
    /// </summary>
    public void LockCursor()
    {
        Cursor.visible = false;
        isCursorLocked = true;
    }

    /// <summary>
    /// Метод для разблокировки курсора
    /// </summary>
    public void UnlockCursor()
    {
        Cursor.visible = true;
        isCursorLocked = false;
    }
}
