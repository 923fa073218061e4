using UnityEngine;

/// <summary>
/// Shows and hides the interaction prompts. isInfoUIShown is shared by both panels, so it reflects
/// only the last call.
/// </summary>
public class TogglePress : MonoBehaviour
{
    public bool isInfoUIShown;
    [SerializeField] private GameObject InfoPanel;
    [SerializeField] private GameObject StartInfoPanel;


    private void Start()
    {
        // Only InfoPanel is hidden at start. StartInfoPanel keeps its scene state.
        InfoPanel.SetActive(false);
    }

    /* method for showing the UI that player can start the dialogue with some personaj */
    public void ShowInfoUI()
    {
        isInfoUIShown = true;
        InfoPanel.SetActive(true);
    }

    /* hide the panel */
    public void HideInfoUI()
    {
        isInfoUIShown = false;
        InfoPanel.SetActive(false);
    }

    /* Show the panel at the beginning of the game */
    public void ShowStartInfoUI()
    {
        isInfoUIShown = true;
        StartInfoPanel.SetActive(true);
    }

    /* hide the panel */
    public void HideStartInfoUI()
    {
        isInfoUIShown = false;
        StartInfoPanel.SetActive(false);
    }
}
