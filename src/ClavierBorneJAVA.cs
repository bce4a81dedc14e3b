using UnityEngine;
using UnityEngine.UI;

//permet de mettre un clavier virtuelle sur les borne JAVA
public class ClavierBorneJAVA : MonoBehaviour
{
    public GameObject ensembleVisible; // permet d'afficher de désafficher le clavier
    public OnScreenKeyboard oskOnScreenKeyboard;
    public bool avecTextPleinEncran; // permettre d'afficher le texte lors du premier clavier

    // Start is called before the first frame update
    void Awake()
    {
        ensembleVisible.SetActive(false);
        
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicInputField(InputField inInputField)
    {
        if(PlateformeUtilise.actuelle == pla.BiscuitJava)
        {
            FonctionDebug.Log("clic entrer clavier");
            oskOnScreenKeyboard.focus = inInputField;
            oskOnScreenKeyboard.affichageTextEnCours.text = inInputField.text;
            oskOnScreenKeyboard.affichageTextEnCours.gameObject.SetActive(avecTextPleinEncran);
            ensembleVisible.SetActive(true);
        }
    }

    public void clicFermerClavier()
    {
        ensembleVisible.SetActive(false);
    }
}
