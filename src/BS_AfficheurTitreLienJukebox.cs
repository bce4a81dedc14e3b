/*
 * Shows one jukebox title with its artists and, when clicked, offers to link it to the sound
 * currently being edited. init stores the title, the dialog and the BS_lienAvecJukebox script.
 * clicTitre refuses a title whose first question entry already has a sound ID; otherwise it asks
 * for confirmation before starting the linking coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class BS_AfficheurTitreLienJukebox : MonoBehaviour
{
    public Text affichageNomTitre;
    public Text affichageArtistes;

    private QuestionEnLigne localTitre;
    private DialogueModaleLauncher dialog;
    private BS_lienAvecJukebox scriptLienJukebox;

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void init(QuestionEnLigne inTitre, DialogueModaleLauncher inDialog, BS_lienAvecJukebox inScriptLienJukebox)
    {
        localTitre = inTitre;
        dialog = inDialog;
        scriptLienJukebox = inScriptLienJukebox;
        affichageNomTitre.text = inTitre.recupQuestionTexte();
        affichageArtistes.text = inTitre.recupArtisteTitre();
    }


    public void clicTitre()
    {
        if (localTitre.question[0].idDonneeSon != -1)
        {
            dialog.Open("Ce titre Jukebox est déjà relié à un son de la bibliothèque.", () => {});
        }
        else
        {
            // The coroutine runs on this component, so Unity stops it if this row's GameObject is
            // destroyed or deactivated before it finishes.
            dialog.Open("Etes vous sûr de vouloir remplacer le son du titre \"" + localTitre.recupQuestionTexte() + "\" de l'artiste \"" + localTitre.recupArtisteTitre() + "\" par la donnée son actuellement éditée ?", () => { StartCoroutine(scriptLienJukebox.lieTitreJukeBoxAdonnneSon(localTitre)); }, "Enregistrer", () => { }, "Annuler");
        }
    }
}
