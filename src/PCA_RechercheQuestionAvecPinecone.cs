/*
 * Offers a free-text similarity search for questions; the button is shown only to team members or
 * moderators, and only when the chosen form's ID is 1. A non-empty query runs PineconeOperations'
 * text query, passing 20, the question index address and the current sequence's usage types. The
 * IDs it returns go to PCA_CreationAnimation.chargementEtAffichageQuestions, which loads the
 * questions and shows them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_RechercheQuestionAvecPinecone : MonoBehaviour
{
    public GameObject             boutonRechercheAvecIA;
    public GameObject             ensembleVisible;
    public InputField             entreeRecherche;
    public PCA_CreationAnimation  scriptCreationAnimation;
    public DialogueModaleLauncher dialog;
    public PopupChargement        popupChargement;
    private PineconeOperations    pineconeOp;
    private void Awake()
    {
        this.ensembleVisible.SetActive(false);
        this.boutonRechercheAvecIA.SetActive(false);
        if (AccesAppli.membreEquipePelradex() || InfoGeneral.enModeration)
        {
            if (InfoPCA.formulaireChoisi.ID == 1)
            {
                this.boutonRechercheAvecIA.SetActive(true);
            }
        }
    }


    void Start()
    {
    }


    void Update()
    {
    }

    public void clicOuvrirRechercheAvecIA()
    {
        this.ensembleVisible.SetActive(true);
        this.entreeRecherche.text = "";
    }

    public void clicLancerRecherche()
    {
        if (FonctionTexte.isTexteVide(this.entreeRecherche.text))
        {
            this.dialog.Open("Recherche vide...", () => { });
        }
        else
        {
            StartCoroutine(this.lancerRechercheAvecPinecone());
        }
    }

    private IEnumerator lancerRechercheAvecPinecone()
    {
        // The operations component is created on the first search and reused afterwards.
        if (this.pineconeOp == null)
        {
            this.pineconeOp = gameObject.AddComponent<PineconeOperations>();
        }

        this.popupChargement.Open("Recherche en cours...");
        yield return this.StartCoroutine(
            this.pineconeOp.QuerySimilarVectorsWithTexte(
                this.entreeRecherche.text,
                20,
                PineconeOperations.adresseIndexQuestion,
                InfoPCA.sequenceUtilisee.typesUsages
            )
        );

        // When no IDs are returned, the current filtered list is left unchanged.
        if (this.pineconeOp.listIDrecupere.Count > 0)
        {
            yield return this.StartCoroutine(
                this.scriptCreationAnimation.chargementEtAffichageQuestions(this.pineconeOp.listIDrecupere)
            );
        }

        // Closes the popup on both paths; after a successful load, chargementEtAffichageQuestions
        // has already closed it.
        this.popupChargement.ClosePanel();
    }
}
