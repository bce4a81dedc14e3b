/*
 * Shows in the icon label whatever Unifont.FindByName returns for the input field's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoCode : MonoBehaviour
{
    public InputField field;
    public Text icon;

    public void SetIcon()
    {
        icon.text = Unifont.FindByName(field.text);
    }
}
