/*
 * Drives the first sequence-editing screen. Start copies the shared InfoEF.sequenceEnEdition into
 * the inputs, toggle groups and image picker, so that object has to be assigned before the scene
 * loads; Ef_ChoixSequences and Ef_AfficheurSequenceEdition assign a new Sequence or clones of a
 * stored one. The next-step button writes the inputs back into the same object before loading
 * Ef_EditeurSequenceFin, which is how the values reach the later screen. Cancel returns to
 * Ef_ChoixSequences without reading the inputs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Ecran pour saisir les informations générale d'une sequences
/// </summary>
public class Ef_EditerSequenceDebut : MonoBehaviour
{
    public TMP_Text affichageIdSequence;
    public Ef_SelectionTypeUsage selectionTypesUsage;
    public Ef_SelectionType saisiTypesQuestions;
    public Ef_SelectionType saisiTypesReponses;
    public Ef_SelectionType saisiTypesIndices;
    public Ef_SelectionType saisiTypesAstuces;
    public InputField saisiNbIndiceMin;
    public InputField saisiNomSequence;
    public InputField saisiDescription;
    public Toggle saisiNomEditable;
    public InputField saisiNbQuestions;
    public InputField saisiProportionQuestion;
    public InputField saisiMinuteQuestion;
    public Dropdown saisiDifficulte;

    public RechercherImagePC rechercherImageSequence;

    // Awake is called when the script instance is being loaded
    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {

        afficheSequenceAreediter();




    }

    // Update is called once per frame
    void Update()
    {
        
    }


    //---------------Action ecran------------


    public void clicPasserEtapeSuivante()
    {
        // The scene changes only when every check passes. On a failure an error is logged, and the
        // user stays here with any fields stored before the failing one.
        if (majSequenceEnEdition())
        {
            SceneControllerLauncher.loadByName("Ef_EditeurSequenceFin");
            
        }
        


    }
    public void clicAnnulerCreationSequence()
    {
        SceneControllerLauncher.loadByName("Ef_ChoixSequences");
    }
    /// <summary>
    /// Validates and stores in one pass, writing straight into InfoEF.sequenceEnEdition. The four
    /// numbers are parsed in order, and the first failure stops the method; int.TryParse leaves
    /// that field at 0. For example, with nbIndiceMin "3" and nbQuestions "abc", nbIndiceMin
    /// becomes 3, nbQuestion becomes 0 and the rest are unchanged.
    /// </summary>
    private bool majSequenceEnEdition()
    {

        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiNbIndiceMin), out InfoEF.sequenceEnEdition.nbIndiceMin))
        {
            FonctionDebug.Log("ERREUR: Veillez entrer un nombre d'indice minimum valide");
            return false;
        }
        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiNbQuestions), out InfoEF.sequenceEnEdition.nbQuestion))
        {
            FonctionDebug.Log("ERREUR: Veillez entrer un nombre de question valide");
            return false;
        }
        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiProportionQuestion), out InfoEF.sequenceEnEdition.proportionTempsJeu))
        {
            FonctionDebug.Log("ERREUR: Veillez entrer une proportion valide");
            return false;
        }
        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiMinuteQuestion), out InfoEF.sequenceEnEdition.ratioMinuteQuestion))
        {
            FonctionDebug.Log("ERREUR: Veillez entrer un nombre de question par minute valide");
            return false;
        }
        // An empty name is rejected only after the numbers have been stored. No other text field
        // is required, so an empty description passes.
        if (FonctionGeneral.obtenirSaisiText(saisiNomSequence) == "")
        {
            FonctionDebug.Log("Veuillez renseigner un nom pour la nouvelle séquence.");
            return false;
        }
        // The type lists, texts, checkbox, difficulty index and image link are copied only once
        // every check above has passed.
        InfoEF.sequenceEnEdition.typesUsages = selectionTypesUsage.recuperTypeUsage();
        InfoEF.sequenceEnEdition.typesQuestions = saisiTypesQuestions.lireType();
        InfoEF.sequenceEnEdition.typesReponses = saisiTypesReponses.lireType();
        InfoEF.sequenceEnEdition.typesIndices = saisiTypesIndices.lireType();
        InfoEF.sequenceEnEdition.typesAstuces = saisiTypesAstuces.lireType();

        InfoEF.sequenceEnEdition.nomDefaut = FonctionGeneral.obtenirSaisiText(saisiNomSequence);
        InfoEF.sequenceEnEdition.description = FonctionGeneral.obtenirSaisiText(saisiDescription);
        InfoEF.sequenceEnEdition.choixDuNom = FonctionGeneral.obtenirSaisiCheckBox(saisiNomEditable);
        InfoEF.sequenceEnEdition.choixDifficulte = saisiDifficulte.value;

        InfoEF.sequenceEnEdition.lienImage = rechercherImageSequence.obtenirUrlImage();

        
        return true;
    }



    //----------------affichage---------------------

    private void afficheSequenceAreediter()
    {
        // ecrireType only switches toggles on, so a toggle already on in the scene stays on even
        // if its index is missing from the stored list.
        saisiTypesQuestions.ecrireType(InfoEF.sequenceEnEdition.typesQuestions);
        saisiTypesReponses.ecrireType(InfoEF.sequenceEnEdition.typesReponses);
        saisiTypesIndices.ecrireType(InfoEF.sequenceEnEdition.typesIndices);
        saisiTypesAstuces.ecrireType(InfoEF.sequenceEnEdition.typesAstuces);


        FonctionGeneral.ecrireSurSaisiText(saisiNbIndiceMin, InfoEF.sequenceEnEdition.nbIndiceMin);
        FonctionGeneral.ecrireSurSaisiText(saisiNomSequence, InfoEF.sequenceEnEdition.nomDefaut);
        FonctionGeneral.ecrireSurSaisiText(saisiDescription, InfoEF.sequenceEnEdition.description);
        FonctionGeneral.ecrireSurSaisiText(saisiNbQuestions, InfoEF.sequenceEnEdition.nbQuestion);
        FonctionGeneral.ecrireSurSaisiText(saisiProportionQuestion, InfoEF.sequenceEnEdition.proportionTempsJeu);
        FonctionGeneral.ecrireSurSaisiText(saisiMinuteQuestion, InfoEF.sequenceEnEdition.ratioMinuteQuestion);

        FonctionGeneral.ecrireSaisiCheckBox(saisiNomEditable, InfoEF.sequenceEnEdition.choixDuNom);
        saisiDifficulte.value = InfoEF.sequenceEnEdition.choixDifficulte;

        // The picker gets the same server folder that Ef_EditerSequenceFin uploads to, plus the
        // stored link. majSequenceEnEdition reads the link back with obtenirUrlImage.
        rechercherImageSequence.initialisation("upload/Image/Sequence/", InfoEF.sequenceEnEdition.lienImage);

        // Shows the raw ID. A sequence duplicated through Ef_AfficheurSequenceEdition shows -1,
        // because both of its copies had their ID reset.
        affichageIdSequence.text = InfoEF.sequenceEnEdition.ID.ToString();

    }


}
