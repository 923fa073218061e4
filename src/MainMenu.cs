/*
 * Button handlers for the main menu: loading the game scene, opening and closing the settings
 * panel, quitting, and locking and hiding the cursor for play.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject Settings;
    private bool isCursorLocked;

    public void StartGame()
    {
        SceneManager.LoadScene("MainScene");
        // The cursor state is global, so the lock carries over into MainScene.
        LockCursor();
    }

    public void OpenSettings()
    {
        Settings.SetActive(true);
    }

    public void ExitSettings()
    {
        Settings.SetActive(false);
    }

    public void ExitGame()
    {
        Debug.Log("Game Closed");
        // Application.Quit does nothing inside the editor, so there the log line is the only
        // visible result.
        Application.Quit();
    }

    public void LockCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        isCursorLocked = true;
    }
}
