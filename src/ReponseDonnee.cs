/*
 * Records per-question statistics for the running session. Static methods find, or create, the
 * ReponseDonnee whose IDC matches QuestionEnLigne.questionActuel.ID inside
 * ChargementEnJeu.utilisationAnimation.listReponsesDonnees. They then write the outcome, joker
 * use, timings, media listening counts and click flags into it. Question and anecdote timestamps
 * are static fields shared by every call: resetTempData clears them, each memoTemps method keeps
 * only the first reading after that, and memoReponse and memoQuitterAnecdote turn them into
 * whole-second durations. Every writer does nothing when no current question or session object
 * exists.
 */
using UnityEngine;

[System.Serializable]
public class ReponseDonnee
{
    /// <summary>
    /// Values stored in R. PAS_DE_REPONSE (-1) is also written into TEMQ or TEMA by
    /// memoErreurChargementMedia, and later increments from updateTempsEcouteMedia start counting
    /// from that -1.
    /// </summary>
    public const int PAS_DE_REPONSE = -1;
    public const int BONNE_REPONSE = 0;
    public const int MAUVAISE_REPONSE = 1;
    public const int PASSER_REPONSE = 2;

    /// <summary>
    /// Stays -1 until recupReponseDansUtilisationActuelle sets it to the current question's ID.
    /// </summary>
    public int IDC = -1;
    public int R = PAS_DE_REPONSE;
    public int NBI;
    public bool J50;
    public int JM;
    public int NBT;
    public int TCQ;
    public int TCA;
    public int TR;
    public int TA;
    public int TEMQ;
    public int TEMA;
    public bool KC;
    public bool KL;
    public bool CIQ;
    public bool CIA;

    /// <summary>
    /// These hold Time.time readings in seconds, and 0 means not recorded since the last
    /// resetTempData, which is how the memoTemps methods tell an empty slot from a set one.
    /// </summary>
    private static float tempsLancementQuestion;
    private static float tempsFinChargementQuestion;
    private static float tempsLancementAncedote;
    private static float tempsFinChargementAncedote;
    /// <summary>
    /// Time.time of the last increment made by updateTempsEcouteMedia.
    /// </summary>
    private static float ancienTempsEcouteMedia;

    public static void memoErreurChargementMedia()
    {
        ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
        if (repDonne != null)
        {
            // Anecdote and SceneKaraoke write the anecdote-side field; any other scene writes the
            // question-side field.
            if ((SceneControllerLauncher.getCurrentSceneName() == "Anecdote") || (SceneControllerLauncher.getCurrentSceneName() == "SceneKaraoke"))
            {
                repDonne.TEMA = PAS_DE_REPONSE;
            }
            else
            {
                repDonne.TEMQ = PAS_DE_REPONSE;
            }
        }
    }

    public static void updateTempsEcouteMedia()
    {
        // If the stored reference is ahead of Time.time, the reference is only moved back and
        // nothing is counted.
        if (Time.time < ancienTempsEcouteMedia)
        {
            ancienTempsEcouteMedia = Time.time;
        }
        else if ((Time.time - ancienTempsEcouteMedia) > 1)
        {
            // At most 1 is added per call, once more than one second has passed. With reference
            // 10.0, a call at 10.5 adds nothing and a call at 11.2 adds 1 and moves the reference
            // to 11.2. A gap of 3 s still adds only 1.
            ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
            if (repDonne != null)
            {
                if ((SceneControllerLauncher.getCurrentSceneName() == "Anecdote") || (SceneControllerLauncher.getCurrentSceneName() == "SceneKaraoke"))
                {
                    repDonne.TEMA += 1;
                }
                else
                {
                    repDonne.TEMQ += 1;
                }
            }
            // The reference moves even when no record is found, so that stretch of time is not
            // counted on a later call.
            ancienTempsEcouteMedia = Time.time;
        }
    }

    public static void memoTempsFinChargementAncedote()
    {
        // Only the first call after resetTempData is kept; the three other memoTemps methods
        // follow the same pattern for their own timestamp.
        if (tempsFinChargementAncedote == 0)
        {
            tempsFinChargementAncedote = Time.time;
        }
    }

    public static void memoTempsLancementAncedote()
    {
        if (tempsLancementAncedote == 0)
        {
            tempsLancementAncedote = Time.time;
        }
    }

    public static void memoTempsLancementQuestion()
    {
        if (tempsLancementQuestion == 0)
        {
            tempsLancementQuestion = Time.time;
        }
    }

    public static void memoTempsFinChargementQuestion()
    {
        if (tempsFinChargementQuestion == 0)
        {
            tempsFinChargementQuestion = Time.time;
        }
    }

    /// <summary>
    /// Must run before a new question so the four timestamps can be set again. With the reference
    /// back at 0, the next updateTempsEcouteMedia counts 1 as soon as Time.time exceeds 1.
    /// </summary>
    public static void resetTempData()
    {
        tempsLancementQuestion = 0f;
        tempsFinChargementQuestion = 0f;
        tempsLancementAncedote = 0f;
        tempsFinChargementAncedote = 0f;
        ancienTempsEcouteMedia = 0f;
    }

