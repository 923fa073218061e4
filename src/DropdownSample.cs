/*
 * On the button click, writes both dropdown values to the text, or an error message when the
 * placeholder dropdown's value is below zero, which the code treats as no selection.
 */
using TMPro;
using UnityEngine;

public class DropdownSample : MonoBehaviour
{

    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value
            : "Error: Please make a selection";
    }
}
