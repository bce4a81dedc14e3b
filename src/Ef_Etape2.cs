/*
 * Handles the second step of form editing for InfoEF.formulaireEnEdition. Start fills the name,
 * time, difficulty, date, rule and scene-override controls from the form. The next-step button
 * validates them, copies them back into the same shared form and loads Ef_Etape3. Nothing is
 * written to the database here; the shared form carries the values to later steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ef_Etape2 : MonoBehaviour
{
    public InputField saisiNomJeuDefaut;
    public Toggle saisiNomJeuEditable;

    public InputField saisiTempsDeJeuDefaut;
    public Toggle saisiTempsDeJeuEditable;

    public Dropdown saisiDifficulte;
    public Toggle saisiDifficulteEditable;

    public Toggle saisiDateEditable;

    public InputField entreeNomRegleDuJeu;
    public InputField entreeNomSceneOverride;

    void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        afficheFormulaireAreediter();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicPasserEtapeSuivante()
    {
        if (champRempliOK())
        {
            SceneControllerLauncher.loadByName("Ef_Etape3");
        }

    }
    /// <summary>
    /// The checks run before any copy, except the default time: int.TryParse writes it straight
    /// into the form, and it becomes 0 if the text is not a number. The name is required, the time
    /// must be an integer, and the form's dateDefaut must not be null. This screen never sets
    /// dateDefaut, so it has to be set elsewhere.
    /// </summary>
    private bool champRempliOK()
    {
        if (FonctionGeneral.obtenirSaisiText(saisiNomJeuDefaut) == "")
        {
            FonctionDebug.Log("ERREUR: Veillez saisir un nom de jeu par defaut");
            return false;
        }
        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiTempsDeJeuDefaut), out InfoEF.formulaireEnEdition.tempsDefaut))
        {
            FonctionDebug.Log("ERREUR: Veillez entrer un temps valide");
            return false;
        }
        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(saisiTempsDeJeuDefaut), out InfoEF.formulaireEnEdition.tempsDefaut))
        {
            FonctionDebug.Log("ERREUR: Veillez entrer un temps valide");
            return false;
        }
        if (InfoEF.formulaireEnEdition.dateDefaut == null)
        {
            FonctionDebug.Log("ERREUR: Veillez entrer une date valide");
            return false;
        }

        // The remaining values are copied only once every check has passed. The difficulty is
        // stored as the dropdown's option index, not its label.
        InfoEF.formulaireEnEdition.nomJeuDefaut = saisiNomJeuDefaut.text;
        InfoEF.formulaireEnEdition.nomEditable = saisiNomJeuEditable.isOn;

        InfoEF.formulaireEnEdition.choixTemps = saisiTempsDeJeuEditable.isOn;

        InfoEF.formulaireEnEdition.difficulteDefaut = saisiDifficulte.value;
        InfoEF.formulaireEnEdition.choixDifficulte = saisiDifficulteEditable.isOn;

        InfoEF.formulaireEnEdition.offrirChoixDate = saisiDateEditable.isOn;

        // The rule name and scene override are not validated; whatever text the fields hold is
        // stored, empty included.
        InfoEF.formulaireEnEdition.nomRegleJeu = entreeNomRegleDuJeu.text;
        InfoEF.formulaireEnEdition.sceneAppliALancerOverride = entreeNomSceneOverride.text;
        return true;

    }
    private void afficheFormulaireAreediter()
    {
        FonctionGeneral.ecrireSurSaisiText(saisiNomJeuDefaut, InfoEF.formulaireEnEdition.nomJeuDefaut);
        FonctionGeneral.ecrireSaisiCheckBox(saisiNomJeuEditable, InfoEF.formulaireEnEdition.nomEditable);

        FonctionGeneral.ecrireSurSaisiText(saisiTempsDeJeuDefaut, InfoEF.formulaireEnEdition.tempsDefaut);
        FonctionGeneral.ecrireSaisiCheckBox(saisiTempsDeJeuEditable, InfoEF.formulaireEnEdition.choixTemps);

        saisiDifficulte.value = InfoEF.formulaireEnEdition.difficulteDefaut;
        FonctionGeneral.ecrireSaisiCheckBox(saisiDifficulteEditable, InfoEF.formulaireEnEdition.choixDifficulte);

        FonctionGeneral.ecrireSaisiCheckBox(saisiDateEditable, InfoEF.formulaireEnEdition.offrirChoixDate);

        entreeNomRegleDuJeu.text = InfoEF.formulaireEnEdition.nomRegleJeu;
        entreeNomSceneOverride.text = InfoEF.formulaireEnEdition.sceneAppliALancerOverride;

    }
}
