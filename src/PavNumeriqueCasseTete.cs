/*
 * Numeric keypad that edits a cell's guess text in place, keeping the previous text so that
 * cancelling can restore it. Validating hides the keypad and notifies the scene first, then the
 * cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class PavNumeriqueCasseTete : MonoBehaviour
{
    public GameObject ensembleVisible;
    private Text textChiffre;
    private string ancienTexte = "";
    private CTC_AfficheurElementOperation scriptElementOperation;
    public QuestionCasseTeteChiffre scriptSceneCasseTete;

    void Awake()
    {
        ensembleVisible.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init(Text inTexte, CTC_AfficheurElementOperation inAfficheurElementOperation)
    {
        ensembleVisible.SetActive(true);
        textChiffre = inTexte;
        // Saved for clicAnnuler.
        ancienTexte = inTexte.text;
        scriptElementOperation = inAfficheurElementOperation;
    }
    public void clicChiffre(int inChiffre)
    {
        textChiffre.text = textChiffre.text + inChiffre.ToString();
    }

    public void clicMoins()
    {
        // Replaces the whole text, so a minus sign only works when typed before the digits.
        textChiffre.text = "-";
    }

    public void clicEffacer()
    {
        textChiffre.text = "";
    }

    public void clicAnnuler()
    {
        ensembleVisible.SetActive(false);
        textChiffre.text = ancienTexte;
    }

    public void clicValider()
    {
        ensembleVisible.SetActive(false);
        scriptSceneCasseTete.clicModifChiffre();
        scriptElementOperation.apresChangementDeValeurParUtilisateur();
    }

}
