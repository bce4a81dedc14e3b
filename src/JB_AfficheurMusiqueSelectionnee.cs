/*
 * Fills one playlist row with a question's title, answer text, duration and status flags, and
 * handles the row's remove, edit and play buttons. majQuestion must run first. It stores the
 * question and the two playlist scripts that retirerQuestion and clicPlayMusic call, and it caches
 * the preloaded sound data that clicPlayMusic prefers over the question. The moderation flags are
 * only checked in moderation mode. The DLP flag comes from the lyrics check of either the sound
 * data or the question.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gère l'affichage d'une musique choisi dans la playlist composé par le joueur
/// </summary>
public class JB_AfficheurMusiqueSelectionnee : MonoBehaviour
{
    public QuestionEnLigne question;
    public Text afficheurMusique, afficheurArtiste, afficheurTempsMusique;
    public GameObject flagNonModeree, flagContenusHorsBibliotheque, flagDLP;

    /// <summary>
    /// Set only by majQuestion and null until then, so retirerQuestion and clicPlayMusic depend on
    /// that call having run.
    /// </summary>
    JB_CreationPlayList scriptCreationPlayList;
    JB_AffichageJukeBoxEnCreation scriptAffichageJukeBoxEnCreation;

    /// <summary>
    /// Preloaded sound data for the question's first item; it is left unset when that item has no
    /// sound id and is null when the lookup finds nothing.
    /// </summary>
    DonneeSon localDonnee;

    void Awake()
    {
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Initialise la musique sélectionné
    /// </summary>
    /// <param name="inQuestion">Système question</param>
    public void majQuestion(QuestionEnLigne inQuestion, JB_CreationPlayList inScriptCreationPlayList, JB_AffichageJukeBoxEnCreation inScriptAffichageJukeBoxEnCreation)
    {
        question = inQuestion;
        scriptCreationPlayList = inScriptCreationPlayList;
        scriptAffichageJukeBoxEnCreation = inScriptAffichageJukeBoxEnCreation;

        afficheurMusique.text = inQuestion.question[0].texte;
        if (inQuestion.reponses != null && inQuestion.reponses.Count > 0)
        {
            afficheurArtiste.text = inQuestion.retourneBonneReponseTexte();
        }
        else
        {
            afficheurArtiste.text = "";
        }
        // Shows minutes, an apostrophe, then two-digit seconds, so a whole-number temps of 125
        // gives 2'05.
        afficheurTempsMusique.text = (inQuestion.temps / 60) + "'" + (inQuestion.temps % 60).ToString("#,00");
        // Both moderation flags start hidden and stay hidden outside moderation mode.
        flagNonModeree.SetActive(false);
        flagContenusHorsBibliotheque.SetActive(false);
        if (InfoGeneral.enModeration)
        {
            // An unmoderated, private or inactive question shows only the not-moderated flag; the
            // outside-library check runs only when all three tests pass.
            if (inQuestion.a_ete_moderee == false || inQuestion.est_publique == false || inQuestion.est_active == false)
            {
                flagNonModeree.SetActive(true);
            }
            else if (inQuestion.problemeImageSansBibliotheque() || inQuestion.problemeSonSansBibliotheque())
            {
                flagContenusHorsBibliotheque.SetActive(true);
            }
        }
        // With a sound id, the sound's karaoke lyrics decide the DLP flag: an empty result from
        // devinezParolesNOk turns it on, while error text, missing lyrics or a sound that was not
        // preloaded each log a message and turn it off.
        if (inQuestion.question != null && inQuestion.question.Count > 0 && inQuestion.question[0] != null && inQuestion.question[0].idDonneeSon != -1)
        {
            localDonnee = DonneeSon.recupDonneeSonPrecharge(inQuestion.question[0].idDonneeSon);
            if (localDonnee != null && localDonnee.paroleKaraoke != null && localDonnee.paroleKaraoke.devinezParolesNOk() == "")
            {
                flagDLP.SetActive(true);
                return;
            }
            if (localDonnee != null && localDonnee.paroleKaraoke != null)
            {
                FonctionDebug.Log("Probleme DLP sur " + localDonnee.nom + " : " + localDonnee.paroleKaraoke.devinezParolesNOk());
                flagDLP.SetActive(false);
                return;
            }
            if (localDonnee == null)
            {
                FonctionDebug.Log("Donnee son " + inQuestion.question[0].idDonneeSon.ToString() + "introuvable...");
                FonctionDebug.Log("NB donnee son : " + DonneeSon.listPreCharge.Count.ToString()); ;
                flagDLP.SetActive(false);
                return;
            }
            FonctionDebug.Log("Parole de donnee son " + inQuestion.question[0].idDonneeSon.ToString() + "introuvable...");
            flagDLP.SetActive(false);
            return;
        }//FIN SI DONNEESON
        else if (inQuestion.paroleKaraoke != null)
        {

            flagDLP.SetActive(inQuestion.paroleKaraoke.devinezParolesNOk() == "");
            return;
        }
        flagDLP.SetActive(false);
    }//FIN majQuestion

    /// <summary>
    /// Retire la question de la playlist
    /// </summary>
    public void retirerQuestion()
    {
        // Both calls use the question and scripts stored by majQuestion, so they run before the
        // row is destroyed.
        scriptCreationPlayList.afficherQuestionDansQfiltrees(question, false, -1);
        scriptAffichageJukeBoxEnCreation.retirerQuestion(question);
        Destroy(gameObject);
    }

    /// <summary>
    /// Permet en cliquant sur le texte d'ouvrir l'éditeur de question
    /// </summary>
    public void clicVisualiserQuestion()
    {
        // Outside moderation mode the click does nothing.
        if (InfoGeneral.enModeration)
        {
            PCA_CreationQuestion.lancerSceneCreationQuestion(question);
        }
    }

    /// <summary>
    /// Lance ecoute de la musique cliqué 
    /// </summary>
    public void clicPlayMusic()
    {
        // Plays the sound data cached by majQuestion when one was found, and otherwise passes the
        // question itself.
        if (localDonnee != null)
        {
            scriptCreationPlayList.stopChargementNouveauSon(localDonnee);
        }
        else
        {
            scriptCreationPlayList.stopChargementNouveauSon(question);
        }
    }//FIN clicPlayMusic 
}//FIN SCRIPT JB_AfficheurMusiqueSelectionnee 
