/*
 * Edits one excerpt of a sound: its name and its start and end seconds, shown in three input
 * fields that stay locked until the Edit button unlocks them. The enEdition flag steers
 * clicSurValiderLeditionExtrait. While editing, a click validates the fields and locks them again.
 * Otherwise it hands the excerpt number to BS_editeurSon, either for a question block or as
 * animation waiting music, depending on static BibliothequeSon fields. recupExtraitSon rebuilds an
 * ExtraitSon from the current field text.
 */
using UnityEngine;
using UnityEngine.UI;



public class BS_afficheurExtrait : MonoBehaviour
{
    public InputField affichageNomExtrait;
    public InputField affichageSecondeDebut;
    public InputField affichageSecondFin;
    public GameObject affichageProblemEdition;
    
    /// <summary>
    /// True from an Edit click until a validation succeeds; reset to false by Start.
    /// </summary>
    public bool enEdition;

    private ExtraitSon localExtraitSon;
    private BS_editeurSon scriptEditeurSon;
    /// <summary>
    /// Position of this excerpt on the BS_editeurSon side, passed back to it for playback and for
    /// selection.
    /// </summary>
    private int localNumeroDeLextrait;
    private DialogueModaleLauncher dialog;


    // Start is called before the first frame update
    void Start()
    {
        affichageNomExtrait.interactable = false;
        affichageSecondeDebut.interactable = false;
        affichageSecondFin.interactable = false;
        enEdition = false;
        affichageProblemEdition.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void init(ExtraitSon inExtraitSon, DialogueModaleLauncher inDialog, int inNumeroExtrait, BS_editeurSon inScriptEditeurSon)
    {
        localExtraitSon = inExtraitSon;
        dialog = inDialog;
        scriptEditeurSon = inScriptEditeurSon;
        localNumeroDeLextrait = inNumeroExtrait;

        affichageNomExtrait.text = localExtraitSon.nom;
        affichageSecondeDebut.text = localExtraitSon.nbSecondDebut.ToString();
        affichageSecondFin.text = localExtraitSon.nbSecondFin.ToString();
    }


    public void clicSurLeBoutonEditer()
    {
        affichageNomExtrait.interactable = true;
        affichageSecondeDebut.interactable = true;
        affichageSecondFin.interactable = true;
        enEdition = true;

        // Copies the field values into the stored excerpt before playback. If a field does not
        // parse, TryParse writes 0 into that bound.
        float.TryParse(affichageSecondeDebut.text, out localExtraitSon.nbSecondDebut);
        float.TryParse(affichageSecondFin.text, out localExtraitSon.nbSecondFin);

        // Stops any current playback, then asks the editor to play excerpt number
        // localNumeroDeLextrait.
        scriptEditeurSon.diffuseurSons.clicBoutonArret();
        scriptEditeurSon.lancerLextraitDuSonEnEdition(localNumeroDeLextrait);
    }



    public void clicSurValiderLeditionExtrait()
    {
        FonctionDebug.Log("Num data bloc : " + BibliothequeSon.numDataBlocSurTotal);

        if (enEdition)
        {
            float testValue = 0;
            // testValue only receives the parse result. Validation needs a non-empty name and two
            // numeric fields, and nothing is written back to localExtraitSon here. Example: name
            // "Refrain" with times "12.5" and "abc" fails, so the fields stay open and
            // affichageProblemEdition is shown.
            if ((affichageNomExtrait.text != "") && float.TryParse(affichageSecondeDebut.text, out testValue) && float.TryParse(affichageSecondFin.text, out testValue))
            {
                affichageNomExtrait.interactable = false;
                affichageSecondeDebut.interactable = false;
                affichageSecondFin.interactable = false;
                enEdition = false;
                affichageProblemEdition.SetActive(false);
            }
            else
            {
                affichageNomExtrait.interactable = true;
                affichageSecondeDebut.interactable = true;
                affichageSecondFin.interactable = true;
                enEdition = true;
                affichageProblemEdition.SetActive(true);
            }
        }
        else
        {
            // A numDataBlocSurTotal other than -1 takes priority over musiqueAttenteAnimation.
            // With neither set, a click outside edit mode does nothing.
            if (BibliothequeSon.numDataBlocSurTotal != -1)
            {
                scriptEditeurSon.utilisationDeLextraitDansEditionQuestion(localNumeroDeLextrait);
            }
            else if (BibliothequeSon.musiqueAttenteAnimation)
            {
                scriptEditeurSon.utilisationDeLextraitCommeMusiqueAttenteAnimation(localNumeroDeLextrait);
            }
        }
    }


    public ExtraitSon recupExtraitSon()
    {
        // Built fresh from the field text rather than from localExtraitSon, so it reflects what is
        // typed. An unparsable time becomes 0.
        ExtraitSon tmpextrait = new ExtraitSon();
        tmpextrait.nom = affichageNomExtrait.text;
        float.TryParse(affichageSecondeDebut.text, out tmpextrait.nbSecondDebut);
        float.TryParse(affichageSecondFin.text, out tmpextrait.nbSecondFin);
        return tmpextrait;
    }



    public void clicSupprimerExtrait()
    {
        // Confirming destroys only this row's GameObject. Setting modificationEffectuee makes
        // verificationSiDoitEnregistrerAvant ask before the user leaves without saving.
        dialog.Open("Etes vous sûr de vouloir supprimer cette extrait ?", () => { Destroy(this.gameObject); SceneKaraoke.modificationEffectuee = true; }, "Supprimer", () => { }, "Annuler");
    }
}
