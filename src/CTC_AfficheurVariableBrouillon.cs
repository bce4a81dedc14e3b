/*
 * Shows a scratch line for one variable: its icon, an equals sign, and its real value under a
 * cover. The player types a guess into the covered cell. After each validation,
 * modifValeurParUtilisateur decides whether to show the button that pushes the value into the
 * equations. clicVisualiserDansOperation sends either the guess or, once uncovered, the real value
 * to the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CTC_AfficheurVariableBrouillon : MonoBehaviour
{
    public GameObject objetElement;
    public GameObject supportObjetElement;
    /// <summary>
    /// The covered result cell. It is the only one of the three cells created by init that receives
    /// this script for change notifications.
    /// </summary>
    public CTC_AfficheurElementOperation afficheurResultatCache;
    public RectTransform rectTransformScrollBroullion;
    public GridLayoutGroup gridLayoutGroupBroullion;

    private QuestionCasseTeteChiffre scriptQuestionCasseTetechiffre;
    public GameObject boutonVisualiserValeurDansOperation;

    private int localValeurVariable = -1;
    /// <summary>
    /// Variable index set by init and sent by clicVisualiserDansOperation; it is -1 before init.
    /// </summary>
    private int localIndexVariable = -1;
    void Awake()
    {
        objetElement.SetActive(false);
        boutonVisualiserValeurDansOperation.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// All three cells come from the same template, each configured by the element type given to
    /// its init.
    /// </summary>
    public IEnumerator init(int inPointerVariable, QuestionCasseTeteChiffre inScriptQuestionCasseTetechiffre)
    {
        // 1 Créer l'afficheur du nom de la variable choisit
        scriptQuestionCasseTetechiffre = inScriptQuestionCasseTetechiffre;
        GameObject localAfficheurVariable = Instantiate(objetElement, supportObjetElement.transform);
        localAfficheurVariable.SetActive(true);
        localIndexVariable = inPointerVariable;
        ElementOperationCasseTete localElementOperationCasseTete = new ElementOperationCasseTete();
        localElementOperationCasseTete.pointerVariable = inPointerVariable;
        localElementOperationCasseTete.typeElement = ElementOperationCasseTete.TYPE_ELEMENT_VARIABLE;
        localAfficheurVariable.GetComponent<CTC_AfficheurElementOperation>().init(localElementOperationCasseTete, inScriptQuestionCasseTetechiffre, false, false);

        // 2 Créer l'afficheur du signe d'egalité pour le montrer dans l'Ardoise
        GameObject localAfficheurEgalite = Instantiate(objetElement, supportObjetElement.transform);
        localAfficheurEgalite.SetActive(true);
        ElementOperationCasseTete localElementOperationCasseTeteEgalite = new ElementOperationCasseTete();
        localElementOperationCasseTeteEgalite.valeur = OperationCasseTete.OPERATEUR_EGAL;
        localElementOperationCasseTeteEgalite.typeElement = ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR;
        localAfficheurEgalite.GetComponent<CTC_AfficheurElementOperation>().init(localElementOperationCasseTeteEgalite, inScriptQuestionCasseTetechiffre, false, false);

        // 3 Créer l'afficheur de résulat caché sur la valeur de la variable
        GameObject localAfficheurResultat = Instantiate(objetElement, supportObjetElement.transform);
        localAfficheurResultat.SetActive(true);
        ElementOperationCasseTete localElementOperationCasseTeteResultat = new ElementOperationCasseTete();
        // Takes the real value from listVariableAtrouver, so CasseTeteChiffre.construction must
        // have run first.
        localElementOperationCasseTeteResultat.valeur = CasseTeteChiffre.listVariableAtrouver[inPointerVariable];
        localElementOperationCasseTeteResultat.typeElement = ElementOperationCasseTete.TYPE_ELEMENT_RESULTAT;
        afficheurResultatCache = localAfficheurResultat.GetComponent<CTC_AfficheurElementOperation>();
        // true covers the value. Passing this lets the cell call modifValeurParUtilisateur after
        // the player validates.
        afficheurResultatCache.init(localElementOperationCasseTeteResultat, inScriptQuestionCasseTetechiffre, true, false, this);
        
        // Waits one frame, then sizes the grid for TAILLE_1_OPERATION cells, which is 3, the
        // number of cells created above.
        yield return null;
        gridLayoutGroupBroullion.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollBroullion, gridLayoutGroupBroullion, OperationCasseTete.TAILLE_1_OPERATION, true);
    }

    /// <summary>
    /// Uncovering also shows the button, since the real value is then available.
    /// </summary>
    public void decouvrirCacheResultat()
    {
        afficheurResultatCache.decouvrirCacheResultat();
        boutonVisualiserValeurDansOperation.SetActive(true);
    }

    /// <summary>
    /// While the value is covered, the button follows the guess: it is shown for any non-empty
    /// text, even "-", and hidden when the text is empty. Once uncovered, the button stays shown.
    /// </summary>
    public void modifValeurParUtilisateur()
    {
        if (afficheurResultatCache.cacherResultat.activeSelf == true)
        {
            if (afficheurResultatCache.recupValeurAffichee() != "")
            {
                boutonVisualiserValeurDansOperation.SetActive(true);
            }
            else
            {
                boutonVisualiserValeurDansOperation.SetActive(false);
            }
        }
        else
        {
            boutonVisualiserValeurDansOperation.SetActive(true);
        }
    }

    public void clicVisualiserDansOperation()
    {
        // Hands the variable index and the currently shown value to the scene's
        // mettreValeurAlaPlaceDeLogoVariable.
        scriptQuestionCasseTetechiffre.mettreValeurAlaPlaceDeLogoVariable(localIndexVariable, afficheurResultatCache.recupValeurAffichee());
    }
}
