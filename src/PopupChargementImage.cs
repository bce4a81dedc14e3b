using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup behaviour whose only state is the text field below; Start and Update do nothing.
/// </summary>
public class PopupChargementImage : MonoBehaviour
{
    public Text textePopup;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
