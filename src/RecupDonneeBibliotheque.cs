/*
 * Resolves sound-library records (DonneeSon) and karaoke lyrics for questions. It tries, in turn,
 * the shared preloaded list, a file in the current animation folder (outside WebGL), and finally a
 * database read of "bibliotheque_son". Results come back through the public fields outDonneeSon
 * and outParoleKaraoke, so a caller must yield on the coroutine until it ends before reading them,
 * and the next call overwrites them. recupParoleKaraoke builds on recupDonneeSon. The list
 * variants only fill the shared preload list with one batched request and return nothing directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System.IO;

public class RecupDonneeBibliotheque : MonoBehaviour
{
    /// <summary>
    /// Output of recupDonneeSon: null while a lookup runs and null again when every source fails.
    /// </summary>
    public DonneeSon outDonneeSon = null;
    /// <summary>
    /// Output of recupParoleKaraoke: null whenever no usable lyrics were found.
    /// </summary>
    public ParoleKaraoke outParoleKaraoke = null;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    // --------------------------------------------------------------------------------------------
    // FONCTION RECUP QUESTION + RECUP SON
    // --------------------------------------------------------------------------------------------

    public IEnumerator recupParoleKaraoke(QuestionEnLigne inQuestion)
    {

        // Cleared first so a caller never reads the lyrics of a previous question when this one
        // has none.
        outParoleKaraoke = null;

        // A sound-library id on the first question item takes precedence, and lyrics stored on the
        // question itself are used only when no such id exists. Example: with
        // question[0].idDonneeSon = 12, record 12 is fetched and its lyrics used, even if
        // inQuestion.paroleKaraoke is also set.
        if (inQuestion.question != null && inQuestion.question.Count>0 && inQuestion.question[0] != null && inQuestion.question[0].idDonneeSon != -1)
        {
            yield return recupDonneeSon(inQuestion.question[0].idDonneeSon);
            // If the record lookup fails or its lyrics are not usable, the result stays null; this
            // branch does not fall back to the question's own lyrics.
            if (outDonneeSon != null && outDonneeSon.paroleKaraoke!=null && outDonneeSon.paroleKaraoke.estUtilisable())
                outParoleKaraoke = outDonneeSon.paroleKaraoke;
        }
        else if (inQuestion.paroleKaraoke != null && inQuestion.paroleKaraoke.estUtilisable())
            outParoleKaraoke = inQuestion.paroleKaraoke;

    }
   
    /// <summary>
    /// Lookup order is preload cache, then local animation file, then database; each later step
    /// runs only while outDonneeSon is still null.
    /// </summary>
    public IEnumerator recupDonneeSon(int inIdDonneeSon)
    {
        outDonneeSon = DonneeSon.recupDonneeSonPrecharge(inIdDonneeSon);

        if (outDonneeSon == null)
        {
            // Local animation folders are read from disk, which WebGL builds skip.
            if (!PlateformeUtilise.isWebGL())
            {
                if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.nomDossierAnimationEnCours != "")
                {
                    // The file name is "DonneeSon" followed by the id, e.g. id 7 gives
                    // <folder>/DonneeSon7.
                    string cheminDonneeSon = saveOnDisk.recupCheminDoubleSlash(AnimationAutomate.nomDossierAnimationEnCours) + "/DonneeSon" + inIdDonneeSon.ToString();
                    if (File.Exists(cheminDonneeSon))
                    {
                        // A record read from disk is not added to listPreCharge, unlike one from
                        // the database.
                        outDonneeSon = fonctionGeneral.lireObjetFichierTexte<DonneeSon>(cheminDonneeSon);
                    }
                }
            }

            if (outDonneeSon == null)
            {
                // A new LectureListBDD component is added to this GameObject for each read.
                LectureListBDD lectureDonneeSon = gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureDonneeSon.lancerLecture("bibliotheque_son", inIdDonneeSon.ToString()));
                try
                {
                    // Only the first JSON row is parsed; an empty result or malformed JSON throws
                    // and is caught below, leaving outDonneeSon null.
                    outDonneeSon = JsonUtility.FromJson<DonneeSon>((lectureDonneeSon.recupTableauJson())[0]);
                    FonctionDebug.Log("Chargement son bibli ok : " + outDonneeSon.nom);
                    // Added to the shared preload list so later lookups for this id find it in
                    // memory.
                    DonneeSon.listPreCharge.Add(outDonneeSon);
                }
                catch
                {
                    outDonneeSon = null;
                }
            }
        }
    }




    /// <summary>
    /// Collects the distinct sound ids used by all the questions, then preloads them in one batch;
    /// results land only in the preload list.
    /// </summary>
    public IEnumerator recupListDonneeSonAvecQuestions(List<QuestionEnLigne> inListQuestion)
    {
        List<int> listIDDonneeSon = new List<int>();

        // Recup les id et stockage
        for (int i = 0; i < inListQuestion.Count; i++)
        {
            List<int> idDonneeSonRecup = inListQuestion[i].recupListIdDonneeSonUtilise();
            for (int j = 0; j < idDonneeSonRecup.Count; j++)
            {
                // Ids shared between questions are kept once, so each is requested at most once
                // here.
                if (!listIDDonneeSon.Contains(idDonneeSonRecup[j]))
                    listIDDonneeSon.Add(idDonneeSonRecup[j]);
            }
        }

        // Recup en ligne
        yield return StartCoroutine(recupListDonneeSonEnLigne(listIDDonneeSon));
    }



    /// <summary>
    /// Requests only the ids not already preloaded, all in one database read. An empty list, or one
    /// whose ids are all cached, makes no request.
    /// </summary>
    public IEnumerator recupListDonneeSonEnLigne(List<int> inListIdDonneeSon)
    {
        if (inListIdDonneeSon.Count > 0)
        {
            List<int> listIdSonNonPrechargees = new List<int>();
            for (int i = 0; i < inListIdDonneeSon.Count; i++)
            {
                if (DonneeSon.recupDonneeSonPrecharge(inListIdDonneeSon[i]) == null)
                    listIdSonNonPrechargees.Add(inListIdDonneeSon[i]);
            }

            if (listIdSonNonPrechargees.Count > 0)
            {
                LectureListBDD lectureDonneeSon = gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureDonneeSon.lancerLecture("bibliotheque_son", FonctionGeneral.convertirListIntEnListString(listIdSonNonPrechargees)));
                try
                {

                    List<DonneeSon> listPreChargementSon = FonctionGeneral.recupListObjetApartirJson<DonneeSon>(lectureDonneeSon.recupTableauJson());

                    for (int i = 0; i < listPreChargementSon.Count; i++)
                    {
                        // Null entries and records with ID -1 are not cached.
                        if (listPreChargementSon[i] != null && listPreChargementSon[i].ID != -1)
                        {
                            DonneeSon.ajoutDonneeAListePrecharge(listPreChargementSon[i]);
                        }
                    }
                    // The logged count includes any entries skipped above.
                    FonctionDebug.Log("Recuperation de : " + listPreChargementSon.Count + " questions");
                }
                catch
                {
                    outDonneeSon = null;
                }
            }
        }
    }

}
