/*
 * Holds one session record of an animation: who ran it and where, date and start/end times, teams,
 * options, contents played and the per-question ReponseDonnee list. initUtilisationActuelle builds
 * the live record in ChargementEnJeu.utilisationAnimation, and recuperationDePrecedanteUtilisation
 * replaces it with a copy of ChargementEnJeu.derniereUtilisationAnimation to resume a game. Static
 * helpers search, sort and compare lists of records by animation ID, date and times, and pick the
 * record to resume from. Duration, progress and the real-use test count distinct played contents
 * through recupListContenusReellementJouee, and durations are capped at 120 minutes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [Serializable] lets Unity's serializer include the public fields of this class.
/// </summary>
[System.Serializable]
public class UtilisationAnimation
{
    public int ID;
    public int idAnimation;
    public int idAnimationCultureGeneral;
    public string nomAnimation;
    public string typeAnimation;
    public int plateformeUtilise;
    public int idUtilisateur;
    public int idEtablissement;
    public int idGroupement;
    //-------Les informations d'utilisation-----------
    public DateFiltre dateTelechargement;
    public DateFiltre dateAnimation;
    public HeureFiltre heureDebutAnimation;
    public int nbEquipe;
    public List<string> nomEquipe;
    public List<Equipe> listEquipe;
    public int optionUtilise; //0 non, 1 - 2 – 3 - 4 dans l'ordre sélectionné
    public List<int> listOptionSelectionne;
    public int nbConsutationRegle;
    public int tempsSurQuestionSeconde;
    public int tempsSurAstuceSeconde;
    public int nbJokerUtilise;
    public HeureFiltre heureFinAnimation;
    public List<int> ecranScoreFinal; //contient le numéro des équipes qu'on récupérés les scores (sous la forme d'un code)
    public int nbContenuJoue;
    /// <summary>
    /// May list the same content several times; the counts in this class go through
    /// recupListContenusReellementJouee, which drops duplicates.
    /// </summary>
    public List<int> listContenuJoue;
    public bool clicSurFinDePartie;
    //-------Les informations de retour-----------
    public int noteCommentaire;
    public bool bonneReponse;
    public const string extensionUrlUtilisation = "?u=";
    public int nbParticipant;
    public string autresInformations;

    public bool jeuRemueMeninge;

    /// <summary>
    /// Thresholds for vraiUtilisation: at least 3 distinct contents and 5 minutes.
    /// </summary>
    public const int NB_QUESTION_MIN_VRAI_UTILISATION = 3;
    public const int NB_MINUTES_MIN_VRAI_UTILISATION = 5;
    public const int idAnimationLaBonneOperation = -2;
    public const int idAnimationLeBonResultat = -3;

    public const int idAnimationLeBonMot = 353;
    public const int idAnimationLeMotPlusLong = 390;

    public const int ID_ANIMATION_QUIZZ_MODE_RESIDENT = -10;
    public const int ID_ANIMATION_BLIND_TEST_MODE_RESIDENT = -11;
    public const int ID_ANIMATION_LE_BON_MOT_MODE_RESIDENT = -12;
    public const int ID_ANIMATION_JUKEBOX_MODE_RESIDENT = -13;

    public const int ID_UTILISATEUR_RESIDENT = -2;

    public int difficulteChoisie = -1;

    //Utilisé pour le mode continue-----------------------------------------
    public int modeAppli = 1;
    public int dernierContenu = -1;
    public int indexReponse = -1;
    public string reponseText = "";
    /// <summary>
    /// Initialised here so ReponseDonnee can append to it without a null check. It appends a new
    /// entry only for a question ID it does not already find.
    /// </summary>
    public List<ReponseDonnee> listReponsesDonnees = new List<ReponseDonnee>();
    //Utilisé pour les modes cartes----------------------------------
    public List<int> listCartesPlaceesDateCroissante = new List<int>();
    public List<int> listPremiereCarteEt5DernieresPlacees = new List<int>();


    public static List<UtilisationAnimation> listPreCharge = new List<UtilisationAnimation>();

    /// <summary>
    /// Unknown IDs default to -1, and the date and both times default to null. recupCodeUtilisation
    /// dereferences dateAnimation and heureDebutAnimation, so they must be set first, as
    /// initUtilisationActuelle does.
    /// </summary>
    public UtilisationAnimation()
    {
        ID = -1;
        idAnimation = -1;
        idAnimationCultureGeneral = -1;
        nomAnimation = "";
        typeAnimation = "";
        plateformeUtilise = -1;
        idUtilisateur = -1;
        idEtablissement = -1;
        idGroupement = -1;
        nbEquipe = 1;
        nomEquipe = new List<string>();
        listEquipe = new List<Equipe>();
        optionUtilise = 0;
        listOptionSelectionne = new List<int>();
        nbConsutationRegle = 0;
        tempsSurQuestionSeconde = 0;
        tempsSurAstuceSeconde = 0;
        nbJokerUtilise = 0;
        heureDebutAnimation = null;
        heureFinAnimation = null;
        ecranScoreFinal = new List<int>();
        nbContenuJoue = 0;
        listContenuJoue = new List<int>();
        clicSurFinDePartie = false;
        noteCommentaire = -1;
        modeAppli = 1;

        dateTelechargement = null;
        dateAnimation = null;
        nbParticipant = 0;
        autresInformations = "";
    }

    /// <summary>
    /// Rebuilds a record from an AncienneUtilisation. The establishment comes from the preloaded
    /// user and the grouping from that establishment, each falling back to -1 when its lookup
    /// returns null.
    /// </summary>
    public UtilisationAnimation(AncienneUtilisation inAncienneUtilisation)
    {
        ID = -1;
        idAnimation = inAncienneUtilisation.idAnimation;
        idAnimationCultureGeneral = -1;
        nomAnimation = "";
        typeAnimation = "";
        plateformeUtilise = -1;
        idUtilisateur = inAncienneUtilisation.idUtilisateur;

        Utilisateur inUtil = Utilisateur.recupUtilisateurPrecharge(inAncienneUtilisation.idUtilisateur);
        if(inUtil!= null)
        {
            idEtablissement = inUtil.idEtablissement;
        }
        else
        {
            idEtablissement = -1;
        }

        // This lookup runs with whatever idEtablissement was just set, including -1.
        Etablissement inEtab = Etablissement.recupEtablissementPrecharge(idEtablissement);
        if(inEtab != null)
        {
            idGroupement = inEtab.idGroupementJuridique;
        }
        else
        {
            idGroupement = -1;
        }

        nbEquipe = 1;
        nomEquipe = new List<string>();
        listEquipe = new List<Equipe>();
        optionUtilise = 0;
        listOptionSelectionne = new List<int>();
        nbConsutationRegle = 0;
        tempsSurQuestionSeconde = 0;
        tempsSurAstuceSeconde = 0;
        nbJokerUtilise = 0;
        // The end is fixed at 17:00 and the start is moved back from it by nbMinuteAnimation
        // through soustraireNbMinute, so only the length of the old session is carried over.
        heureDebutAnimation = new HeureFiltre(17, 0, 0);
        heureFinAnimation = new HeureFiltre(17, 0, 0);
        heureDebutAnimation.soustraireNbMinute(inAncienneUtilisation.nbMinuteAnimation);
        ecranScoreFinal = new List<int>();
        nbContenuJoue = 0;
        listContenuJoue = new List<int>();
        clicSurFinDePartie = false;
        noteCommentaire = -1;
        modeAppli = 1;

        dateTelechargement = null;
        dateAnimation = fonctionGeneral.Clone<DateFiltre>(inAncienneUtilisation.dateAnimation);
        nbParticipant = 0;
        autresInformations = "";
    }

    public int recupTempsMinutes()
    {
        // Clamped to 0..120: a gap of 150 minutes returns 120 and a negative gap returns 0.
        int tempTemps = HeureFiltre.nbMinutesEntreHeures(heureDebutAnimation, heureFinAnimation);
        if (tempTemps > 120)
        {
            tempTemps = 120;
        }
        else if (tempTemps < 0) //Cas surement iimpossible normalement
        {
            tempTemps = 0;
        }
        return tempTemps;
    }

    public string afficherTempsAnimation()
    {
        int monTemps = recupTempsMinutes();

        // Hours use integer division and the 00 part of the format pads minutes to two digits. 95
        // minutes gives 1h35 and 5 minutes gives 0h05; because of the cap, the most it shows is
        // 2h00.
        string result = (monTemps / 60).ToString() + "h" + (monTemps % 60).ToString("#,00");

        return result;
    }

    public string recupCodeUtilisation()
    {
        // Parts are joined with no separator after the first dash. Establishment 12, user 34,
        // animation 56, day 7, month 3 and start 9:05:30 give 12-3456733059.
        return idEtablissement.ToString() + "-" + idUtilisateur.ToString() + idAnimation.ToString() + dateAnimation.jour.ToString() + dateAnimation.mois.ToString() + heureDebutAnimation.seconde.ToString() + heureDebutAnimation.minute.ToString() + heureDebutAnimation.heure.ToString();
    }

    //Une utilisation est prise en compte si elle a duré au moins 5 mins et que l'on a joué au moins 3 contenus DISTINCTS
    public bool vraiUtilisation()
    {
        // Uses the clamped duration from recupTempsMinutes, so a negative gap counts as 0 minutes
        // and fails the time test.
        if ((recupTempsMinutes() >= NB_MINUTES_MIN_VRAI_UTILISATION) && (recupListContenusReellementJouee().Count >= NB_QUESTION_MIN_VRAI_UTILISATION))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Initialise l'utilisation actuelle
    /// </summary>
    public static void initUtilisationActuelle(AnimationAutomate inAnimationUtilisee = null)
    {
        //Ouverture d'une animation
        ChargementEnJeu.utilisationAnimation = new UtilisationAnimation();
        // Needs InfoEU.espaceUtilisateur with both utilisateurActuel and etablissementActuel set.
        // The new record replaces any previous live record.
        ChargementEnJeu.utilisationAnimation.idUtilisateur = InfoEU.espaceUtilisateur.utilisateurActuel.ID;
        ChargementEnJeu.utilisationAnimation.idEtablissement = InfoEU.espaceUtilisateur.etablissementActuel.ID;
        ChargementEnJeu.utilisationAnimation.dateAnimation = new DateFiltre();
        ChargementEnJeu.utilisationAnimation.dateAnimation.mettreAaujourdhui();
        ChargementEnJeu.utilisationAnimation.heureDebutAnimation = new HeureFiltre(System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
        // The offline stats file name is built from today's date as an integer and the start time
        // in seconds, framed by DHL and .txt.
        ChargementEnJeu.nomFichierStatHorsLigne = "DHL" + ChargementEnJeu.utilisationAnimation.dateAnimation.recupEnEntier().ToString() + ChargementEnJeu.utilisationAnimation.heureDebutAnimation.recupEnSecondEntier().ToString() + ".txt";
        ChargementEnJeu.utilisationAnimation.plateformeUtilise = PlateformeUtilise.actuelle;
        ChargementEnJeu.utilisationAnimation.modeAppli = ModeApplication.recupNavigationActuel();

        // Without an argument, the record keeps idAnimation -1 and an empty name and type, and
        // AnimationAutomate.animationActuellementUtilisee is left as it was.
        if (inAnimationUtilisee != null)
        {
            //--------Permet d'avoir un seul programme pour de multiple fonction
            AnimationAutomate.animationActuellementUtilisee = inAnimationUtilisee;

            ChargementEnJeu.utilisationAnimation.idAnimation = AnimationAutomate.animationActuellementUtilisee.ID;
            ChargementEnJeu.utilisationAnimation.nomAnimation = AnimationAutomate.animationActuellementUtilisee.nom;
            // typeAnimation stores the animation's idFormulaire as text.
            ChargementEnJeu.utilisationAnimation.typeAnimation = AnimationAutomate.animationActuellementUtilisee.idFormulaire.ToString();
        }
    }

    //Va comparer les deux utilisation pour regarder si des animation se recouvrent sur le temps
    public static bool verifUtilisationSimultanee(UtilisationAnimation inUtilisation1, UtilisationAnimation inUtilisation2)
    {
        // Records on different dates are never reported as overlapping. On the same date, four
        // start/end orderings are tested in turn. For 10:00–11:00 and 10:30–12:00 the first test
        // holds, because the second start lies between the first start and the first end.
        if (DateFiltre.verifDateEgale(inUtilisation1.dateAnimation, inUtilisation2.dateAnimation))
        {
            if (HeureFiltre.verifHeure1AvantHeure2(inUtilisation1.heureDebutAnimation, inUtilisation2.heureDebutAnimation) && HeureFiltre.verifHeure1AvantHeure2(inUtilisation2.heureDebutAnimation, inUtilisation1.heureFinAnimation))
            {
                return true;
            }
            if (HeureFiltre.verifHeure1AvantHeure2(inUtilisation2.heureDebutAnimation, inUtilisation1.heureDebutAnimation) && HeureFiltre.verifHeure1AvantHeure2(inUtilisation1.heureDebutAnimation, inUtilisation2.heureFinAnimation))
            {
                return true;
            }
            if (HeureFiltre.verifHeure1AvantHeure2(inUtilisation1.heureDebutAnimation, inUtilisation2.heureFinAnimation) && HeureFiltre.verifHeure1AvantHeure2(inUtilisation2.heureFinAnimation, inUtilisation1.heureFinAnimation))
            {
                return true;
            }
            if (HeureFiltre.verifHeure1AvantHeure2(inUtilisation2.heureDebutAnimation, inUtilisation1.heureFinAnimation) && HeureFiltre.verifHeure1AvantHeure2(inUtilisation1.heureFinAnimation, inUtilisation2.heureFinAnimation))
            {
                return true;
            }
        }
        return false;
    }


    //Retourne l'indice de l'utilisation de l'animation selon l'heure, la date, l'id animation et l'id utilisateur
    public static int recupIndexUtilisationAnimationDansList(UtilisationAnimation inUtilisationAnimation, List<UtilisationAnimation> inListUtilisationAnimation)
    {
        // Matches on animation ID, user ID, date, start time and end time. The first match wins,
        // and -1 means none matched.
        for (int i = 0; i < inListUtilisationAnimation.Count; i++)
        {
            if ((inListUtilisationAnimation[i].idAnimation == inUtilisationAnimation.idAnimation)
                && (inListUtilisationAnimation[i].idUtilisateur == inUtilisationAnimation.idUtilisateur)
                && DateFiltre.verifDateEgale(inListUtilisationAnimation[i].dateAnimation, inUtilisationAnimation.dateAnimation)
                && HeureFiltre.verifHeureEgale(inListUtilisationAnimation[i].heureDebutAnimation, inUtilisationAnimation.heureDebutAnimation)
                && HeureFiltre.verifHeureEgale(inListUtilisationAnimation[i].heureFinAnimation, inUtilisationAnimation.heureFinAnimation))
            {
                return i;
            }
        }
        return -1;
    }


    /// <summary>
    /// Sorts in place by dateAnimation, oldest first. When an element is strictly older than its
    /// left neighbour, it is inserted before it, the old copy (now one place further right) is
    /// removed, and the index steps back to compare again. Example [5, 3]: 3 is older, Insert gives
    /// [3, 5, 3] and RemoveAt(2) gives [3, 5]. Equal dates are never moved, so they keep their
    /// order.
    /// </summary>
    public static void classerListOrdreDate(List<UtilisationAnimation> inListUtilisationAnimation)
    {
        int index;
        index = 1;
        while (index < inListUtilisationAnimation.Count)
        {
            if (DateFiltre.date1StrictementPlusAncienne(inListUtilisationAnimation[index].dateAnimation, inListUtilisationAnimation[index - 1].dateAnimation))
            {
                //On déplace le tableau
                inListUtilisationAnimation.Insert((index - 1), inListUtilisationAnimation[index]);
                inListUtilisationAnimation.RemoveAt(index + 1);
                //On redescend
                if (index > 1)
                {
                    // At index 1 the pointer stays put, since there is nothing left of index 0 to
                    // compare with.
                    index--;
                }
            }
            else
            {
                index++;
            }
        }
    }

    /// <summary>
    /// Among records with inIdAnimation, a strictly newer date takes over. When
    /// DateFiltre.differenceDate returns false for the current best and a candidate, the one with
    /// more distinct played contents wins. Returns null when no record has that ID.
    /// </summary>
    public static UtilisationAnimation recupereDerniereUtilisationValable(List<UtilisationAnimation> inListUtilisationAnimation, int inIdAnimation)
    {
        //Equivalent à l'algorithme de recherche de max dans une liste, par contre ici je v former deux max la date la plus récente et nbQjoué la plus élevé
        UtilisationAnimation maxUtilisationAnimation = null;
        for (int i = 0; i < inListUtilisationAnimation.Count; i++)
        {
            if ((inListUtilisationAnimation[i].idAnimation == inIdAnimation) && (inListUtilisationAnimation[i].listContenuJoue.Count >= 0))
            {
                //premiere itération je mets l'utilsiation comme étant le max
                if ((maxUtilisationAnimation == null) || DateFiltre.date1StrictementPlusAncienne(maxUtilisationAnimation.dateAnimation, inListUtilisationAnimation[i].dateAnimation))
                {
                    maxUtilisationAnimation = inListUtilisationAnimation[i];
                }
                else if ((maxUtilisationAnimation != null) && (!DateFiltre.differenceDate(maxUtilisationAnimation.dateAnimation, inListUtilisationAnimation[i].dateAnimation)))
                {
                    int maxNbQuestion = maxUtilisationAnimation.recupListContenusReellementJouee().Count;
                    int currNbQuestion = inListUtilisationAnimation[i].recupListContenusReellementJouee().Count;
                    if (maxNbQuestion < currNbQuestion)
                    {
                        maxUtilisationAnimation = inListUtilisationAnimation[i];
                    }
                }
            }
        }
        return maxUtilisationAnimation;
    }

    //Même algorithme que la fonction precedante mais sans tenir compte de la date
    public static UtilisationAnimation recupereLaPlusGrosseUtilisation(List<UtilisationAnimation> inListUtilisationAnimation, int inIdAnimation)
    {
        UtilisationAnimation maxUtilisationAnimation = null;
        for (int i = 0; i < inListUtilisationAnimation.Count; i++)
        {
            if ((inListUtilisationAnimation[i].idAnimation == inIdAnimation) && (inListUtilisationAnimation[i].listContenuJoue.Count >= 0))
            {
                //premiere itération je mets l'utilsiation comme étant le max
                if ((maxUtilisationAnimation == null))
                {
                    maxUtilisationAnimation = inListUtilisationAnimation[i];
                }
                else
                {
                    int maxNbQuestion = maxUtilisationAnimation.recupListContenusReellementJouee().Count;
                    int currNbQuestion = inListUtilisationAnimation[i].recupListContenusReellementJouee().Count;
                    if (maxNbQuestion < currNbQuestion)
                    {
                        maxUtilisationAnimation = inListUtilisationAnimation[i];
                    }
                }
            }
        }
        return maxUtilisationAnimation;
    }

    public int recupProgressionPourcentageInteger(AnimationAutomate inAnimation)
    {
        // Played contents are capped at the total and the integer division truncates: 7 of 12
        // gives 700 / 12 = 58.
        int nbQuestion = inAnimation.recupNbTotalQuestion();
        int nbQuestionActuelle = recupListContenusReellementJouee().Count;
        if (nbQuestionActuelle > nbQuestion)
        {
            nbQuestionActuelle = nbQuestion;
        }
        return ((nbQuestionActuelle * 100) / nbQuestion);
    }

    public string recupProgressionPourcentageTexte(AnimationAutomate inAnimation)
    {
        return recupProgressionPourcentageInteger(inAnimation).ToString() + "%";
    }

    /// <summary>
    /// Consumes ChargementEnJeu.premierAccesAuMenuJeu: the flag is cleared before any check, so
    /// only the first call after it is set can return true. Resuming needs at least one distinct
    /// played content, at least one team, exactly one step in inListEtapeJeuFichier, and fewer
    /// played contents than EtapeJeu.nbQuestionDansListeEtapeFichier reports.
    /// </summary>
    public bool reprendrePartieEnCoursPossible(List<EtapeJeu> inListEtapeJeuFichier)
    {
        if (ChargementEnJeu.premierAccesAuMenuJeu)
        {
            ChargementEnJeu.premierAccesAuMenuJeu = false;

            //Intérêt de nbQuestionDansListeEtapeFichier : Les listes étapes de jeu et de join
            // ne sont généré qu'au début du menu du jeu
            // Cependant après, les questions présente dans listEtapeDeJeu étant mis a jour 
            // il n'est pas possible d'en tirer des conclusions si elles sont généré avant 

            EtapeJeu.nbQuestionDansListeEtapeFichier();
            List<int> listQuestionDejaJoue = recupListContenusReellementJouee();
            if (listQuestionDejaJoue.Count < 1)
            {
                return false;
            }
            else if ((listEquipe == null) || (listEquipe.Count == 0))
            {
                return false;
            }
            else if (inListEtapeJeuFichier.Count != 1)
            {
                //Seul les anims sans étapes ou les anims avec 1 étape peuvent faire l'objet de reprise de partie
                return false;
            }
            else if (listQuestionDejaJoue.Count >= EtapeJeu.nbQuestionDansListeEtapeFichier())
            {
                return false;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Uses the same one-shot flag and checks, but takes the total from
    /// AnimationAutomate.animationActuellementUtilisee, which must be set, and has no step-count
    /// condition.
    /// </summary>
    public bool reprendrePartieEnCoursPossible()
    {
        if (ChargementEnJeu.premierAccesAuMenuJeu)
        {
            ChargementEnJeu.premierAccesAuMenuJeu = false;
            int nbQuestionTotal = AnimationAutomate.animationActuellementUtilisee.recupNbTotalQuestion();
            List<int> listQuestionDejaJoue = recupListContenusReellementJouee();
            if (listQuestionDejaJoue.Count < 1)
            {
                return false;
            }
            else if ((listEquipe == null) || (listEquipe.Count == 0))
            {
                return false;
            }
            else if (listQuestionDejaJoue.Count >= nbQuestionTotal)
            {
                return false;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Renvoi les index de tous les questions jouées de manière unique
    /// </summary>
    /// <returns></returns>
    public List<int> recupListContenusReellementJouee()
    {
        // Keeps first occurrences in their original order: [4, 7, 4, 2] gives [4, 7, 2]. Contains
        // makes the work quadratic in the list length, and a new list is built on every call.
        List<int> returnList = new List<int>();

        for (int i = 0; i < listContenuJoue.Count; i++)
        {
            if (!returnList.Contains(listContenuJoue[i]))
            {
                returnList.Add(listContenuJoue[i]);
            }
        }
        return returnList;
    }

    /// <summary>
    /// Turns the downloaded previous record into the live one so a game can resume, then restores
    /// team state and the team pointer.
    /// </summary>
    public static void recuperationDePrecedanteUtilisation()
    {
        int eq;

        if (!PlateformeUtilise.isWebGL()) //En WEBGL on a récuperé l'objet entier donc pas besoin de récupérer ces informations
        {
            // Today's date and the current start time, moved back by the previous session's minute
            // count through soustraireNbMinute, are saved before the copy overwrites the live
            // record and are put back right after it.
            DateFiltre dateTemp = fonctionGeneral.Clone<DateFiltre>(ChargementEnJeu.utilisationAnimation.dateAnimation);
            HeureFiltre heureTemp = fonctionGeneral.Clone<HeureFiltre>(ChargementEnJeu.utilisationAnimation.heureDebutAnimation);
            heureTemp.soustraireNbMinute(HeureFiltre.nbMinutesEntreHeures(ChargementEnJeu.derniereUtilisationAnimation.heureDebutAnimation, ChargementEnJeu.derniereUtilisationAnimation.heureFinAnimation));
            //Copie de l'utilisation précédente telecharge
            ChargementEnJeu.utilisationAnimation = fonctionGeneral.Clone<UtilisationAnimation>(ChargementEnJeu.derniereUtilisationAnimation);


            ChargementEnJeu.utilisationAnimation.dateAnimation = fonctionGeneral.Clone<DateFiltre>(dateTemp);
            ChargementEnJeu.utilisationAnimation.heureDebutAnimation = fonctionGeneral.Clone<HeureFiltre>(heureTemp);

        }
        else
        {
            ChargementEnJeu.utilisationAnimation = fonctionGeneral.Clone<UtilisationAnimation>(ChargementEnJeu.derniereUtilisationAnimation);
        }

        EtapeJeu.nbQuestionDansListeEtapeFichier();
        ChargementEnJeu.utilisationAnimation.recupListContenusReellementJouee();

        //Copie des Equipes (en adaptant le pointeur d'équipe à celle qui avait le moins jouer précédemment)
        Equipe.listEquipe = ChargementEnJeu.utilisationAnimation.listEquipe;
        // Equipe.listEquipe now refers to the same List object as the record's listEquipe, so team
        // changes made through Equipe show in the record. A null or empty list falls back to
        // initModeSansEquipe.
        if ((Equipe.listEquipe == null) || (Equipe.listEquipe.Count == 0))
        {
            Equipe.initModeSansEquipe();
        }

        eq = 0;
        // With two or more teams, the pointer goes to the first team with the lowest
        // nombreTotalDeQuestion: totals [5, 3, 3] give index 1. With one team or none it stays at
        // 0.
        if ((ChargementEnJeu.utilisationAnimation.listEquipe != null) && (ChargementEnJeu.utilisationAnimation.listEquipe.Count > 1))
        {
            int minQuestionFait = ChargementEnJeu.utilisationAnimation.listEquipe[0].nombreTotalDeQuestion;
            int indexMin = 0;
            for (int i = 0; i < ChargementEnJeu.utilisationAnimation.listEquipe.Count; i++)
            {
                if (ChargementEnJeu.utilisationAnimation.listEquipe[i].nombreTotalDeQuestion < minQuestionFait)
                {
                    indexMin = i;
                    minQuestionFait = ChargementEnJeu.utilisationAnimation.listEquipe[i].nombreTotalDeQuestion;
                }
            }
            eq = indexMin;
        }

        Equipe.pointeurEquipe = eq;
        Equipe.defAfficherNom();
    }

    //Fait la somme des scores de ses équipes
    public int recuperationDuScoreTotalDefi()
    {
        int scoreTot = 0;
        // A null team list gives a total of 0.
        if (listEquipe != null)
        {
            for (int i = 0; i < listEquipe.Count; i++)
            {
                scoreTot += listEquipe[i].score;
            }
        }
        return scoreTot;
    }
}
