using UnityEngine;
using UnityEngine.UI;

public class CursorManager : MonoBehaviour
{

    private bool isCursorVisible = true; // Отслеживание состояния курсора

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
        isCursorVisible = true;
    }

    /// <summary>
    /// Метод для разблокировки курсора
    /// </summary>
    public void UnlockCursor()
    {
        Cursor.visible = true;
        isCursorVisible = false;
    }
}
