/*
 * Builds the row of cells for one puzzle equation from its element array. It instantiates a hidden
 * template once per cell and keeps the created cell scripts in listAfficheurElementOperation.
 * Below the hard level, a variable with factor n is drawn as n repeated icons joined by operators,
 * rather than as one icon with a number. Each cell is also registered with the scene's color
 * handler, and decouvrirCacheResultat uncovers every result cell at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CTC_AfficheurOperation : MonoBehaviour
{
    public GameObject afficheurElementOperation;
    public GameObject supportAfficheurElementOperation;
    private QuestionCasseTeteChiffre scriptSceneQuestionCasseTeteChiffre;

    public RectTransform rectTransformScrollElement;
    public GridLayoutGroup gridLayoutGroupElement;
    public List<CTC_AfficheurElementOperation> listAfficheurElementOperation = new List<CTC_AfficheurElementOperation>();
    /// <summary>
    /// Hides the template so that only instantiated copies are shown.
    /// </summary>
    void Awake()
    {
        afficheurElementOperation.SetActive(false);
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
    /// Runs to completion in its first step; yield break only ends the coroutine. The list is
    /// cleared before it is refilled. The operator inserted between copies repeats the sign in
    /// front of the variable: at the start, or after + or =, it is +; otherwise it is -. Example:
    /// [1·v0, -, 2·v1, =, R] is shown as v0 - v1 - v1 = R.
    /// </summary>
    public IEnumerator init(OperationCasseTete inOperationCasseTete, QuestionCasseTeteChiffre inSceneQuestionCasseTeteChiffre, bool inCacherResultat = false)
    {
        scriptSceneQuestionCasseTeteChiffre = inSceneQuestionCasseTeteChiffre;
        listAfficheurElementOperation.Clear();
        for (int i = 0; i < inOperationCasseTete.tableauElements.Length; i++)
        {
            ajoutAffichageElement(inOperationCasseTete.tableauElements[i], inCacherResultat, CasseTeteChiffre.niveauDifficulte == CasseTeteChiffre.NIVEAU_DIFFICILE);
            if (CasseTeteChiffre.niveauDifficulte != CasseTeteChiffre.NIVEAU_DIFFICILE && inOperationCasseTete.tableauElements[i].estVariable() == true)
            {
                if (inOperationCasseTete.tableauElements[i].valeur > 1)
                {
                    ElementOperationCasseTete localOperateur = new ElementOperationCasseTete();
                    if (i == 0 || inOperationCasseTete.tableauElements[i - 1].estOperateurPlus() == true || inOperationCasseTete.tableauElements[i - 1].estOperateurEgal())
                    {
                        localOperateur.typeElement = ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR;
                        localOperateur.valeur = OperationCasseTete.OPERATEUR_PLUS;
                    }
                    else
                    {
                        localOperateur.typeElement = ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR;
                        localOperateur.valeur = OperationCasseTete.OPERATEUR_MOINS;
                    }

                    // Adds valeur - 1 extra operator-and-variable pairs, with covering and factor
                    // display turned off.
                    for (int j = 1; j < inOperationCasseTete.tableauElements[i].valeur; j++)
                    {
                        ajoutAffichageElement(localOperateur, false, false);
                        ajoutAffichageElement(inOperationCasseTete.tableauElements[i], false, false);
                    }
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Instantiates the cell under the support object, initialises it without a scratch display,
    /// and registers its SousObjetMiseAuxCouleursGazette for recoloring. init must have set the
    /// scene first.
    /// </summary>
    public void ajoutAffichageElement(ElementOperationCasseTete inElementOperationCasseTete, bool inCacherResultat, bool inAfficherFacteur)
    {
        GameObject field = Instantiate(afficheurElementOperation, supportAfficheurElementOperation.transform);
        field.SetActive(true);
        listAfficheurElementOperation.Add(field.GetComponent<CTC_AfficheurElementOperation>());
        listAfficheurElementOperation[listAfficheurElementOperation.Count - 1].init(inElementOperationCasseTete, scriptSceneQuestionCasseTeteChiffre, inCacherResultat, inAfficherFacteur);
        scriptSceneQuestionCasseTeteChiffre.scriptModifCouleur.listObjetsModifCouleur.Add(field.GetComponent<SousObjetMiseAuxCouleursGazette>());
    }

    /// <summary>
    /// The cell size comes from FonctionGraphique, computed for inNbElementMax cells in the scroll
    /// area.
    /// </summary>
    public void scaleScrollView(int inNbElementMax)
    {
        gridLayoutGroupElement.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollElement, gridLayoutGroupElement, inNbElementMax, true);
    }


    public void decouvrirCacheResultat()
    {
        for (int i = 0; i < listAfficheurElementOperation.Count; i++)
        {
            listAfficheurElementOperation[i].decouvrirCacheResultat();
        }
    }

}
