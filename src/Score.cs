using System;
using UnityEngine;
using UnityEngine.Events;

public class Score : MonoBehaviour {

    // 4 contexte:
    // competition/boss :
    // je mettrai tout d'abord à jour 
    // * l'équipe actuelle sur mon écran de question
    // * sur mon écran final de "fin de series"/fin de parcours.
    //
    // Le mode apprentissage ne charge aucune équipe
    // de la même façon le chargement du tableau de score n'est travaillé que dans withBoss


    // score : contexte sur une seule question (mais partagé acrosse les 2 ecrans question même/vraifaux, 
    // et avec la partie à noter // oral et observation pour l'affichage par exemple)
    //
    // soit l'utilisateur repond du premier coup, pas de revue de sa réponse, ajoute au score
    // soit l'utilisateur repond "mal" premier coup : pas de revue de sa question. pas d'ajout au score et passe à la question suivant
    // soit l'utilisateur repond "mal", il revoit sa question et ajoute au score, puis question suivante


    // score palliatif : en multi equipe quoi qu'il arrive on se base sur le score de l'équipe actuel
    // le but est d'assigner un nombre d'étoile/plotch en fin de partie à l'équipe pour les statistique.
    // si on touche pas au score les étoile ne sont pas mises à jours 
    // l'utilisateur risque de se focaliser sur le parcours et les séries au lieu de faire la serie courante en cours
    // si on touche au score, le score devient alors incohérant.


