/*
 * Shows one FormulaireJeu's name, default time, default difficulty, public flag and active flag in
 * Text fields, then lets the user open it in the Ef_Etape1 editor scene. majFormulaire must run
 * first, because it stores the form and the dialog that clicEditerLeFormulaire uses. Either choice
 * in the dialog puts two results of FonctionGeneral.Clone into InfoEF before the scene loads;
 * duplicating also sets both IDs to -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ef_AfficheurFormulaire : MonoBehaviour
    {
    //donnee
    FormulaireJeu formulaire;

    public Text nom;
    public Text temps;
    public Text difficulte;
    public Text isPublic;
    public Text actif;

    DialogueModaleLauncher dialog;
    // Start is called before the first frame update

    private void Awake() {
        }
    void Start() {

        }

    // Update is called once per frame
    void Update() {

        }
    public void majFormulaire(FormulaireJeu inFormulaire, DialogueModaleLauncher inDialog) {
        dialog = inDialog;
        formulaire = inFormulaire;

        nom.text = inFormulaire.afficherNomFormulaire();
        temps.text = inFormulaire.tempsDefaut.ToString();
        difficulte.text = inFormulaire.difficulteDefaut.ToString();
        isPublic.text = inFormulaire.formulairePublic.ToString();
        actif.text = inFormulaire.actif.ToString();
        }
    public void clicEditerLeFormulaire() {
        dialog.Open("Voulez vous modifier ou dupliquer le formulaire ?",
            () => {
                modifierFormulaire();
                }, "Modifier", () => {
                    dupliquerFormulaire();
                    }, "Dupliquer");
        }

    void modifierFormulaire() {
        // Each InfoEF field gets the result of its own Clone call rather than sharing one
        // reference.
        InfoEF.formulaireEnEdition = FonctionGeneral.Clone(formulaire);
        InfoEF.formulaireBase = FonctionGeneral.Clone(formulaire);
        SceneControllerLauncher.loadByName("Ef_Etape1");
        }
    void dupliquerFormulaire() {
        InfoEF.formulaireEnEdition = FonctionGeneral.Clone(formulaire);
        InfoEF.formulaireBase = FonctionGeneral.Clone(formulaire);

        //on annule l'ID 
        InfoEF.formulaireEnEdition.ID = -1;
        InfoEF.formulaireBase.ID = -1;

        SceneControllerLauncher.loadByName("Ef_Etape1");
        }
    }
