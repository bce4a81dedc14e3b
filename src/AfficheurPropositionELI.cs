/*
 * One numbered answer tile of a multiple-choice question. init fills in the number, the text and
 * the callback, and hides every overlay. A click reports the tile's index back through that
 * callback. The owner later calls desactiver, marquerCommeRepondu and marquerMauvaiseReponse to
 * show the outcome with three flags over blocAction.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurPropositionELI : MonoBehaviour
{
    //objet graphique
    public GameObject blocAction;

    public GameObject flagBonneReponse;
    public GameObject flagMauvaiseReponse;
    public GameObject flagDesactive;

    public Text affichageNumero;

    public AfficheurBlocImageSon afficheurBloc;

    //info local
    private DataBlock localDataBloc;
    /// <summary>
    /// Stays -1 until init runs; after that it is the zero-based index the callback receives.
    /// </summary>
    private int localNumReponse = -1;
    private System.Action<int> localFonctionReponseDansQuestionELI;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(DataBlock inDataBloc, int inNumReponse, System.Action<int> inReponseDansQuestionQCM, DiffuseurSonAppli inDiffuseurSon)
    {
        // The displayed number is one-based: index 0 shows "1".
        affichageNumero.text = (inNumReponse + 1).ToString();

        afficheurBloc.afficherTexte(inDataBloc, inDiffuseurSon, false, false, true, 0f, 0f, null, true);

        blocAction.SetActive(false);
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(false);
        flagDesactive.SetActive(false);

        localDataBloc = inDataBloc;
        localNumReponse = inNumReponse;
        localFonctionReponseDansQuestionELI = inReponseDansQuestionQCM;
    }

    public void desactiver()
    {
        flagDesactive.SetActive(true);
        blocAction.SetActive(true);
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(false);
    }

    /// <summary>
    /// A tile whose block has selectionne set shows the good flag alone; every other tile keeps the
    /// disabled flag on.
    /// </summary>
    public void marquerCommeRepondu()
    {
        blocAction.SetActive(true);
        flagDesactive.SetActive(true);

        if (localDataBloc.selectionne)
        {
            flagBonneReponse.SetActive(true);
            flagMauvaiseReponse.SetActive(false);
            flagDesactive.SetActive(false);
        }
        else
        {
            flagBonneReponse.SetActive(false);
            flagMauvaiseReponse.SetActive(false);
        }
    }

    /// <summary>
    /// Meant to run after marquerCommeRepondu on the chosen wrong tile, so the wrong flag replaces
    /// the disabled flag there.
    /// </summary>
    public void marquerMauvaiseReponse()
    {
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(true);
        flagDesactive.SetActive(false);
    }

    public void clicReponse()
    {
        localFonctionReponseDansQuestionELI(localNumReponse);
    }
}