    private static ReponseDonnee recupReponseDansUtilisationActuelle()
    {
        // Returns null when there is no current question, its ID is -1, or there is no session
        // object; every caller then skips recording.
        if ((QuestionEnLigne.questionActuel != null) && (QuestionEnLigne.questionActuel.ID != -1) && (ChargementEnJeu.utilisationAnimation != null))
        {
            for (int i = 0; i < ChargementEnJeu.utilisationAnimation.listReponsesDonnees.Count; i++)
            {
                if (ChargementEnJeu.utilisationAnimation.listReponsesDonnees[i].IDC == QuestionEnLigne.questionActuel.ID)
                {
                    return ChargementEnJeu.utilisationAnimation.listReponsesDonnees[i];
                }
            }
            // No entry with this ID was found, so one is created with default values and appended,
            // and later calls for the same question find and update it.
            ReponseDonnee repAAjouter = new ReponseDonnee();
            repAAjouter.IDC = QuestionEnLigne.questionActuel.ID;
            ChargementEnJeu.utilisationAnimation.listReponsesDonnees.Add(repAAjouter);
            return repAAjouter;
        }
        return null;
    }

    public static void incNBTentativeQuestionActuelle()
    {
        ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
        if (repDonne != null)
        {
            repDonne.NBT++;
        }
    }

    public static void memoPasserQuestion()
    {
        ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
        if (repDonne != null)
        {
            repDonne.R = ReponseDonnee.PASSER_REPONSE;
        }
    }

    public static void memoReponse()
    {
        ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
        if (repDonne != null)
        {
            // Every call counts one more attempt, including after a pass.
            repDonne.NBT++;
            // A pass recorded by memoPasserQuestion is kept; otherwise Score.bonneReponse decides
            // between a good and a bad answer.
            if (repDonne.R != ReponseDonnee.PASSER_REPONSE)
            {
                if (Score.bonneReponse)
                {
                    repDonne.R = ReponseDonnee.BONNE_REPONSE;
                }
                else
                {
                    repDonne.R = ReponseDonnee.MAUVAISE_REPONSE;
                }
            }

            // The hint count is the number of true entries in Score.jokerIndicesUtilises plus
            // Score.petitJokerUtilise. NBI only grows: if 3 is stored and the new count is 2, it
            // keeps 3.
            int nbIndice = 0;
            for (int i = 0; i < Score.jokerIndicesUtilises.Length; i++)
            {
                if (Score.jokerIndicesUtilises[i])
                {
                    nbIndice++;
                }
            }
            nbIndice += Score.petitJokerUtilise;
            if (repDonne.NBI < nbIndice)
            {
                repDonne.NBI = nbIndice;
            }

            // J50 is only ever set to true here, never cleared.
            if (Score.joker5050utilise)
            {
                repDonne.J50 = Score.joker5050utilise;
            }

            if (repDonne.JM < Score.nbJoker5050multiple)
            {
                repDonne.JM = Score.nbJoker5050multiple;
            }

            // With the launch at 12.4 s and the load end at 15.9 s, TCQ is (int)3.5 = 3, and an
            // answer at 40.0 s gives TR = 27. TCQ is left unchanged while the load end is still 0.
            if (tempsFinChargementQuestion != 0)
            {
                repDonne.TCQ = (int)(tempsFinChargementQuestion - tempsLancementQuestion);
            }
            repDonne.TR = (int)(Time.time - tempsLancementQuestion);
        }
    }

    public static void memoQuitterAnecdote()
    {
        ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
        if (repDonne != null)
        {
            // Durations are written only when positive, so a load end still at 0 after a recorded
            // launch leaves TCA untouched.
            if ((tempsFinChargementAncedote - tempsLancementAncedote) > 0)
            {
                repDonne.TCA = (int)(tempsFinChargementAncedote - tempsLancementAncedote);
            }
            if ((Time.time - tempsLancementAncedote) > 0)
            {
                repDonne.TA = (int)(Time.time - tempsLancementAncedote);
            }
        }
    }

    public static void memoCliqueImage()
    {
        ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
        if (repDonne != null)
        {
            // Here only the Anecdote scene counts as anecdote, so clicks in SceneKaraoke set CIQ,
            // unlike the media methods above.
            if (SceneControllerLauncher.getCurrentSceneName() == "Anecdote")
            {
                repDonne.CIA = true;
            }
            else
            {
                repDonne.CIQ = true;
            }
        }
    }

    public static void memoKaraokeCourt()
    {
        ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
        if (repDonne != null)
        {
            repDonne.KC = true;
        }
    }

    public static void memoKaraokeLong()
    {
        ReponseDonnee repDonne = recupReponseDansUtilisationActuelle();
        if (repDonne != null)
        {
            repDonne.KL = true;
        }
    }
}
