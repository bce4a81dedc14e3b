using UnityEngine;
using UnityEngine.UI;

public class InfoMR : MonoBehaviour {
    /// <summary>
    /// Name of the table holding resident-mode usage lists.
    /// </summary>
    public const string nomTableListUtilisation = "list_utilisations_mode_resident";


    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