    // * = activation du joker 5050
    // je pourrais activer un autre bouton joker permettant de zoomer étilminer 3 reponses (refus)
    //points par questions 
    public const int maxPointParQuestion = 100;
    // chaque utilisation du 50/50 fait perdre 30 points 
    public const int penalitePointGrosJoker = 30;
    // chaque utilisation du petit joker fait perdre 15 points
    public const int penalitePointPetitJoker = 15;
    // soit aucun joker, soit petit joker, soit gros joker, ça ne s'additionne pas
    // si le joker est mal utilisé, le score peut etre ramené à 0 mais jamais sous 0
    // si on utilise plusieurs joker on peut avoir score = 0 au moins par exemple.
    // un minimum de 25 points est donné à chaque bonne réponse quelque soit les bonus comptabilisés
    public const int nbPointMiniSiBonneReponse = 25;
    // MAJ NIVEAU
    public const int niveauMin = 1;
    public const int niveauMax = 3;

    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }


    // membre temporaire géré par la methode de score
    // au prechargement des series on reset pour les premières valeurs
    // nombre de reponse du joeur :
    public static int petitJokerUtilise = 0;
    public static bool joker5050utilise = false;
    /// <summary>
    /// One flag per hint slot; each flag that is set costs the same as a 50/50 joker when the
    /// answer is right.
    /// </summary>
    public static bool[] jokerIndicesUtilises = new bool[3]; // false x 3
    public static int nbJoker5050multiple = 0; // compteur multiple 5050
    public static bool revoirLaQuestion = false;
    public static bool bonneReponse = false;
    public static int reponsePointer = -1;
    public static string reponseTexte = "";
    public static bool scorePossible = true;
    public static bool modeScoreSelectionne = true;

    /// <summary>
    /// renvoie true si un score est envisagé.
    /// un score est possible si :
    /// ModeApplication.isNavigation(ModeApplication.JEUTEST) 
    /// ou ModeApplication.isNavigation(ModeApplication.MODEC) &&
    /// scorePossible = true; modeScoreSelectionne=true;
    /// si.TypeUsage.typeUsageActuel != null && TypeUsage.typeUsageActuel.avecScore = true (pas de score dans l'aide ou la révision)
    /// si non toutes les méthodes externes ne renvoient aucun score
    /// </summary>
    /// <returns></returns>
    public static bool isScoreActif () {
        // In JEUTEST scoring is always on. Otherwise it needs WIVI, both flags set, and a usage
        // that allows score; a null usage counts as allowing it.
        return (ModeApplication.isNavigation (ModeApplication.JEUTEST)
            || (ModeApplication.isNavigation (ModeApplication.WIVI) && scorePossible && modeScoreSelectionne && (TypeUsage.typeUsageActuel == null || TypeUsage.typeUsageActuel.avecScore)));
    }

    /// <summary>
    /// En mode jeu test :
    /// score = 100 (pas de joker)
    /// score > 0 and score < 100 (JeuTest_Joker ? bonne réponse avec malus)
    /// score = 0, mauvaise réponse, pas de passage de . (et idem en competition boss)
    /// En mode competition boss:
    /// score = 100 (sélectionne la bonne réponse fait 1 du premier coup. pouce vert). (pas de joker)
    /// score > 0 and score < 100 (choisit la bonne réponse apres une erreur ou joker. pouce vert)
    /// score = 0 (mauvaise réponse, donne la réponse, passe à la question suivante);
    /// 
    /// equipe gagnante : en fonction du score sur une question
    /// soit equipe.star += coeff : ex : mais permet pas de determine un vrai vainqueur sur une course
    /// soit si plusieurs équipe, le score au terme du parcours est calculé.
    /// le score de l'équipe est monté puis cela determine le nb d'étoile à mettre ? bof
    /// soit bug on touche pas l'affichage en étoile, on touche pas au score
    ///  comme ça l'utilisateur est le plus concentré sur la série courante.
    /// quand on arrive au tableau des scores, l'affichage en étoile est globalisé
    ///  mais il faudrait pouvoir comparé(consulter le score et non le nombre d'étoile)
    ///  
    ///  
    /// plus tard pour les scores et focalisation sur la série courante : 
    /// comparaison dans le tableau de score en fin de parcours avec affichage en étoile
    /// en mettant un score équivalent au score généré.
    /// donc score d'étoile globale en fin de parcours = score fait + score généré.
    /// </summary>
    /// <param name="inBonneReponse"></param>
    /// <param name="inReponsePointer"></param>
    /// <param name="inReponseTexte"></param>
    /// <param name="inEnregistrementContenusCommeJoue"></param>
    public static void majScoreEquipeActuelle (bool inBonneReponse, int inReponsePointer, string inReponseTexte = "", bool inEnregistrementContenusCommeJoue = true) {
        // Only the first call per question counts. Further calls do nothing, not even recording
        // the content as played, until resetMemoReponse clears revoirLaQuestion.
        if (!revoirLaQuestion) {
            revoirLaQuestion = true;

            bonneReponse = inBonneReponse;
            reponsePointer = inReponsePointer;
            reponseTexte = inReponseTexte;
            int pointSurQuestion = 0;
            // si une équipe courue est séléctionné :
            if (Equipe.listEquipe != null && Equipe.listEquipe.Count > 0) {
                // pointeurEquipe must be a valid index into listEquipe here.
                Equipe equipeActuelle = Equipe.listEquipe[Equipe.pointeurEquipe];

                if (inBonneReponse) {
                    equipeActuelle.nombreBonneReponse++;
                    equipeActuelle.bonneReponseAlaSuite++;
                    // The level stays within niveauMin..niveauMax: one step up on a right answer,
                    // one step down on a wrong one.
                    if (equipeActuelle.niveauActuelle < niveauMax) {
                        equipeActuelle.niveauActuelle++;
                    }
                    pointSurQuestion = maxPointParQuestion;
                    // The 50/50, each multiple joker and each hint used all count as big jokers at
                    // 30 points each.
                    int nbJokerUtilisee = 0;
                    if (joker5050utilise) {
                        nbJokerUtilisee++;
                    }
                    if (nbJoker5050multiple > 0) {
                        nbJokerUtilisee += nbJoker5050multiple;
                    }
                    for (int i = 0 ; i < jokerIndicesUtilises.Length ; i++) {
                        if (jokerIndicesUtilises[i]) {
                            nbJokerUtilisee++;
                        }
                    }
                    if (nbJokerUtilisee > 0) {
                        equipeActuelle.nombreDeJoker5050 += nbJokerUtilisee;
                        pointSurQuestion -= penalitePointGrosJoker * nbJokerUtilisee;
                    }
                    // Example: one 50/50 and two small jokers give 100 - 30 - 2*15 = 40 points.
                    if (petitJokerUtilise > 0) {
                        equipeActuelle.nombrePetitJoker += petitJokerUtilise;
                        pointSurQuestion -= penalitePointPetitJoker * petitJokerUtilise;
                    }
                    // A right answer never scores below 25. Example: three big jokers give 100 -
                    // 90 = 10, which is raised to 25. Five would give -50, which is also raised to
                    // 25.
                    if (pointSurQuestion < nbPointMiniSiBonneReponse) {
                        pointSurQuestion = nbPointMiniSiBonneReponse;
                    }
                }
                else {
                    // A wrong answer scores 0 and resets the streak of right answers.
                    equipeActuelle.bonneReponseAlaSuite = 0;
                    if (equipeActuelle.niveauActuelle > niveauMin) {
                        equipeActuelle.niveauActuelle--;
                    }
                }
                // The question is counted whether the answer is right or wrong.
                equipeActuelle.nombreTotalDeQuestion++;
                if (pointSurQuestion > 0) {
                    equipeActuelle.score += pointSurQuestion;
                }
            }

            // When the content is not recorded as played, only the attempt count of the current
            // question goes up.
            if (inEnregistrementContenusCommeJoue) {
                ChargementEnJeu.enregistrementContenusJoues (QuestionEnLigne.questionActuel.ID);
                ReponseDonnee.memoReponse ();
            }
            else {
                ReponseDonnee.incNBTentativeQuestionActuelle ();
            }
        }
    }

    /// <summary>
    /// Gere le clic joker 50/50 (et messag informant de la perte de point.
    /// </summary>
    /// <param name="inActionAppliquerJoker5050"></param>
    /// <param name="inDialog"></param>
    public static void clicJoker5050 (Action inActionAppliquerJoker5050, DialogueModaleLauncher inDialog) {
        // The warning is shown only in JEUTEST, only when a dialog is given, and only until the
        // first confirmation. Cancelling leaves the joker unused and runs no action.
        if (ModeApplication.isNavigation (ModeApplication.JEUTEST) && !malusDejaPrevenu && inDialog != null) {
            inDialog.Open ("Rappel : vous perdez 30 points par joker ou indice utilisé.", delegate {
                joker5050utilise = true;
                malusDejaPrevenu = true;
                inActionAppliquerJoker5050.Invoke ();
            }, "Utiliser le joker", delegate {
            }, "Annuler");
        }
        else {
            joker5050utilise = true;
            inActionAppliquerJoker5050.Invoke ();
        }
    }


    /// <summary>
    /// Gere le clic joker multiple (et messag informant de la perte de point.)
    /// </summary>
    /// <param name="inActionAppliquerJokerMultiple"></param>
    /// <param name="inDialog"></param>
    public static void clicJokerMultiple (Action inActionAppliquerJokerMultiple, DialogueModaleLauncher inDialog) {
        if (ModeApplication.isNavigation (ModeApplication.JEUTEST) && !malusDejaPrevenu && inDialog != null) {
            inDialog.Open ("Rappel : vous perdez 30 points par joker ou indice utilisé.", delegate {
                // Each confirmed click adds one more multiple joker, and each one costs 30 points.
                nbJoker5050multiple++;
                malusDejaPrevenu = true;
                inActionAppliquerJokerMultiple.Invoke ();
            }, "Utiliser le joker", delegate {
            }, "Annuler");
        }
        else {
            nbJoker5050multiple++;
            inActionAppliquerJokerMultiple.Invoke ();
        }
    }

    /// <summary>
    /// Gere le clic indice (et avertit du malus de point)
    /// </summary>
    /// <param name="inActionAppliquerIndice"></param>
    /// <param name="inDialog"></param>
    public static void clicIndice (Action inActionAppliquerIndice, DialogueModaleLauncher inDialog) {
        // This method sets no penalty flag itself. It only warns and then runs the action.
        if (ModeApplication.isNavigation (ModeApplication.JEUTEST) && !malusDejaPrevenu && inDialog != null) {
            inDialog.Open ("Rappel : vous perdez 30 points par joker ou indice utilisé.", delegate {
                malusDejaPrevenu = true;
                inActionAppliquerIndice.Invoke ();
            }, "Utiliser le joker", delegate {
            }, "Annuler");
        }
        else {
            inActionAppliquerIndice.Invoke ();
        }
    }

    /// <summary>
    /// Reset obligatoire en debut de series. (pour chaque serie).
    /// La question à revoir est memoris
    /// la question a revoir = l'utilisateur est repassu par là mais il n'a pas non plus ajouté de point car il a mal repondu
    /// </summary>
    public static void resetMemoReponse () {
        // This clears every penalty counter and the revoirLaQuestion guard, so the next
        // majScoreEquipeActuelle call is scored again. malusDejaPrevenu is not reset, so the
        // warning is not shown again.
        joker5050utilise = false;
        nbJoker5050multiple = 0;
        for (int i = 0 ; i < jokerIndicesUtilises.Length ; i++) {
            jokerIndicesUtilises[i] = false;
        }
        petitJokerUtilise = 0;
        revoirLaQuestion = false;
        bonneReponse = false;
        reponsePointer = -1;
        reponseTexte = "";
    }


    /// <summary>
    /// tout d'abord on s'intesrrose si l'animation gère les scores (déclaré au niveau de la série)
    /// si oui on vérifie que le formulaire associé peut aussi avoir du score.
    /// </summary>
    /// <param name="inAnimation"></param>
    /// <returns></returns>
    public static bool calculScorePossibleApartirDeAnimation (AnimationAutomate inAnimation) {
        // A null animation allows score. An animation without score always forbids it. A form that
        // is not preloaded does not block it.
        if (inAnimation != null) {
            if (!inAnimation.avecScore) return false;
            FormulaireJeu formulaireVersionGraphique = FormulaireJeu.recupFormulairePrecharge (inAnimation.idFormulaire);
            if (formulaireVersionGraphique != null && !formulaireVersionGraphique.avecScore) {
                return false;
            }
        }
        return true;

    }
    private static bool malusDejaPrevenu = false;
}
