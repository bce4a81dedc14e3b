/*
 * Builds one catalogue tile for a gazette and handles a click on it. initTexte must run first,
 * since it stores the gazette that afficherImage and the click path read. The catalogue then
 * awaits afficherImage to fetch the icon. A click checks the shared user-space access flags and
 * opens the document through OuverturePDF. At the same time it records in the
 * "utilisation_gazette" table which establishments have opened this gazette.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;



public class Gz_AfficheurGazetteCatalogue : MonoBehaviour
{

    private Gazette localGazette;
    public Text numeroGazette;
    public Text nomGazette;
    public Image imageGazette;

    public GameObject flagModeration;

    public DialogueModaleLauncher dialog;

    /// <summary>
    /// The catalogue sets this only for the first tile it builds, and trial accounts may open only
    /// a tile that has it.
    /// </summary>
    private bool derniereGazette;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    #region initialisation


    public void initTexte(Gazette inGazette, bool inDerniereGazette)
    {
        derniereGazette = inDerniereGazette;
        localGazette = inGazette;
        numeroGazette.text = inGazette.numero;
        nomGazette.text = inGazette.nom;
        // A gazette that is not public gets a suffix on its name, and the moderation flag is shown
        // for a gazette that is not active.
        if (inGazette.estPublic == false)
        {
            nomGazette.text += " (à venir)";
        }

        flagModeration.SetActive(!inGazette.estActif);

    }


    public IEnumerator afficherImage()
    {

        if (localGazette.lienIcone != "")
        {
            ChargementImage chargementImageGaz = gameObject.AddComponent<ChargementImage>();
            yield return StartCoroutine(chargementImageGaz.chargementImageEnLigne("upload/Image/Gazette/", localGazette.lienIcone, null, null));
            imageGazette.sprite = chargementImageGaz.spriteRecuperee;
        }

    }

    #endregion


    #region lancement scene

    public void clicGazette()
    {
        // Full access without a trial opens any gazette, and a trial opens only the flagged tile.
        // A trial on any other tile gets the trial message, and having neither access nor a trial
        // gives the expiry message.
        if ((InfoEU.espaceUtilisateur.accesGazette && !InfoEU.espaceUtilisateur.compteEssaiActif) ||
            (InfoEU.espaceUtilisateur.compteEssaiActif && derniereGazette))
        {
            ouvrirVersionPelradex();
        }
        else if (InfoEU.espaceUtilisateur.compteEssaiActif && !derniereGazette)
        {
            dialog.Open("Vous avez uniquement accès à la dernière gazette pendant votre période d'essai.", delegate { return; } , "OK");

        }
        else
        {
            dialog.ouvrirMessageDexpiration();
        }
    }


    private void ouvrirVersionPelradex()
    {
        // The usage record runs as its own coroutine and is not awaited, so the PDF opens without
        // waiting for the database.
        StartCoroutine(enregistrementUtilisationGazettePelradex());

        OuverturePDF.ouvrirPDF("", "DocumentGazette/", "Gazette " + localGazette.numero, localGazette.document, dialog);
    }



    private IEnumerator enregistrementUtilisationGazettePelradex()
    {

        StatGazettePelradex localListStatGazette = new StatGazettePelradex();
        LectureListVsVersionBDD lectureStatGazette = gameObject.AddComponent<LectureListVsVersionBDD>();
        yield return StartCoroutine(lectureStatGazette.lancerLecture("utilisation_gazette", localGazette.ID.ToString()));

        // Any parsing failure falls back to a fresh record, including an empty result that makes
        // index 0 throw.
        try
        {
            List<StatGazettePelradex> listStat = FonctionGeneral.recupListObjetApartirJson<StatGazettePelradex>(lectureStatGazette.recupTableauJson());
            localListStatGazette = listStat[0];
            localListStatGazette.ID.ToString();
        }
        catch (System.Exception)
        {
            localListStatGazette = new StatGazettePelradex();
        }

        // Each establishment ID is added once, so repeated clicks from the same establishment
        // write nothing; the list count is sent with the record.
        if (!localListStatGazette.listIdEtablissement.Contains(Etablissement.etablissementActuel.ID))
        {
            localListStatGazette.listIdEtablissement.Add(Etablissement.etablissementActuel.ID);
            localListStatGazette.idGazette = localGazette.ID;

            AjouterCaseBDD ajoutStat = gameObject.AddComponent<AjouterCaseBDD>();
            yield return StartCoroutine(ajoutStat.ecrireDansBDD("utilisation_gazette", localListStatGazette.ID, JsonUtility.ToJson(localListStatGazette), localGazette.ID, true, true, localListStatGazette.listIdEtablissement.Count, 0));

        }

    }

    #endregion

}
