/*
 * Holds one animation's data and derives a moderation state from four fields: animPublic, actif,
 * estModeree and niveauUtilisateur. setEtatModeration writes those fields for a state code and
 * recupEtat reads them back into a code, so state tests such as isInCatalogue, isAccessibleClient
 * and recupEtatTexte depend on the fields, not on a stored code. Static members hold a shared
 * preloaded list, filled through ajoutNewAnimationAutomate and searched by ID, plus the animation
 * in use and its folder on disk. Other helpers sort lists by creation date, count or compare
 * question ids across sequences and turn dureeMax into a duration label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimationAutomate
{
    /// <summary>
    /// -1 marks an animation without a database id; definirDossierAnimationSurDevice builds no
    /// folder path for it.
    /// </summary>
    public int ID = -1;


    public string nom;
    public string description;
    public string lienIcone;

    public int idEditeur;

    /// <summary>
    /// le module de jeu utilise lors de la creation
    /// </summary>
    public int idFormulaire;
    public int idVersionGraphique = -1;

    /// <summary> l'id de la version graphique pour Unity V2020.3 a partir de 2023 /// </summary>    
    public int idNouvelleVersionGraphique = -1;

    public int nombreTelechargement;

    /// <summary>
    /// correspond a l'id de l'extrait sonore
    /// </summary>
    public int idSon = -1;
    /// <summary> si pointerExtraitSon est negatif : l'id correspond a la ligne de la table "extraitsondefaut"  (v12.0.0) </summary>
    public int pointerExtraitSon;

    public int dureeMin;
    public int dureeMax;
    public int difficulte;

    public DateFiltre dateCreation;
    public DateFiltre datePremierePublication;

    /// <summary>
    /// -1 means no rating yet; the constructor sets it again along with five zero counters in
    /// ensembleNote.
    /// </summary>
    public float noteGlobale = -1;
    public int[] ensembleNote;

    public List<string> listCommentaire;

    public List<int> listThemes;
    public List<SequenceAutomate> listSequences;

    public bool actif = true;
    public bool animPublic = true;
    public bool estModeree = false;

    /// <summary>
    /// State code last passed to setEtatModeration, or ETAT_MOD_NON_DEFINI for an unknown code;
    /// recupEtat derives the state from the four flags instead, so changing a flag directly makes
    /// the two differ.
    /// </summary>
    private int etatModeration;

    /// <summary>
    /// Codes 0 to 14 used by setEtatModeration and recupEtat; 0 is also what unknown codes and
    /// unmatched flag combinations map to.
    /// </summary>
    public const int ETAT_MOD_NON_DEFINI = 0;
    public const int ETAT_MOD_ANCIEN_PROJET = 1;
    public const int ETAT_MOD_PRIVE_NON_PARTAGEE = 2;
    public const int ETAT_MOD_PRIVE_PARTAGEE = 3;
    public const int ETAT_MOD_ATTENTE_PREM_MODERATION = 4;
    public const int ETAT_MOD_ATTENTE_SECND_MODERATION = 5;
    public const int ETAT_MOD_PRET_A_PUBLIER = 6;
    public const int ETAT_MOD_DANS_CATALOGUE = 7;
    public const int ETAT_MOD_GRATUITE = 8;
    public const int ETAT_MOD_PRIVE_PAR_PELRADEX = 9;
    public const int ETAT_MOD_DESACTIVE_PAR_PELRADEX = 10;
    public const int ETAT_MOD_CATALOGUE_GAZETTE = 11;
    public const int ETAT_MOD_CULTURE_GENERALE_ALEATOIRE = 12;
    public const int ETAT_MOD_CULTURE_GENERALE_ALEATOIRE_MODERATION = 13;

    public const int ETAT_MOD_PROJET_NOUVEAU = 14;

    public int idModerateur = -1;

    public int idGroupement = -1;

    /// <summary>
    /// Access level compared with the user's level; setEtatModeration sets it per state, e.g. 10000
    /// while awaiting moderation, and values above 1000 keep the animation out of
    /// ajoutNewAnimationAutomate and isVisibleCatalogueAnimationPourUtilisateur for users with a
    /// lower level.
    /// </summary>
    public int niveauUtilisateur;

    public bool avecScore = true;
    public int niveauExperience;

    /// <summary>
    /// Labels for the difficulty; difficulte itself defaults to -1 in the constructor.
    /// </summary>
    public static string[] difficultePossible = { "Facile", "Moyen", "Difficile" };
    public int modeSelectionQuestion;

    /// <summary>
    /// Values for modeSelectionQuestion; the constructor picks the random mode.
    /// </summary>
    public const int MODE_SELECTION_ALEATOIRE = 0;
    public const int MODE_SELECTION_DANS_ORDRE = 1;

    /// <summary>
    /// Shared by all instances: the animation being played, a sequence pointer and the local folder
    /// of that animation, the last one set by definirDossierAnimationSurDevice.
    /// </summary>
    public static AnimationAutomate animationActuellementUtilisee = null;
    public static int pointerSequenceActuelle = 0;
    public static string nomDossierAnimationEnCours = "";

    public ArticleSiteInternet articleSiteInternet;

    public bool pourEhpad = true;
    public bool pourResidenceService = true;

    /// <summary>
    /// Shared cache filled by ajoutNewAnimationAutomate and searched by
    /// recupAnimationAutomatePrecharge; the add method keeps at most one entry per ID.
    /// </summary>
    public static List<AnimationAutomate> listPreCharge = new List<AnimationAutomate>();


    public int idAnimationCultureGeneralAleatoire = -1;

    public const int TYPE_THEMATIQUE = 0;
    public const int TYPE_AMBIANCE = 1;
    public const int TYPE_ATELIER_CHANT = 2;
    public const int TYPE_CHRONIQUE_SONORE = 3;
    /// <summary>
    /// The only enum member maps to TYPE_CHRONIQUE_SONORE, value 3.
    /// </summary>
    public enum typeAnimation { chroniqueSonore = TYPE_CHRONIQUE_SONORE }

    public int version;

    public int type = TYPE_THEMATIQUE;


    /// <summary> (12.0.0) liste de documents supplementaire sur team viewer</summary>
    public List<string> listDocuments = new List<string>();

    /// <summary> si l'animation peut etre telecharger par dynamicLivreParlant</summary>
    public bool compatibleDLP;

    /// <summary>
    /// Sets every field to its empty default; dateCreation becomes today's date and
    /// datePremierePublication stays null. listDocuments is created by its field initializer before
    /// this body runs, so Clear works on a fresh list.
    /// </summary>
    public AnimationAutomate()
    {
        ID = -1;
        nom = "";
        description = "";
        lienIcone = "";
        idEditeur = -1;
        idFormulaire = -1;
        nombreTelechargement = 0;
        idVersionGraphique = -1;
        idNouvelleVersionGraphique = -1;
        dureeMin = 0;
        dureeMax = 0;
        difficulte = -1;
        dateCreation = new DateFiltre();
        datePremierePublication = null;
        dateCreation.jour = DateTime.Today.Day;
        dateCreation.mois = DateTime.Today.Month;
        dateCreation.annee = DateTime.Today.Year;



        noteGlobale = -1;
        ensembleNote = new int[5];
        for (int i = 0; i < ensembleNote.Length; i++)
        {
            ensembleNote[i] = 0;
        }
        listCommentaire = new List<string>();
        listThemes = new List<int>();

        listSequences = new List<SequenceAutomate>();

        actif = true;

        animPublic = true;
        estModeree = false;

        idModerateur = -1;

        idGroupement = -1;

        version = 0;

        avecScore = true;

        niveauUtilisateur = 0;
        niveauExperience = 0;
        modeSelectionQuestion = MODE_SELECTION_ALEATOIRE;

        // 0 is TYPE_THEMATIQUE.
        type = 0;

        listDocuments.Clear();

        compatibleDLP = false;

        pourEhpad = true;
        pourResidenceService = true;
    }

    /// <summary>
    /// Adds to the shared cache only if no entry has the same ID and the animation is open to the
    /// current user: its level is at most 1000, or the user's level reaches it. Example: level
    /// 10000 with a user at 1500 is skipped, while level 1000 is added for any user;
    /// InfoEU.espaceUtilisateur is read only when the level exceeds 1000. Otherwise the call does
    /// nothing.
    /// </summary>
    public static void ajoutNewAnimationAutomate(AnimationAutomate inAnimationAutomate)
    {
        if (recupAnimationAutomatePrecharge(inAnimationAutomate.ID) == null)
        {
            if (inAnimationAutomate.niveauUtilisateur <= 1000 || InfoEU.espaceUtilisateur.niveauUtilisateur >= inAnimationAutomate.niveauUtilisateur)
            {
                listPreCharge.Add(inAnimationAutomate);
            }
           
        }
    }

    public static AnimationAutomate recupAnimationAutomatePrecharge(int inIdAnimationAutomate)
    {
        return recupAnimationDansListeAnimationVsId(inIdAnimationAutomate, listPreCharge);
    }

    /// <summary>
    /// Linear search returning the first entry with the given ID, or null when none matches or the
    /// list is empty.
    /// </summary>
    public static AnimationAutomate recupAnimationDansListeAnimationVsId(int inIdAnimationAutomate, List<AnimationAutomate> inListAnimation)
    {
        for (int i = 0; i < inListAnimation.Count; i++)
        {
            if (inListAnimation[i].ID == inIdAnimationAutomate)
            {
                return inListAnimation[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Buckets dureeMax, not dureeMin, with inclusive bounds: 20 gives "0-20 minutes", 45 gives
    /// "40-60 minutes" and 61 gives "+ 1 heure". Zero or negative values fall into the first
    /// bucket.
    /// </summary>
    public string recupHestimationTemps()
    {

        if (dureeMax <= 20)
        {
            return "0-20 minutes";
        }
        else if (dureeMax <= 40)
        {
            return "20-40 minutes";
        }
        else if (dureeMax <= 60)
        {
            return "40-60 minutes";
        }

        return "+ 1 heure";
    }

    /// <summary>
    /// Same buckets as recupHestimationTemps, worded to follow on from a sentence.
    /// </summary>
    public string recupHestimationTempsTexte()
    {

        if (dureeMax <= 20)
        {
            return " à environ 20 minutes";
        }
        else if (dureeMax <= 40)
        {
            return " entre 20 et 40 minutes";
        }
        else if (dureeMax <= 60)
        {
            return " entre 40 et 60 minutes";
        }

        return " à environ 1 heure";
    }


    /// <summary>
    /// Sorts in place: each time date1StrictementPlusAncienne(previous, current) is true the
    /// current item moves one place forward and the pointer steps back to recheck it against its
    /// new neighbour; otherwise the pointer advances. Items with equal dates keep their order, and
    /// lists of zero or one item are left untouched.
    /// </summary>
    public static void classerPlusAuMoinsRecent(List<AnimationAutomate> inListAnimation)
    {
        int _pointer = 1;
        while (_pointer < inListAnimation.Count)
        {
            if (precedantPlusVieux(inListAnimation, _pointer))
            {
                // Inserting the current item before its neighbour shifts the original copy to
                // _pointer + 1, which is then removed; for [A, B] with A older, Insert gives [B,
                // A, B] and RemoveAt(2) gives [B, A].
                inListAnimation.Insert(_pointer - 1, inListAnimation[_pointer]);
                inListAnimation.RemoveAt(_pointer + 1);

                // The pointer stays at 1 or more, because position 0 has no previous item to
                // compare.
                if (_pointer > 1)
                {
                    _pointer--;
                }
                
            }
            else
            {
                _pointer++;
            }   
        }
    }



    private static bool precedantPlusVieux(List<AnimationAutomate> inListAnimation, int inPointer)
    {

        return DateFiltre.date1StrictementPlusAncienne(inListAnimation[inPointer - 1].dateCreation, inListAnimation[inPointer].dateCreation);
    }


    /// <summary>
    /// Writes the four flags for the given code. Codes not listed, ETAT_MOD_NON_DEFINI included,
    /// leave the flags as they were and store ETAT_MOD_NON_DEFINI.
    /// </summary>
    public void setEtatModeration(int inEtatModeration)
    {
        etatModeration = inEtatModeration;

        switch (inEtatModeration)
        {
            case ETAT_MOD_ANCIEN_PROJET:
                animPublic = true;
                actif = false;
                estModeree = false;
                niveauUtilisateur = 0;
                break;
            case ETAT_MOD_PRIVE_NON_PARTAGEE:
                animPublic = false;
                actif = true;
                estModeree = false;
                niveauUtilisateur = 0;
                break;
            case ETAT_MOD_PRIVE_PARTAGEE:
                animPublic = true;
                actif = true;
                estModeree = false;
                niveauUtilisateur = 0;
                break;
            // Both moderation waits use level 10000; only estModeree tells the first from the
            // second.
            case ETAT_MOD_ATTENTE_PREM_MODERATION:
                animPublic = true;
                actif = true;
                estModeree = false;
                niveauUtilisateur = 10000;
                break;
            case ETAT_MOD_ATTENTE_SECND_MODERATION:
                animPublic = true;
                actif = true;
                estModeree = true;
                niveauUtilisateur = 10000;
                break;
            case ETAT_MOD_PRET_A_PUBLIER:
                animPublic = true;
                actif = true;
                estModeree = true;
                niveauUtilisateur = 1500;
                break;
            case ETAT_MOD_DANS_CATALOGUE:
                animPublic = true;
                actif = true;
                estModeree = true;
                niveauUtilisateur = 1000;
                break;
            case ETAT_MOD_GRATUITE:
                animPublic = true;
                actif = true;
                estModeree = true;
                niveauUtilisateur = 0;
                break;
            case ETAT_MOD_PRIVE_PAR_PELRADEX:
                animPublic = false;
                actif = true;
                estModeree = true;
                niveauUtilisateur = 0;
                break;
            // Deactivated uses level 20000, but recupEtat recognises this state from the three
            // booleans alone, whatever the level.
            case ETAT_MOD_DESACTIVE_PAR_PELRADEX:
                animPublic = false;
                actif = false;
                estModeree = true;
                niveauUtilisateur = 20000;
                break;
            case ETAT_MOD_CATALOGUE_GAZETTE:
                animPublic = true;
                actif = true;
                estModeree = true;
                niveauUtilisateur = 100;
                break;
            case ETAT_MOD_CULTURE_GENERALE_ALEATOIRE:
                animPublic = false;
                actif = true;
                estModeree = true;
                niveauUtilisateur = 1000;
                break;
            case ETAT_MOD_CULTURE_GENERALE_ALEATOIRE_MODERATION:
                animPublic = false;
                actif = true;
                estModeree = true;
                niveauUtilisateur = 15000;
                break;
            case ETAT_MOD_PROJET_NOUVEAU:
                animPublic = true;
                actif = false;
                estModeree = false;
                niveauUtilisateur = 100;
                break;
            default:
                etatModeration = ETAT_MOD_NON_DEFINI;
                break;
        }
    }



    /// <summary>
    /// Tests flag combinations in order and returns the first match; each code written by
    /// setEtatModeration maps back to itself, as the combinations do not overlap. Any other
    /// combination gives ETAT_MOD_NON_DEFINI, e.g. public, active and not moderated with level
    /// 1500.
    /// </summary>
    public int recupEtat()
    {
        //ancien projet
        if (animPublic && !actif && !estModeree && niveauUtilisateur == 0)
        {
            return ETAT_MOD_ANCIEN_PROJET;
        }
        else if (!animPublic && actif && !estModeree && niveauUtilisateur == 0)
        {
            return ETAT_MOD_PRIVE_NON_PARTAGEE;
        }
        else if (animPublic && actif && !estModeree && niveauUtilisateur == 0)
        {
            return ETAT_MOD_PRIVE_PARTAGEE;

        }
        else if (animPublic && actif && !estModeree && niveauUtilisateur == 10000)
        {
            return ETAT_MOD_ATTENTE_PREM_MODERATION;
        }
        else if (animPublic && actif && estModeree && niveauUtilisateur == 10000)
        {
            return ETAT_MOD_ATTENTE_SECND_MODERATION;
        }
        else if (animPublic && actif && estModeree && niveauUtilisateur == 1500)
        {
            return ETAT_MOD_PRET_A_PUBLIER;
        }
        else if (animPublic && actif && estModeree && niveauUtilisateur == 1000)
        {
            return ETAT_MOD_DANS_CATALOGUE;
        }
        else if (animPublic && actif && estModeree && niveauUtilisateur == 0)
        {
            return ETAT_MOD_GRATUITE;
        }
        else if (!animPublic && actif && estModeree && niveauUtilisateur == 0)
        {
            return ETAT_MOD_PRIVE_PAR_PELRADEX;
        }
        else if (!animPublic && !actif && estModeree)
        {
            // The only state found without looking at niveauUtilisateur.
            return ETAT_MOD_DESACTIVE_PAR_PELRADEX;
        }
        else if (animPublic && actif && estModeree && niveauUtilisateur == 100)
        {
            return ETAT_MOD_CATALOGUE_GAZETTE;
        }
        else if (!animPublic && actif && estModeree && niveauUtilisateur == 1000)
        {
            return ETAT_MOD_CULTURE_GENERALE_ALEATOIRE;
        }
        else if (!animPublic && actif && estModeree && niveauUtilisateur == 15000)
        {
            return ETAT_MOD_CULTURE_GENERALE_ALEATOIRE_MODERATION;
        }
        else if (animPublic && !actif && !estModeree && niveauUtilisateur == 100)
        {
            return ETAT_MOD_PROJET_NOUVEAU;
        }

        return ETAT_MOD_NON_DEFINI;
    }

    public string recupEtatTexte()
    {
        return recupEtatTexteAvecEtat(recupEtat());
    }

    ///<summary> permet de dire si l'animation est dans l'etat de moderation passe en parametre </summary>
    public bool isEtat(int inEtat)
    {
        return recupEtat() == inEtat;
    }

    /// <summary>
    /// Display labels for the codes; anything else gives "NON DEFINIEE".
    /// </summary>
    public static string recupEtatTexteAvecEtat(int localEtat)
    {
        switch (localEtat)
        {
            case AnimationAutomate.ETAT_MOD_ANCIEN_PROJET:
                return "ANCIEN PROJET";

            case AnimationAutomate.ETAT_MOD_PRIVE_NON_PARTAGEE:
                return "PRIVEE NON PARTAGEE";

            case AnimationAutomate.ETAT_MOD_PRIVE_PARTAGEE:
                return "PRIVEE PARTAGEE";

            case AnimationAutomate.ETAT_MOD_ATTENTE_PREM_MODERATION:
                return "1er MODERATION";

            case AnimationAutomate.ETAT_MOD_ATTENTE_SECND_MODERATION:
                return "2ieme MODERATION";

            case AnimationAutomate.ETAT_MOD_PRET_A_PUBLIER:
                return "PRET A PUBLIER";

            case AnimationAutomate.ETAT_MOD_DANS_CATALOGUE:
                return "CATALOGUE";

            case AnimationAutomate.ETAT_MOD_GRATUITE:
                return "GRATUITE";

            case AnimationAutomate.ETAT_MOD_PRIVE_PAR_PELRADEX:
                return "PRIVE PAR PELRADEX";

            case AnimationAutomate.ETAT_MOD_DESACTIVE_PAR_PELRADEX:
                return "DESACTIVEE";
            case AnimationAutomate.ETAT_MOD_CATALOGUE_GAZETTE:
                return "GAZETTE SEULEMENT";
            case AnimationAutomate.ETAT_MOD_CULTURE_GENERALE_ALEATOIRE:
                return "CULTURE GENERALE";
            case AnimationAutomate.ETAT_MOD_CULTURE_GENERALE_ALEATOIRE_MODERATION:
                return "CULTURE G MODERATION";
            case AnimationAutomate.ETAT_MOD_PROJET_NOUVEAU:
                return "PROJET";
            default:
                return "NON DEFINIEE";
        }
    }

    /// <summary>
    /// True for four states: ready to publish, in catalogue, free, and awaiting second moderation.
    /// </summary>
    public bool isInCatalogue()
    {
        int _etat = recupEtat();
        if (_etat == AnimationAutomate.ETAT_MOD_PRET_A_PUBLIER ||
            _etat == AnimationAutomate.ETAT_MOD_DANS_CATALOGUE ||
            _etat == AnimationAutomate.ETAT_MOD_GRATUITE ||
            _etat == AnimationAutomate.ETAT_MOD_ATTENTE_SECND_MODERATION)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds a level cap of 1000 to isInCatalogue; with levels set by setEtatModeration, ready to
    /// publish (1500) and second moderation (10000) fail it, leaving only catalogue (1000) and free
    /// (0).
    /// </summary>
    public bool isAccessibleClient()
    {
        if(isInCatalogue() && !(niveauUtilisateur > 1000))
        {
            return true;
        }

        return false;
    }

    public bool isVisibleCatalogueAnimationPourUtilisateur()
    {
        // Animations with idFormulaire 29 are always hidden here.
        if(idFormulaire == 29)
        {
            return false;
        }

        // Above level 1000 and above the current user's level means hidden, unless
        // InfoGeneral.enModeration is set; every other animation is visible.
        if (niveauUtilisateur > 1000 && !InfoGeneral.enModeration && niveauUtilisateur > InfoEU.espaceUtilisateur.niveauUtilisateur)
        {
            return false;
        }

        return true;
    }

    public string recupNomAnimationAvecNomFormulaire()
    {
        // Gives "nom (nomModule)" when the form id is found among the preloaded forms, and the
        // plain name otherwise.
        FormulaireJeu _formulaire = FormulaireJeu.recupFormulairePrecharge(idFormulaire);

        if (_formulaire != null)
        {
            return nom + " (" + _formulaire.nomModule + ")";
        }
        else
        {
            return nom;
        }
    }


    public bool isPublic()
    {
        return animPublic;
    }


    public bool isModeree()
    {
        return estModeree;
    }

    public bool isAccessible(int inNiveauUtilisateur)
    {
        // Inclusive: an equal level passes.
        if(niveauUtilisateur <= inNiveauUtilisateur)
        {
            return true;
        }

        return false;
    }

    public string recupDetailEtatText()
    {
        // bool.ToString gives "True" or "False", so a catalogue animation reads
        // "1000/True/True/True".
        return niveauUtilisateur.ToString() + "/" + animPublic.ToString() + "/" + actif.ToString() + "/" + estModeree.ToString();
    }

    /// <summary>
    /// doit etre surtout utiliser en ajout question c-a-d le sequence 1 n'est pas le plus important
    /// </summary>
    public int recupNbTotalQuestion()
    {
        int _nb = 0;
        for (int i = 0; i < listSequences.Count; i++)
        {
            // An id placed in two sequences is counted twice.
            _nb += listSequences[i].listQuestions.Count;
        }

        return _nb;
    }

    /// <summary>
    /// Flattens every question id in sequence order, keeping duplicates.
    /// </summary>
    public List<int> recupListIdQuestion()
    {
        List<int> _listQuestion = new List<int>();
        for(int i = 0; i < listSequences.Count; i++)
        {
            for(int j = 0; j < listSequences[i].listQuestions.Count; j++)
            {
                _listQuestion.Add(listSequences[i].listQuestions[j]);
            }
        }

        return _listQuestion;
    }

    public bool estCeQueQuestionPresente(int inIdQuestion)
    {
        for(int i = 0; i < listSequences.Count; i++)
        {
            if(listSequences[i].listQuestions.Contains(inIdQuestion))
            {
                return true;
            }
        }

        return false;
    }

    public int recupTotalQuestionRestantes()
    {
        int _nb = 0;
        for (int i = 0; i < listSequences.Count; i++)
        {
            // Sums the sizes of the lists returned by each sequence's
            // recupQuestionRestanteDeLaSequence.
            _nb += listSequences[i].recupQuestionRestanteDeLaSequence().Count;
        }

        return _nb;
    }

    //pas en webgl
    public static void definirDossierAnimationSurDevice()
    {
        // Cleared first so that WebGL, no current animation or an ID of -1 all leave an empty
        // name.
        nomDossierAnimationEnCours = "";

        if(!PlateformeUtilise.isWebGL())
        {
            if(animationActuellementUtilisee != null && animationActuellementUtilisee.ID != -1)
            {
                nomDossierAnimationEnCours = saveOnDisk.recupCheminDoubleSlash(InfoGeneral.repertoireLauncher +
                    EspaceAnimationHorsLigne.recupRepertoireEnsemblePJ() + "/Animation" + animationActuellementUtilisee.ID.ToString());
            }

            // The name stays set only when that folder exists on disk; Directory.Exists is also
            // false for the empty string, which simply stays empty.
            if (!System.IO.Directory.Exists(nomDossierAnimationEnCours))
            {
                nomDossierAnimationEnCours = "";
            }
        }
    }

    /// <summary>
    /// True when both have the same number of sequences and the sequences at each index hold the
    /// same ids, checked both ways; order and repeats are ignored, so [1, 2, 2] matches [2, 1].
    /// Sequences are paired by position, not by content.
    /// </summary>
    public static bool animationAvecMemeListQuestionQuestion(AnimationAutomate inAnimation1, AnimationAutomate inAnimation2)
    {
		if (inAnimation1.listSequences.Count != inAnimation2.listSequences.Count)
		{
			return false;
		}
		
        for(int i = 0; i < inAnimation1.listSequences.Count; i++)
        {
            for(int j = 0; j < inAnimation1.listSequences[i].listQuestions.Count; j++)
            {
                if(!inAnimation2.listSequences[i].listQuestions.Contains(inAnimation1.listSequences[i].listQuestions[j]))
                {
                    return false;
                }
            }
        }

		// This pass catches ids found only in the second animation; the count check above keeps
		// index i valid in both lists.
		for (int i = 0; i < inAnimation2.listSequences.Count; i++)
		{
			for (int j = 0; j < inAnimation2.listSequences[i].listQuestions.Count; j++)
			{
				if (!inAnimation1.listSequences[i].listQuestions.Contains(inAnimation2.listSequences[i].listQuestions[j]))
				{
					return false;
				}
			}
		}

		return true;
	}

}
