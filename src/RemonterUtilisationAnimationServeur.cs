/*
 * Sends usage and problem reports to the server, either live or from files left on disk while
 * offline. File names pick the route: names containing "DHL" are read back as usage records and
 * sent to the challenge table or, through an AjouterUtilisationBDD component, to the general usage
 * table. Names containing "Sprobleme" are sent as problem reports through AjouterCaseBDD. A file
 * is deleted only after a successful reply, so a failed file stays on disk and is sent again on a
 * later pass. Both helper components are added on first use and then reused.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class RemonterUtilisationAnimationServeur : MonoBehaviour
{
    /// <summary>
    /// Set by verifDonneDefiAenvoyer when any file in the challenge folder has "DHL" in its path,
    /// and reset to false at the start of each check.
    /// </summary>
    public static bool donneeDefiAremonter = false;

    private AjouterCaseBDD ajouterCaseBdd;

    //le retour mis a jour avec le dernier appel php
    private string retourPhp;

    private AjouterUtilisationBDD scriptAjoutUtilisation = null;

    private const int NB_UTILISATION_AVANT_ARCHIVE = 5;
    private const int TEMPS_DEFAUT_UTILISATION = 30;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator remonterDonneesDefi()
    {
        // Waits one frame before listing the folder.
        yield return null;
        // Every file in the challenge folder is passed on; filtering by name happens in
        // envoiDeToutLesFichiersDeDonneeHorsLigne.
        string[] tabFile = System.IO.Directory.GetFiles(ChargementEnJeu.repertoireEnregistrementParticipationDefi);

        if (tabFile.Length > 0)
        {
            yield return StartCoroutine(envoiDeToutLesFichiersDeDonneeHorsLigne(tabFile));
        }
    }


    public void verifDonneDefiAenvoyer()
    {
        donneeDefiAremonter = false;
        string[] tabFile = System.IO.Directory.GetFiles(ChargementEnJeu.repertoireEnregistrementParticipationDefi);

        if (tabFile.Length > 0)
        {
            // The loop does not stop at the first match, so each match is logged.
            for (int i = 0; i < tabFile.Length; i++)
            {
                if (tabFile[i].Contains("DHL") == true)
                {
                    FonctionDebug.Log("fichier defi trouve : " + tabFile[i]);

                    donneeDefiAremonter = true;
                }
            }
        }
    }



    #region remonter utilisation HorsLigne

    //la liste des fichiers, a envoyer au serveur (avec le tableau de resultat)
    //(ces fichiers peuvent contenir l'historique de l'animation, les participations DU OU Defi (si pas internet lors de la participation))
    //si la participation a reussi, on efface le  fichier
    public IEnumerator envoiDeToutLesFichiersDeDonneeHorsLigne(string[] inListFichierDHL)
    {

        // Files are sent one at a time, each send finishing before the next starts; a path
        // matching neither marker is skipped, and one holding both is treated as usage.
        for(int i=0;i<inListFichierDHL.Length;i++)
        {
            if (inListFichierDHL[i].Contains("DHL") == true)
            {
                FonctionDebug.Log("fichier trouve : " + inListFichierDHL[i]);

                yield return StartCoroutine(envoiUtilisationAnimationgHorsLigne(inListFichierDHL[i]));

            }
            else if ((inListFichierDHL[i].Contains("Sprobleme") == true))
            {
                FonctionDebug.Log("fichier probleme trouve : " + inListFichierDHL[i]);

                yield return StartCoroutine(envoiSignalerProblemeHorsLigne(inListFichierDHL[i]));
            }
        }
    }



    private IEnumerator envoiUtilisationAnimationgHorsLigne(string inCheminFichierAnimation)
    {
        UtilisationAnimation nouvelleUtilisation = new UtilisationAnimation();
        bool erreurLectureObjetFichier = false;

        // A file that cannot be read as a usage record is logged and left on disk.
        try
        {
            nouvelleUtilisation = fonctionGeneral.lireObjetFichierTexte<UtilisationAnimation>(inCheminFichierAnimation);
            FonctionDebug.Log("Utilisation animation : " + nouvelleUtilisation.idAnimation.ToString() + " par utilisateur " + nouvelleUtilisation.idUtilisateur.ToString());
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            erreurLectureObjetFichier = true;
        }


        if (erreurLectureObjetFichier == false)
        {
            // The challenge route needs the file to sit under the challenge folder and a current
            // challenge with a non-empty table name; otherwise even a challenge file goes to the
            // general usage table.
            if (inCheminFichierAnimation.Contains(ChargementEnJeu.repertoireEnregistrementParticipationDefi) == true &&
                DefiPelradex.defiEnCours != null && DefiPelradex.defiEnCours.nomTableBDD != "")
            {
                
                string nomTableAlire = DefiPelradex.defiEnCours.nomTableBDD;
                // Offline challenge uploads send the history-limit flag as false, while
                // remonterUtilisationDirect sends true.
                bool inLimiteHistorique = false;

                yield return StartCoroutine(ecrireDansBDD(nomTableAlire,
                    nouvelleUtilisation.idEtablissement, JsonUtility.ToJson(nouvelleUtilisation), inLimiteHistorique));

                // Success is any reply containing "reussi"; the record is then added to the
                // challenge history, the history is saved, and only then is the file deleted.
                if (retourPhp.Contains("reussi") == true)
                {
                    HistoriqueUtilisation.historiqueDefi.listUtilisations.Add(nouvelleUtilisation);
                    saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireDefi/historiqueUtilisation.txt", JsonUtility.ToJson(HistoriqueUtilisation.historiqueDefi));
                    File.Delete(inCheminFichierAnimation);
                    FonctionDebug.Log("succes ajout utilisation defi");
                }
                else
                {
                    FonctionDebug.Log("echec remonter utilisation defi : " + retourPhp);
                }
            }
            else
            {
                #region ENVOI DONNES UTILISATION SUR ANCIENNE BDD
                // Created once on this GameObject and reused for later files.
                if (scriptAjoutUtilisation == null)
                {
                    scriptAjoutUtilisation = gameObject.AddComponent<AjouterUtilisationBDD>();
                }

                yield return null;
                yield return StartCoroutine(scriptAjoutUtilisation.ecrireDansBDD("utilisations", nouvelleUtilisation));

                // This route checks the helper's own reply, which must equal its success text
                // exactly, not this class's retourPhp.
                if (scriptAjoutUtilisation.enregistrementOK() == true)
                {
                    HistoriqueUtilisation.dernierHistorique.listUtilisations.Add(nouvelleUtilisation);
                    saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/historiqueUtilisation.txt", JsonUtility.ToJson(HistoriqueUtilisation.dernierHistorique));

                    File.Delete(inCheminFichierAnimation);
                    FonctionDebug.Log("succes ajout utilisation normal");

                }
                else
                {
                    FonctionDebug.Log("Erreur ajout utilisation normal : " + scriptAjoutUtilisation.retourPhp);
                }
                #endregion
            }
        }
    }




    public IEnumerator remonterUtilisationActuelle()
    {
        // Copies the active question's answer data into the ongoing usage, then lets
        // ChargementEnJeu update the time and save the stats; nothing is posted here, and the
        // coroutine ends in the same frame.
        if (ChargementEnJeu.utilisationAnimation != null)
        {
            if (QuestionEnLigne.questionActuel != null)
            {
                ChargementEnJeu.utilisationAnimation.dernierContenu = QuestionEnLigne.questionActuel.ID;
                ChargementEnJeu.utilisationAnimation.indexReponse = Score.reponsePointer;
                ChargementEnJeu.utilisationAnimation.reponseText = Score.reponseTexte;
                ChargementEnJeu.utilisationAnimation.bonneReponse = Score.bonneReponse;
            }

            ChargementEnJeu.majHeureEtEnregistrementStat();
        }
        else
        {
            FonctionDebug.Log("PAS DE REMONTEE de donnee car pas d'utilisation...");
        }


        yield break;
    }


    public IEnumerator remonterUtilisationDirect(UtilisationAnimation inUtilisationAnimation, string inTableEnregistrement)
    {
        // Skipped entirely when the animation must be treated as offline; nothing is sent and
        // retourPhp keeps its earlier value.
        if (ChargementEnJeu.doitUtiliserAnimationCommeHorsLigne() == false)
        {
            bool inLimiteHistorique = true;
            yield return StartCoroutine(ecrireDansBDD(inTableEnregistrement, inUtilisationAnimation.idEtablissement, JsonUtility.ToJson(inUtilisationAnimation), inLimiteHistorique));

            if (retourPhp.Contains("reussi") == true)
            {
                FonctionDebug.Log("succes ajout utilisation");
            }
            else
            {
                FonctionDebug.Log("echec remonter utilisation  : " + retourPhp);
            }
        }
        
    }
    #endregion


    #region signaler probleme EnJeu
    private IEnumerator envoiSignalerProblemeHorsLigne(string inCheminFichierProbleme)
    {
        SignalerProblemeEnJeu problemeARemonte = null;
        bool erreurLectureObjetFichier = false;

        try
        {
            problemeARemonte = fonctionGeneral.lireObjetFichierTexte<SignalerProblemeEnJeu>(inCheminFichierProbleme);
            FonctionDebug.Log("probleme animation : " + problemeARemonte.idAnimation.ToString() + " par utilisateur " + problemeARemonte.idUtilisateur.ToString());
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            problemeARemonte = null;
            erreurLectureObjetFichier = true;
        }

        // The problem file is deleted only after a send whose reply contains "reussi".
        if (erreurLectureObjetFichier == false && (problemeARemonte != null))
        {
            yield return StartCoroutine(envoyerSignalerProblemeServeur(problemeARemonte));

            if (enregistrementOK() == true)
            {
                File.Delete(inCheminFichierProbleme);
            }

        }
    }


    public IEnumerator envoyerSignalerProblemeServeur(SignalerProblemeEnJeu inProbleme)
    {
        // Cleared before the send; afterwards it takes the helper's reply.
        retourPhp = "";

        if (ajouterCaseBdd == null)
        {
            ajouterCaseBdd = gameObject.AddComponent<AjouterCaseBDD>();
        }

        // The serialized problem and its animation, user and question ids are passed to the
        // generic row writer for the problem table.
        yield return StartCoroutine(ajouterCaseBdd.ecrireDansBDD("probleme_animation", -1, JsonUtility.ToJson(inProbleme), inProbleme.idAnimation,
            inProbleme.problemeTraite, inProbleme.problemeTraite, inProbleme.idUtilisateur, inProbleme.idQuestion));

        retourPhp = ajouterCaseBdd.recupRetourPhp();
    }


    /// <summary>
    /// Substring test, so any reply containing "reussi" counts as success.
    /// </summary>
    public bool enregistrementOK()
    {
        return (retourPhp.Contains("reussi") == true);
    }
    #endregion


    #region ajout objet BDD
    public IEnumerator ecrireDansBDD(string inTableAlire, int inIdEtablissement, string inObjetUnityUtilisation, bool inLimiteHistorique)
    {
        retourPhp = "";
        WWWForm form = new WWWForm();

        form.AddField("OBJET_UNITY", inObjetUnityUtilisation);
        // The establishment id goes in a field named ID here, whereas AjouterUtilisationBDD names
        // it ID_ETABLISSEMENT.
        form.AddField("ID", inIdEtablissement);

        // The boolean is sent as 1 or 0.
        form.AddField("LIMITE_HISTORIQUE", System.Convert.ToInt32(inLimiteHistorique));

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        form.AddField("nomTable", inTableAlire);

        WWW www = new WWW(InfoGeneral.adresseServer + "scriptCommun/ajoutUtilisationBDDnew.php", form);

        yield return StartCoroutine(envoiObjetBDD(www));

    }

    
    /// <summary>
    /// Like ecrireDansBDD but posts to another script, with separate recent and archive table
    /// names, a usage count before archiving, and maximum and default durations.
    /// </summary>
    public IEnumerator ecrireUtilisationFlexible(
        string inTableUtilisationRecent, string inTableArchive,
        int inIdEtablissement,
        string inObjetUnityUtilisation,
        int inNbUtilisationAvantArchive,
        int inTempsMaxUtilisation, int inTempsDefautUtilisation)
    {
        retourPhp = "";
        WWWForm form = new WWWForm();

        form.AddField("ID", inIdEtablissement);

        form.AddField("OBJET_UNITY", inObjetUnityUtilisation);
        form.AddField("NbUtilisationAvantArchive", inNbUtilisationAvantArchive);

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        form.AddField("nomTableUtilisationRecente", inTableUtilisationRecent);
        form.AddField("nomTableUtilisationArchive", inTableArchive);

        form.AddField("tempsMaxUtilisation", inTempsMaxUtilisation);
        form.AddField("tempsDefautUtilisation", inTempsDefautUtilisation);

        WWW www = new WWW(InfoGeneral.adresseServer + "scriptCommun/ajoutUtilisationBDDflexible.php", form);

        yield return StartCoroutine(envoiObjetBDD(www));
    }


    /// <summary>
    /// Waits for the request and stores its text only when there is no error and text exists;
    /// otherwise retourPhp keeps the empty value set by the caller, so enregistrementOK is false.
    /// </summary>
    private IEnumerator envoiObjetBDD(WWW w)
    {
        yield return w;

        if (w.error != null)
        {
            
            FonctionDebug.Log("ERREUR PHP: " + w.error);

        }
        else if (w.text == null)
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
        }
        else
        {
            try
            {
                retourPhp = w.text;
                FonctionDebug.Log("recupere " + w.text);
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
            }
        }
    }
    #endregion
}
