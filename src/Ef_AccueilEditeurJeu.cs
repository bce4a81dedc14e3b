using UnityEngine;

public class Ef_AccueilEditeurJeu : MonoBehaviour
    {
    // Start is called before the first frame update
    void Start() {

        }

    // Update is called once per frame
    void Update() {

        }

    public void editerNouveauModule() {
        initAvantEditionModule();

        //on charge la scene
        SceneControllerLauncher.loadByName("Ef_Etape1");
        }
    public void editerAncienModule() {
        initAvantEditionModule();

        //on charge la scene
        SceneControllerLauncher.loadByName("Ef_ChoixFormulaire");
        }
    void initAvantEditionModule() {
        InfoEF.formulaireEnEdition = new FormulaireJeu();
        InfoEF.formulaireBase = new FormulaireJeu();
        }
    }
