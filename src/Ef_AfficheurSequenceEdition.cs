using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//Affiche les séquences dispos dans l'écran ChoixSequences
public class Ef_AfficheurSequenceEdition : MonoBehaviour
{
    /*
     * Contient la págé d'une séquence trouvé dans la base de donné a l'écran d'une page possible d'une séquence.
     * 
     * clicAjouterVersionGraphique:ajoute la séquence au formulaire en cours
     * 
     * clicEditerSequence: 
     *      - propose de modifier ou de dupliquer la séquence
     *      - enregistre en ram la séquence pour le bouton "Annuler saisi" 
     *      - enregistre en ram la séquence pour la faire modifier
     *      - passe à l'écran Ef_EditeurSequenceDebut
     *      
     */
    private Sequence sequence;
    public Text nomSequence;

    private DialogueModaleLauncher dialog;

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

    //--------------affichage--------------

    public void maj(Sequence inSequence, DialogueModaleLauncher inDialog)
    {
        // The dialog comes from the scene and is passed in, because this row is created from a
        // Resources prefab.
        dialog = inDialog;
        sequence = inSequence;
        nomSequence.text = inSequence.nomDefaut;
    }
    //--------------aglo----------------------
    public void clicAjouterVersionGraphique()
    {
        // The ID is added at the end, so the sequence shows last in step 3. The same ID can be
        // added more than once.
        InfoEF.formulaireEnEdition.listSequence.Add(sequence.ID);
        FonctionDebug.Log("Ajout de la sequence: " + sequence.ID.ToString());
    }
    public void clicEditerSequence()
    {
        // Both answers open the sequence editor. Only duplicating clears the ID.
        dialog.Open("Voulez vous modifier ou dupliquer la sequence ? ", 
            new UnityAction(() => modifierLaSequence()), "Modifier",
            new UnityAction(() => dupliquerLaSequence()), "Dupliquer");
    }
    void modifierLaSequence()
    {
        // Two separate clones: sequenceBase keeps the state before editing, and sequenceEnEdition
        // receives the changes.
        InfoEF.sequenceBase = FonctionGeneral.Clone(sequence);
        InfoEF.sequenceEnEdition = FonctionGeneral.Clone(sequence);
        SceneControllerLauncher.loadByName("Ef_EditeurSequenceDebut");
        FonctionDebug.Log("Ajout de la sequence: " + sequence.ID.ToString());
    }
    void dupliquerLaSequence()
    {
        InfoEF.sequenceBase = FonctionGeneral.Clone(sequence);
        InfoEF.sequenceEnEdition = FonctionGeneral.Clone(sequence);
        // Setting -1 on both clones detaches them from the source's ID, which is the ID passed to
        // the database write on save.
        InfoEF.sequenceBase.ID = -1;
        InfoEF.sequenceEnEdition.ID = -1;
        SceneControllerLauncher.loadByName("Ef_EditeurSequenceDebut");
        FonctionDebug.Log("dupliquer de la sequence: " + sequence.ID.ToString());
    }
}
