/*
 * Opens a window where a gazette issue's editable version is built, creating an empty
 * GazetteEditable when the issue has none. init hands the list of following pages to
 * affichageElementsApres. Saving reads the edited list back into the gazette, serializes the whole
 * gazette to JSON and writes it under its ID through a temporary AjouterCaseBDD component. On
 * success the window closes; on failure a dialog offers to retry the same save.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fenetre de l'editeur de gazette qui construit la version editable d'un numero : la liste des
/// pages de l'edition qui suivent les pages des etablissements. L'enregistrement ecrit le numero
/// entier, avec sa version editable, sur le serveur.
/// </summary>
public class OM_EG_CreationGazetteEditable : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Text affichageNomGazette;
    public AffichageElementSurGazetteEditable affichageElementsApres;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private Gazette localGazette;

    void Awake()
    {
        ensembleVisible.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(Gazette inGazette)
    {
        localGazette = inGazette;
        // Without this, reading gazetteEditable.listApres below would throw for a gazette that has
        // no editable version.
        if (localGazette.gazetteEditable == null)
        {
            localGazette.gazetteEditable = new GazetteEditable();
        }

        ensembleVisible.SetActive(true);
        affichageNomGazette.text = localGazette.nom + " " + localGazette.numero;
        affichageElementsApres.init(localGazette.recupRepertoireGazetteEditable(), localGazette.gazetteEditable.listApres, dialog, popupChargement);
    }

    public void clicEnregistrer()
    {
        StartCoroutine(enregistrerGazetteEditable());
    }

    private IEnumerator enregistrerGazetteEditable()
    {
        popupChargement.Open("Enregistrement de la gazette éditable...");
        // The displayed list is copied into the gazette before serializing, so edits made in the
        // window are part of the JSON.
        localGazette.gazetteEditable.listApres = affichageElementsApres.recupElements();

        AjouterCaseBDD ajouterGazetteBDD = gameObject.AddComponent<AjouterCaseBDD>();
        yield return StartCoroutine(ajouterGazetteBDD.ecrireDansBDD("gazette", localGazette.ID, JsonUtility.ToJson(localGazette), 0, localGazette.estActif, localGazette.estPublic, 0, 0));
        bool enregistrementOK = ajouterGazetteBDD.enregistrementOK();
        // The component is destroyed right after its result is read, so each attempt, including a
        // retry, uses a fresh one.
        Destroy(ajouterGazetteBDD);
        popupChargement.ClosePanel();

        if (enregistrementOK)
        {
            ensembleVisible.SetActive(false);
        }
        else
        {
            // Retry restarts the same coroutine, which reads the list from the display again.
            dialog.Open("Problème dans l'enregistrement de la gazette éditable...", () => { StartCoroutine(enregistrerGazetteEditable()); },
                "Réessayer", () => { }, "Annuler");
        }
    }

    public void clicFermer()
    {
        ensembleVisible.SetActive(false);
    }
}
