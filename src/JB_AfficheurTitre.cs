using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Row showing a song's title, artist and duration. Only the first question entry is used.
/// </summary>
public class JB_AfficheurTitre : MonoBehaviour
{
    public Text affichageTitre;
    public Text affichageArtiste;
    public Text affichageDuree;
    QuestionEnLigne localTitre;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(QuestionEnLigne inTitre)
    {
        localTitre = inTitre;
        affichageTitre.text = inTitre.question[0].texte;
        affichageArtiste.text = inTitre.recupArtisteTitre();
        affichageDuree.text = inTitre.recupTempsEnTexte();
    }

  
}
