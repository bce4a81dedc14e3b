/*
 * Sets the icon label's font size to the slider value, rounded to an integer.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoSizes : MonoBehaviour
{
    public Slider slider;
    public Text icon;

    public void UpdateSize()
    {
        icon.fontSize = Mathf.RoundToInt(slider.value);
    }
}
