using UnityEngine;
using UnityEngine.UI;

public class AfficheTextImage : MonoBehaviour
{
    public Text affichageText;
    public Image affichageImage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void afficher(string inText)
    {
        affichageText.text = inText;
        affichageText.gameObject.SetActive(true);
        affichageImage.gameObject.SetActive(false);
    }
}
