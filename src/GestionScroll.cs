using UnityEngine;
using UnityEngine.UI;

public class GestionScroll : MonoBehaviour
{
    public Scrollbar scrollBar;
    public float sensibilite;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis("Mouse ScrollWheel") != 0f) {
            // Larger sensibilite means slower scrolling; the Scrollbar clamps the value to 0..1.
            scrollBar.value += Input.GetAxis("Mouse ScrollWheel") / sensibilite;
        }
    }
}
