/*
 * In-game general menu with two panels, the main one and a problem-report form, plus screen, quit
 * and resolution actions. A report is built from the current game context and sent by a coroutine.
 * It tries the server first. If that fails, it saves the report to disk except on WebGL, where it
 * offers a retry instead. Start hands this menu to every ObjetChoixResolution, and their clicks
 * come back through choixResolution. All prompts and confirmations go through dialogAppli.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuGeneralJeuAppli : MonoBehaviour
{
    public GameObject ensembleVisible;
    public GameObject ensembleSignalerProbleme;

    public InputField entreeDescriptionProbleme;

    public GameObject boutonModeFenetre;

    public ObjetChoixResolution[] objetsChoixResolution;

    public DialogueModaleLauncher dialogAppli;

    // Start is called before the first frame update
    void Start()
    {
        // The window-mode button is shown only when PlateformeUtilise.actuelle equals 1.
        boutonModeFenetre.SetActive(PlateformeUtilise.actuelle == 1);
        ensembleSignalerProbleme.SetActive(false);
        ensembleVisible.SetActive(false);

        // Passing this lets each resolution button call back choixResolution; init also greys out
        // the button matching the current screen size.
        for(int i = 0; i < objetsChoixResolution.Length; i++)
        {
            objetsChoixResolution[i].init(this);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clicOuvrirFenetreEnvoiProbleme()
    {
        ensembleVisible.SetActive(false);
        ensembleSignalerProbleme.SetActive(true);
    }

    public void clicFermerEnvoiSignalerProbleme()
    {
        ensembleVisible.SetActive(false);
        ensembleSignalerProbleme.SetActive(false);
        // Every close of the report form, including after a saved or sent report, also calls
        // FonctionGeneral.mettreEcrainEnPeinEcran.
        FonctionGeneral.mettreEcrainEnPeinEcran();
    }

    public void clicMettreEcranEnModeFenetre()
    {
        FonctionGeneral.mettreEcranEnFenetre();
    }

    public void clicEnvoyerUnProbleme()
    {
        // An empty description sends nothing and only shows a dialog whose callback does nothing.
        if (entreeDescriptionProbleme.text != "")
        {
            SignalerProblemeEnJeu monSignalement = SignalerProblemeEnJeu.recupContexteProblemeEnJeu();
            monSignalement.descriptionDuProbleme = entreeDescriptionProbleme.text;
            // Any sound-retrieval error text is appended to the user's description on a new line.
            if (RecupSon.erreurPendantRecupSonStatic != "") monSignalement.descriptionDuProbleme += "\n" + RecupSon.erreurPendantRecupSonStatic;

            StartCoroutine(envoiSignalementProbleme(monSignalement));
        }
        else
        {
            dialogAppli.Open("Veuillez entrer une description au problème", () => {
                return;
            });
        }
    }

    IEnumerator envoiSignalementProbleme(SignalerProblemeEnJeu inSignalementProbleme)
    {
        dialogAppli.Open("Envoi problème en cours...");
        // Waiting one frame lets the "in progress" dialog appear before the send starts.
        yield return null;

        bool problemeEnvoyeSurServeur = false;
        // The server is tried only when the game is not treated as offline. The send counts as
        // successful only if the PHP reply is exactly "Ajout reussi"; any other reply is treated
        // as a failure.
        if (ChargementEnJeu.doitUtiliserAnimationCommeHorsLigne() == false)
        {
            AjouterCaseBDD monAjout = gameObject.AddComponent<AjouterCaseBDD>();
            // Each attempt, retries included, adds a fresh AjouterCaseBDD component to this
            // GameObject and waits for its write to finish.
            yield return StartCoroutine(monAjout.ecrireDansBDD("probleme_animation", -1, JsonUtility.ToJson(inSignalementProbleme), inSignalementProbleme.idAnimation, inSignalementProbleme.problemeTraite, inSignalementProbleme.problemeTraite, inSignalementProbleme.idUtilisateur, inSignalementProbleme.idQuestion));
            if(monAjout.recupRetourPhp() == "Ajout reussi")
            {
                problemeEnvoyeSurServeur = true;
            }
        }

        // Failure outside WebGL: the JSON is written to the offline folder when one is set. The
        // file name is "Sprobleme" followed by the date and the time in seconds, each as an
        // integer. The form is then cleared and closed.
        if (problemeEnvoyeSurServeur == false && PlateformeUtilise.isWebGL() == false)
        {
            if (ChargementEnJeu.repertoireEnregistrementStatHorsLigne != "")
            {
                saveOnDisk.saveJson(ChargementEnJeu.repertoireEnregistrementStatHorsLigne + "/Sprobleme" + inSignalementProbleme.dateProbleme.recupEnEntier(true, true).ToString() + inSignalementProbleme.heureProbleme.recupEnSecondEntier().ToString(), JsonUtility.ToJson(inSignalementProbleme));
            }
            dialogAppli.Open("Le problème sera envoyé à Pelradex au prochain allumage de l'application", () => {
                return;
            });
            entreeDescriptionProbleme.text = "";
            clicFermerEnvoiSignalerProbleme();
        }
        else if (problemeEnvoyeSurServeur == false)
        {
            // On WebGL there is no disk fallback. "Réessayer" restarts this whole coroutine with
            // the same report, including a new server attempt.
            dialogAppli.Open("Échec dans l'envoi du signalement...", () => {
                StartCoroutine(envoiSignalementProbleme(inSignalementProbleme));
            }, "Réessayer", () => {
                return;
            }, "Annuler");
        }
        else
        {
            dialogAppli.Open("Le problème a été envoyé à Pelradex.", () => {
                return;
            });
            entreeDescriptionProbleme.text = "";
            clicFermerEnvoiSignalerProbleme();
        }
    }

    /// <summary>
    /// All buttons are re-enabled first. The clicked ObjetChoixResolution disables its own button
    /// after this returns, so only it stays greyed out.
    /// </summary>
    public void choixResolution(int inLargeurReso, int inHauteurReso)
    {
        for (int i = 0; i < objetsChoixResolution.Length; i++)
        {
            objetsChoixResolution[i].resetBoutonResolution();
        }

        StartCoroutine(modifDeResolution(inLargeurReso, inHauteurReso));
    }

    IEnumerator modifDeResolution(int inLargeurReso, int inHauteurReso)
    {
        dialogAppli.Open("Changement resolution : " + inLargeurReso.ToString() + " / " + inHauteurReso.ToString());
        yield return null;

        // The resolution is always applied in fullscreen; the dialog closes one frame later.
        Screen.SetResolution(inLargeurReso, inHauteurReso, true);
        yield return null;
        dialogAppli.ClosePanel();
    }

    public void clicQuitterJeu()
    {
        dialogAppli.Open("Êtes-vous sûr de vouloir quitter le jeu ?", () => {
            StartCoroutine(quitterLeJeu());
        }, "Oui", () => {
            return;
        }, "Annuler");
    }

    IEnumerator quitterLeJeu()
    {
        yield return null;

        dialogAppli.Open("Retour à l'application Pelradex en cours...");

        yield return null;
        // The current usage is uploaded and awaited before QuitterJeuEnCours runs, so the game
        // exits only once that coroutine has finished.
        RemonterUtilisationAnimationServeur monRemonteur = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(monRemonteur.remonterUtilisationActuelle());

        fonctionGeneral.QuitterJeuEnCours();
    }

    public void clicQuitterPelradex()
    {
        dialogAppli.Open("Êtes-vous sûr de vouloir fermer Pelradex ?", () => {
            // Confirming quits the whole application, not just the current game.
            Application.Quit();
        }, "Oui", () => {
            return;
        }, "Annuler");
    }
}
