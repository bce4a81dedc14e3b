/*
 * Shows the saved question-list projects and leads into creating a new one. On start it reads
 * every row of the project table, parses the JSON into project objects, and instantiates a display
 * for each active project. The grid cells are sized after the displays exist. Creating a new
 * project replaces the shared static project with an empty one before opening the parameter scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GPT_ListeProjetCreationAnimation : MonoBehaviour
{
    public GameObject afficheurProjetChatGPT;
    public GameObject supportProjetChatGPT;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    private List<GPT_AfficheurProjet> listProjetChatGPT = new List<GPT_AfficheurProjet>();
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private void Awake()
    {
        // Hidden template; only its copies are shown.
        afficheurProjetChatGPT.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(afficherToutLesProjets());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator afficherToutLesProjets()
    {
        List<ProjetAnimationSimplifiePourChatGPT> listProjet = new List<ProjetAnimationSimplifiePourChatGPT>();
        LectureBDD lireEnsembleProjet = gameObject.AddComponent<LectureBDD>();
        yield return null;
        yield return StartCoroutine(lireEnsembleProjet.lancerLecture("animation_simplifie_chat_gpt", false, ""));
        // When parsing fails, a dialog is shown, and whatever the list holds is still displayed
        // below.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ProjetAnimationSimplifiePourChatGPT>("Projet GPT", lireEnsembleProjet.recupTableauJson(), listProjet, dialog, popupChargement))
        {
            dialog.Open("Erreur dans le chargement des projets", () => { }, "OK");
        }
        for (int n = 0; n < listProjet.Count; n++)
        {
            // Projects whose actif flag is false are left out.
            if (listProjet[n].actif)
                afficherProjet(listProjet[n]);
        }
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 8, false);
    }

    private void afficherProjet(ProjetAnimationSimplifiePourChatGPT inProjetAnimationSimplifie)
    {
        // Same pattern as the question displays: copy under the support, activate, register, then
        // init.
        GameObject locaAfficheurProjet = Instantiate(afficheurProjetChatGPT, supportProjetChatGPT.transform);
        locaAfficheurProjet.SetActive(true);
        listProjetChatGPT.Add(locaAfficheurProjet.GetComponent<GPT_AfficheurProjet>());
        listProjetChatGPT[listProjetChatGPT.Count - 1].init(inProjetAnimationSimplifie);
    }

    public void clicQuitter()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }
    public void clicCreationNouveauProjet()
    {
        GPT_CreationListeQuestionsSimplifiees.projetAnimationEnCoursCreation = new ProjetAnimationSimplifiePourChatGPT();
        SceneControllerLauncher.loadByName("GPT_ParametrageCreationAnimation");
    }
}
