using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Affichage récapitulatif des sequences de l'écran ÉD_Etape3
public class Ef_AfficheurSequenceVisu : MonoBehaviour
{
    //-------Parametre-------
    private Sequence sequence;
    public Text nomSequence;

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //--------------affichage-------------------

    public void maj(Sequence inSequence)
    {
        sequence = inSequence;
        nomSequence.text = inSequence.nomDefaut;
    }

    //-------------aglo------------------

    public void clicRetirerVersionGraphique()
    {
        // Remove drops only the first matching ID, so a sequence added twice keeps one entry. The
        // row is then destroyed.
        InfoEF.formulaireEnEdition.listSequence.Remove(sequence.ID);
        FonctionDebug.Log("Retirer la sequence: " + sequence.ID.ToString());
        Destroy(gameObject);
    }
    
}
