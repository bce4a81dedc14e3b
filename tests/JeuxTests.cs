/*
 * Drives each game scene from start to result under xUnit. Each test builds its questions with
 * Question or Datee and hands them to Jouer. Jouer registers a usage type naming the scene, logs
 * in, resets the static game and team data, and can wrap the questions in a one-sequence
 * animation. It also lays out the scene's templates through a disposition callback, answers the
 * options screen and waits for the controller. The test then calls the controller's click handlers
 * in a player's order, waiting with Partie.Attendre or Lecteur.Frames between steps. It asserts on
 * shown texts, the current team's counters and files on disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Partie;

/// C7-C10 and E1: each game scene opened by ChargementEnJeu on a question made here, played to its result.
public class JeuxTests
{
    /// An inactive template whose clones carry a T, as the scene's prefab would.
    static GameObject Gabarit<T>() where T : Component
    {
        // Deactivating the clone keeps the template itself out of play. The tests later count and
        // search the children built from it under the scene's supports.
        GameObject g = UnityEngine.Object.Instantiate(Modele<T>());
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Static and shared by every test in the run. Each Question call takes the next value, so
    /// every question built here gets a distinct ID. The Loto test relies on this to tell drawn
    /// balls apart.
    /// </summary>
    static int prochainId = 900;

    static QuestionEnLigne Question(string texte, params string[] reponses)
    {
        // The ID is read, then the counter moves on: the first question gets 900, the next 901.
        QuestionEnLigne q = new QuestionEnLigne { ID = prochainId++ };
        q.question.Add(new DataBlock(texte));
        // A leading asterisk marks the answer as selected and is trimmed from its text.
        // Question("Capitale ?", "Lyon", "*Paris") stores Lyon unselected and Paris selected. The
        // tests use it for the expected answer. Answers without an asterisk are all unselected, as
        // in the clue, conference and Loto questions.
        foreach (string r in reponses)
            q.reponses.Add(new DataBlock(r.TrimStart('*')) { selectionne = r.StartsWith("*") });
        return q;
    }

    /// Logs in, then opens the question's game scene (or depart, which leads to it) as ChargementEnJeu does from a usage type naming it; the
    /// scene laid out first by disposition, its options screen answered by option; with a suite, inside an animation of
    /// one sequence made of the question and the suite, preloaded as AccueilJeu has them. Returns the scene's controller once it has started.
    static T Jouer<T>(Partie partie, QuestionEnLigne question, Action<T> disposition = null, Action<SceneOption> option = null, string depart = null, params QuestionEnLigne[] suite) where T : MonoBehaviour
    {
        // The scene is named after the controller type. The final wait on partie.Scene and the
        // cast of Lecteur.Controleur both depend on that name matching the scene file.
        string scene = typeof(T).Name;
        // sceneAppliALancer is depart when one is given, such as a loading scene that leads on to
        // the game, otherwise the game scene itself. The returned row ID is cast to int wherever
        // the game's lists expect it.
        long typeUsage = partie.Inserer("type_usage", new TypeUsage { nom = scene, sceneAppliALancer = depart ?? scene });
        // Laid out before logging in, because the E1 test reads the toolbox home as the controller
        // right after SeConnecter.
        DisposerAccueil();
        partie.SeConnecter();
        // Waits until the preloaded usage types hold the inserted one, so launching the question
        // can resolve the ID given to it below.
        partie.Attendre(() => TypeUsage.recupTypeUsageAvecId((int)typeUsage, TypeUsage.listPrecharge) != null);
        // These resets and the team mode touch static state left by any earlier test. They must
        // run before the animation and question are set up, or counters and lists would carry over
        // between games.
        ChargementEnJeu.resetDesDonneesJeux();
        ChargementEnJeu.resetDonneesPrecedantePartieOuSequence();
        Equipe.initModeSansEquipe();
        AnimationAutomate animation = null;
        if (suite.Length > 0)
        {
            // One animation with ID 1 and a single sequence. The sequence lists the question's ID
            // first, then the suite's IDs in the order given. The same list becomes
            // listQuestionPreCharge, so each ID in the sequence has its question preloaded.
            animation = new AnimationAutomate { ID = 1, modeSelectionQuestion = 1 };
            QuestionEnLigne.listQuestionPreCharge = suite.Prepend(question).ToList();
            animation.listSequences.Add(new SequenceAutomate { listQuestions = QuestionEnLigne.listQuestionPreCharge.Select(q => q.ID).ToList() });
        }
        // Without a suite, animation stays null and the game runs as a lone question.
        UtilisationAnimation.initUtilisationActuelle(animation);
        ChargementEnJeu.resetDonneePrecedanteQuestion();
        // Registered before the scene is launched, so the templates are in place when its
        // controller starts.
        if (disposition != null)
            Disposer(disposition);
        // Every question in play, the first and the suite, carries the single usage type inserted
        // above, tying it to this scene.
        foreach (QuestionEnLigne q in suite.Prepend(question))
            q.listTypeUsage = new List<int> { (int)typeUsage };
        // With a suite, the first question comes through the animation path with
        // chargementQuestionSuivante(false). Otherwise it is launched directly.
        if (suite.Length > 0)
            ChargementEnJeu.chargementQuestionSuivante(false);
        else
            ChargementEnJeu.lancerQuestion(question);
        if (option != null)
        {
            // The options screen comes up before the game scene. The callback then calls one of
            // its choice handlers, such as an easy level.
            partie.Attendre(() => partie.Scene == "SceneOption");
            option((SceneOption)Lecteur.Controleur);
        }
        // Two frames after the scene is current, so the controller's start-up has run before the
        // test reads its fields.
        partie.Attendre(() => partie.Scene == scene);
        Lecteur.Frames(2);
        return (T)Lecteur.Controleur;
    }

    /// The toolbox home's five tool tiles, as its scene holds them.
    static void DisposerAccueil() =>
        Disposer<ABO_AccueilBoiteOutil>(a => a.afficheurOutil = Enumerable.Range(0, 5).Select(i => UnityEngine.Object.Instantiate(Modele<ABO_AfficheurOutil>(), a.transform)).ToArray());

    /// <summary>
    /// The team pointed to by pointeurEquipe. Every counter and score assertion below reads it
    /// after initModeSansEquipe has set the teams up in Jouer.
    /// </summary>
    static Equipe EquipeActuelle => Equipe.listEquipe[Equipe.pointeurEquipe];

    [Fact]
    public void C7_QCM_BonneReponse()
    {
        using (Partie partie = new Partie())
        {
            var qcm = Jouer<QuestionQCM>(partie, Question("Capitale de la France ?", "Lyon", "*Paris", "Lille"),
                s => s.afficheurReponse = Gabarit<AfficheurReponseQCM>());
            // One display per answer: three answers give three displays.
            partie.Attendre(() => AfficheurReponseQCM.listAfficheurReponseQCM.Count == 3);
            // Index 1 is Paris, the answer marked with an asterisk.
            qcm.clicReponse(1);
            qcm.clicBoutonValider();
            // The expected texts contain a no-break space before some exclamation marks and
            // colons. They must match character for character.
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00a0!", qcm.texteApresReponse.text);
            Assert.Equal(1, EquipeActuelle.nombreBonneReponse);
        }
    }

    [Fact]
    public void C7_QCM_Joker5050LaisseDeuxReponsesEtCoute30Points()
    {
        using (Partie partie = new Partie())
        {
            var qcm = Jouer<QuestionQCM>(partie, Question("Plus grand océan ?", "Atlantique", "*Pacifique", "Indien", "Arctique"),
                s => s.afficheurReponse = Gabarit<AfficheurReponseQCM>());
            // The joker is clicked only once its button is shown.
            partie.Attendre(() => qcm.boutonJoker5050.activeSelf);
            qcm.clicJoker5050();
            // Of four answers, two are disabled. Index 1, the marked Pacifique, stays enabled, so
            // choosing it still gives a correct answer.
            Assert.Equal(2, AfficheurReponseQCM.listAfficheurReponseQCM.Count(r => r.flagDesactive.activeSelf));
            Assert.False(AfficheurReponseQCM.listAfficheurReponseQCM[1].flagDesactive.activeSelf);
            qcm.clicReponse(1);
            qcm.clicBoutonValider();
            // A correct answer after the joker scores the maximum minus the joker penalty.
            Assert.Equal(Score.maxPointParQuestion - Score.penalitePointGrosJoker, EquipeActuelle.score);
        }
    }

    /// The open answer's letter boxes as the scene's prefab holds them; the answer typed in, then validated.
    static void Saisie(AffichageQuestionOuverte3lignes saisie) => saisie.afficheurLettre = Gabarit<AffichageLettreQuestionOuverte>();

    static void Taper(AffichageQuestionOuverte3lignes saisie, string mot)
    {
        // Each character goes in as a one-letter string, as a key press would, then the answer is
        // validated. The tests type in capitals although the stored answers are mixed case.
        foreach (char c in mot)
            saisie.receptionCommandeLettre(c.ToString());
        saisie.clicValider();
    }

    [Fact]
    public void C7_ELI_MauvaiseReponseConfirmee()
    {
        using (Partie partie = new Partie())
        {
            var eli = Jouer<QuestionELI>(partie, Question("L'intrus ?", "*Chat", "Rose", "Tulipe"),
                s => s.afficheurProposition = Gabarit<AfficheurPropositionELI>());
            // Waits both for the message to exist and for one proposition per answer, three here.
            partie.Attendre(() => eli.messageApresReponse != null && eli.supportAfficheurProposition.transform.childCount == 3);
            // Index 2 is Tulipe. The marked answer, Chat, is the odd one out, so this choice is
            // wrong. The yes button then confirms it.
            eli.clicReponse(2);
            eli.dialog.yesButton.onClick.Invoke();
            Assert.Equal("Dommage\u00A0! Ce n'est pas la bonne réponse\u00A0!", eli.texteApresReponse.text);
            // Zero correct answers out of one question counted.
            Assert.Equal((0, 1), (EquipeActuelle.nombreBonneReponse, EquipeActuelle.nombreTotalDeQuestion));
        }
    }

    [Fact]
    public void C7_Ouverte_ReponseSaisie()
    {
        using (Partie partie = new Partie())
        {
            var ouverte = Jouer<QuestionOuverte>(partie, Question("Capitale de l'Italie ?", "*Rome"), s => Saisie(s.reponseOuverte3Ligne));
            // One letter box per letter of ROME.
            partie.Attendre(() => ouverte.reponseOuverte3Ligne.listLettresAffichees.Count == 4);
            Taper(ouverte.reponseOuverte3Ligne, "ROME");
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", ouverte.texteApresReponse.text);
            Assert.Equal(1, EquipeActuelle.nombreBonneReponse);
        }
    }

    [Fact]
    public void C7_BAM_ReponseOuverteFausseEtSecondeChance()
    {
        using (Partie partie = new Partie())
        {
            var bam = Jouer<QuestionBAM>(partie, Question("Qui chante ?", "*Piaf", "Brel"), s =>
            {
                Saisie(s.reponseOuverte3Ligne);
                s.afficheurReponse = Gabarit<AfficheurReponseQCM>();
            });
            // Four boxes, as many as the letters of the marked answer PIAF.
            partie.Attendre(() => bam.reponseOuverte3Ligne.listLettresAffichees.Count == 4);
            // A wrong typed answer does not end the question: the message offers another try.
            // clicSuivantApresReponse moves on to the multiple-choice answers, where index 0 is
            // Piaf.
            Taper(bam.reponseOuverte3Ligne, "BREL");
            Assert.Equal("Dommage\u00A0! La réponse n'est pas \"BREL\". Retentez votre chance !", bam.texteApresReponse.text);
            bam.clicSuivantApresReponse();
            bam.clicReponse(0);
            bam.clicBoutonValider();
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", bam.texteApresReponse.text);
        }
    }

    [Fact]
    public void C7_Indices_ReponseTrouvee()
    {
        using (Partie partie = new Partie())
        {
            // The question text is the answer to find, and the answers are the clues. No answer
            // carries an asterisk, and one clue display per answer is awaited below.
            var indices = Jouer<QuestionIndices>(partie, Question("Paris", "Tour Eiffel", "Seine", "Louvre"), s =>
            {
                Saisie(s.reponseOuverte3Ligne);
                s.afficheurIndice = Gabarit<AfficheurIndiceQuizIndice>();
            });
            partie.Attendre(() => indices.supportAfficheurIndices.transform.childCount == 3);
            Taper(indices.reponseOuverte3Ligne, "PARIS");
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", indices.texteApresReponse.text);
        }
    }

    [Fact]
    public void C7_Roulettre_LettreTrouveePuisRoue()
    {
        using (Partie partie = new Partie())
        {
            var roulettre = Jouer<QuestionRoulettre>(partie, Question("Fruit jaune", "*Banana"), s => Saisie(s.reponseOuverte3Ligne));
            // Six boxes for BANANA.
            partie.Attendre(() => roulettre.reponseOuverte3Ligne.listLettresAffichees.Count == 6);
            // Uncovering A reveals all three of its occurrences at once, and the message gives the
            // count.
            roulettre.clicDecouvrirToutesLesLettres("A");
            Assert.Equal("Félicitations ! Vous avez découvert 3 lettres A", roulettre.texteApresReponse.text);

            roulettre.clicPasserAlaRoue();
            partie.Attendre(() => partie.Scene == "RoueRoulettre");
            var roue = (RoueRoulettre)Lecteur.Controleur;
            roue.clicSuivant();
            // Going through the wheel counts the three uncovered letters as three correct answers.
            // It also scores three times the points per wheel letter. Afterwards the game returns
            // to QuestionRoulettre.
            Assert.Equal((3, 3 * RoueRoulettre.nbPointGagneSurLaRoue), (EquipeActuelle.nombreBonneReponse, EquipeActuelle.score));
            partie.Attendre(() => partie.Scene == "QuestionRoulettre");
        }
    }

    [Fact]
    public void C7_Conference_DiapositivesPuisSuivant()
    {
        using (Partie partie = new Partie())
        {
            var conference = Jouer<QuestionConference>(partie, Question("Les impressionnistes", "Monet", "Renoir"),
                s => s.listAfficheurBlocDiapo = Enumerable.Range(0, 4).Select(i => UnityEngine.Object.Instantiate(Modele<AfficheurBlocImageSon>(), s.transform)).ToList());
            // One slide per answer. The second shows Renoir as text, since no image is given, and
            // the third block stays inactive.
            partie.Attendre(() => QuestionConference.listAfficheurDiapoConference.Count == 2);
            Assert.Equal("Renoir", QuestionConference.listAfficheurDiapoConference[1].textSansImage.text);
            Assert.False(conference.listAfficheurBlocDiapo[2].activeSelf);

            // With no suite, moving on leaves the game for the toolbox home.
            conference.clicBoutonSuivant();
            partie.Attendre(() => partie.Scene == "ABO_AccueilBoiteOutil");
        }
    }

    [Fact]
    public void C8_MeloMots_PhraseRemiseDansLOrdre()
    {
        using (Partie partie = new Partie())
        {
            // A question with no answers: the sentence itself is what gets shuffled. The options
            // screen picks the easy level.
            var melo = Jouer<QuestionMeloMots>(partie, Question("Le chat dort."), s => s.blocTexte = Gabarit<BlocTexteMeloMot>(), o => o.clicMeloMotsFacile());
            partie.Attendre(() => melo.supportBlocAplacer.transform.childCount == 3);
            // Three blocks for three words, added in the sentence's order. The tests name them
            // lowercase with a trailing space and no full stop. The validation button shows once
            // all are placed.
            foreach (string bloc in new[] { "le ", "chat ", "dort " })
                melo.clicAjouterTexte(bloc);
            Assert.True(melo.boutonValidation.activeSelf);
            melo.clicBoutonValider();
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", melo.texteApresReponse.text);
        }
    }

    [Fact]
    public void C8_Syllabe_SyllabesCliqueesDansLOrdre()
    {
        using (Partie partie = new Partie())
        {
            var syllabe = Jouer<QuestionSyllabe>(partie, Question("Se mange en tablette", "*Chocolat"), s => s.afficheurSyllabe = Gabarit<AfficheurSyllabe>(), o => o.clicSyllabeFacile());
            // decouperEnSyllabes gives the expected order. Its count is the number of syllable
            // displays awaited, and one more frame lets their texts be set.
            var syllabes = QuestionSyllabe.decouperEnSyllabes("Chocolat");
            partie.Attendre(() => syllabe.supportAfficheurSyllabe.transform.childCount == syllabes.Count);
            Lecteur.Frames(1);
            var afficheurs = syllabe.supportAfficheurSyllabe.GetComponentsInChildren<AfficheurSyllabe>();
            // For each syllable in order, the first display showing that text is clicked.
            foreach (string s in syllabes)
                afficheurs.First(a => a.textAffiche.text == s).clicSurSyllabe();
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", syllabe.texteApresReponse.text);
        }
    }

    [Fact]
    public void C8_LeMotLePlusLong_MotDuDictionnaireTrouve()
    {
        using (Partie partie = new Partie())
        {
            var jeu = Jouer<QuestionLeMotLePlusLong>(partie, Question("Le mot le plus long"), s =>
            {
                // The letter template points back at the scene and is cloned along with that link.
                // The game starts from the loading scene given as depart.
                s.templateBoutonLettre = Gabarit<AfficheurLettreMotPLong>();
                s.templateBoutonLettre.GetComponent<AfficheurLettreMotPLong>().scriptQuestion = s;
                s.afficheurAncienneProposition = Gabarit<AfficheurAnciennePropositionMotPLong>();
            }, depart: "ChargementInitialMotPlusLongMotPLong");
            // Five vowel and five consonant draws give the ten letters played.
            for (int i = 0; i < 5; i++)
            {
                jeu.clicChoixVoyelles();
                jeu.clicChoixConsonnes();
            }
            // Waits for the longest-words list and plays its first word. Capitals and no accents
            // match the letter buttons.
            partie.Attendre(() => InfoMotPLong.longer.Count > 0);
            string mot = fonctionGeneral.majusculeSansAccents(InfoMotPLong.longer[0].word);
            var lettres = jeu.supportBoutonLettre.GetComponentsInChildren<AfficheurLettreMotPLong>();
            // Each letter takes the first available button showing it.
            foreach (char c in mot)
                lettres.First(l => l.isAvailable && l.lettre.text == c.ToString()).clicLettre();
            jeu.clicAjouterProposition();
            jeu.clicValiderLesReponses();
            // The message starts with the count of words found. It holds the word in its
            // dictionary spelling, not the capitalised one typed.
            Assert.StartsWith("Félicitations\u00A0! Vous avez trouvé 1 mot !\nL", jeu.texteApresReponse.text);
            Assert.Contains(InfoMotPLong.longer[0].word, jeu.texteApresReponse.text);
        }
    }

    [Fact]
    public void C8_EscalierMots_ChaqueMarcheAjouteUneLettre()
    {
        using (Partie partie = new Partie())
        {
            var jeu = Jouer<QuestionEscalierMots>(partie, Question("Escalier de mots"), s =>
            {
                s.afficheurMot = Gabarit<AfficheurMotEscalier>();
                s.afficheurMot.GetComponent<AfficheurMotEscalier>().afficheurLettre = Gabarit<AfficheurLettreEscalier>();
            });
            // Six steps of the staircase.
            partie.Attendre(() => jeu.supportAfficheurMot.transform.childCount == 6);
            var marches = jeu.supportAfficheurMot.GetComponentsInChildren<AfficheurMotEscalier>();
            Func<AfficheurMotEscalier, AfficheurLettreEscalier[]> lettres = m => m.supportAfficheurLettre.GetComponentsInChildren<AfficheurLettreEscalier>();
            string precedent = "";
            for (int k = 0; k < 6; k++)
            {
                // A step's word is read from its letter displays in child order.
                string mot = string.Concat(lettres(marches[k]).Select(l => l.textLettre.text));
                // Step k holds k + 2 letters, so the steps run from 2 to 7 letters. Each word is
                // taken from the dictionary list for its length with a non-empty definition,
                // compared in capitals without accents.
                Assert.Equal(k + 2, mot.Length);
                Assert.Contains(LectureDicoAvecCongugaison.listMotVsNbCharAvecDef[k], w => w.def != "" && fonctionGeneral.majusculeSansAccents(w.word) == mot);
                // Only the first step's letters are shown; every later step starts hidden.
                Assert.All(lettres(marches[k]), l => Assert.Equal(k > 0, l.cacheLettre.activeSelf));
                if (k > 0)
                {
                    // The word is the previous one's letters plus the one shown as the step's addition.
                    string ajoutee = marches[k].afficheurLettreAjoutee.textLettre.text;
                    // Sorting both sides tests an anagram. A previous word with letters E and R,
                    // plus an added T, matches a word with letters T, R and E in any order.
                    Assert.Equal((precedent + ajoutee).OrderBy(c => c), mot.OrderBy(c => c));
                }
                precedent = mot;
            }
            // Uncovering the staircase shows every letter of every step and hides the
            // instructions.
            jeu.decouvrirEscalier();
            Assert.All(marches.SelectMany(lettres), l => Assert.False(l.cacheLettre.activeSelf));
            Assert.False(jeu.affichageConsigne.activeSelf);
        }
    }

    [Fact]
    public void C9_Memory_PairesRetrouvees()
    {
        using (Partie partie = new Partie())
        {
            // Two questions give four tiles, a pair per question. The options screen picks the
            // easy level. Three frames let the tiles settle before they are read.
            var memory = Jouer<QuestionMemory>(partie, Question("Chat"), s => s.afficheurTuileMemory = Gabarit<AfficheurTuileMemory>(), o => o.clicMemoryFacile(), suite: Question("Chien"));
            partie.Attendre(() => memory.supportAfficheurTuileMemory.transform.childCount == 4);
            Lecteur.Frames(3);
            var cartes = memory.supportAfficheurTuileMemory.GetComponentsInChildren<AfficheurTuileMemory>();
            // The twin is the other tile with the same answer number. Single throws unless there
            // is exactly one.
            Func<AfficheurTuileMemory, AfficheurTuileMemory> jumelle = c => cartes.Single(j => j != c && j.localNumeroReponseCarteTuile == c.localNumeroReponseCarteTuile);

            cartes[0].clicSurCarte();
            // A tile that is neither the first one nor its twin makes a mismatched pair, which
            // gives the failure message.
            cartes.First(c => c != cartes[0] && c != jumelle(cartes[0])).clicSurCarte();
            Lecteur.Frames(2);
            Assert.Equal("Dommage\u00A0! Vous pouvez mémoriser les cartes pour la suite du jeu.", memory.texteApresReponse.text);
            // Then each pair is turned in turn: the first tile's and the other number's, each with
            // its twin, two frames apart.
            foreach (var carte in new[] { cartes[0], cartes.First(c => c.localNumeroReponseCarteTuile != cartes[0].localNumeroReponseCarteTuile) })
            {
                carte.clicSurCarte();
                jumelle(carte).clicSurCarte();
                Lecteur.Frames(2);
            }
            Assert.Equal("Félicitations\u00A0! Vous avez terminé cette manche\u00A0!", memory.texteApresReponse.text);
        }
    }

    [Fact]
    public void C9_Puzzle_PiecesPoseesALeurPlace()
    {
        using (Partie partie = new Partie())
        {
            var puzzle = Jouer<QuestionPuzzle>(partie, Question("Un tableau"), s =>
            {
                // Four shapes for the four-piece puzzle. The piece and slot templates share the
                // scene's set of shapes.
                s.toutesFormesPiecePuzzle.listFormesPiecesPuzzle4pieces = Enumerable.Range(0, 4).Select(i => new FormePiecePuzzle()).ToList();
                s.afficheurPiecePuzzle = Gabarit<AfficheurPiecePuzzle>();
                s.afficheurPiecePuzzle.GetComponent<AfficheurPiecePuzzle>().toutesFormesPiecesPuzzle = s.toutesFormesPiecePuzzle;
                s.afficheurEmplacementPuzzle = Gabarit<AfficheurEmplacementPuzzle>();
                s.afficheurEmplacementPuzzle.GetComponent<AfficheurEmplacementPuzzle>().toutesFormesPiecesPuzzle = s.toutesFormesPiecePuzzle;
            }, o => o.clicPuzzleFacile());
            partie.Attendre(() => puzzle.supportAfficheurEmplacementPuzzle.transform.childCount == 4);
            var pieces = puzzle.supportAfficheurPiecePuzzle.GetComponentsInChildren<AfficheurPiecePuzzle>();
            var emplacements = puzzle.supportAfficheurEmplacementPuzzle.GetComponentsInChildren<AfficheurEmplacementPuzzle>();
            for (int i = 0; i < 4; i++)
            {
                // Piece number i is pressed, then released on slot i. The validate button shows
                // once all four are placed.
                pieces.Single(p => p.localPiecePuzzle.numero == i).pointerDown();
                emplacements[i].relachementPiecePuzzle();
            }
            Assert.True(puzzle.boutonValider.activeSelf);
            puzzle.clicValiderReponse();
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", puzzle.texteApresReponse.text);
        }
    }

    static QuestionEnLigne Datee(string texte, int annee)
    {
        QuestionEnLigne q = Question(texte);
        // The day and month are the same for every dated question; only the year differs.
        q.date = new DateFiltre(14, 7, annee);
        return q;
    }

    [Fact]
    public void C9_AvantApres_CartePlaceeSurLaFrise()
    {
        using (Partie partie = new Partie())
        {
            // Bastille in 1789 is played first, with Berlin in 1989 as the suite.
            var frise = Jouer<QuestionAvantApres>(partie, Datee("Prise de la Bastille", 1789), s => s.afficheurTuileFrise = Gabarit<TuileFriseAvantApres>(), suite: Datee("Chute du mur de Berlin", 1989));
            // The frieze starts with a single tile, and the card is placed at position 0, then
            // confirmed.
            partie.Attendre(() => frise.supportTuileFrise.transform.childCount == 1);
            frise.clicPlacementTuileReponse(0);
            frise.dialog.yesButton.onClick.Invoke();
            // After the answer is counted, the frieze's list holds both questions in the order
            // asserted.
            partie.Attendre(() => Score.revoirLaQuestion);
            Assert.Equal(1, EquipeActuelle.nombreBonneReponse);
            Assert.Equal(new[] { "Chute du mur de Berlin", "Prise de la Bastille" }, QuestionAvantApres.listQuestionsAafficherSurTuileFrise.Select(q => q.question[0].texte));
            // Waits for a new controller instance, the scene reloaded for the next question. Its
            // frieze then shows two tiles.
            partie.Attendre(() => Lecteur.Controleur != frise && Lecteur.Controleur != null);
            var suivante = (QuestionAvantApres)Lecteur.Controleur;
            partie.Attendre(() => suivante.supportTuileFrise.transform.childCount == 2);
        }
    }

    /// The sudoku scene's templates: a cell whose two symbol displays and itself point at the scene's Sudoku, a
    /// palette element, a question picto and a marker Text.
    static void GrilleSudoku(Sudoku s)
    {
        s.afficheurChiffreSudoku = Gabarit<AfficheurEmplacementGrilleSudoku>();
        var cellule = s.afficheurChiffreSudoku.GetComponent<AfficheurEmplacementGrilleSudoku>();
        // One chained assignment makes the cell and both its symbol displays refer to the scene.
        cellule.scriptQuestionSudoku = cellule.afficheurChiffreChoisi.scriptSudoku = cellule.afficheurChiffreCorrect.scriptSudoku = s;
        s.afficheurElementSudoku = Gabarit<AfficheurElementSudoku>();
        s.afficheurPicto = Gabarit<AfficheurBlocImageSon>();
        // A bare object with a Text component, used as the grid's marker template.
        s.objetRepereGrille = new GameObject("repere");
        s.objetRepereGrille.AddComponent<UnityEngine.UI.Text>();
    }

    [Fact]
    public void C9_Sudoku_GrilleRemplie()
    {
        using (Partie partie = new Partie())
        {
            // Four questions give four elements and a 4 by 4 grid of 16 cells. The texts keep the
            // question order.
            var sudoku = Jouer<Sudoku>(partie, Question("Pomme"), GrilleSudoku, o => o.clicSudokuFacile(), suite: new[] { Question("Poire"), Question("Prune"), Question("Kiwi") });
            partie.Attendre(() => sudoku.listAfficheurElementSudoku.Count == 4);
            Assert.Equal(16, sudoku.listAfficheurEmplacementChiffreGrille.Count);
            Assert.Equal(new[] { "Pomme", "Poire", "Prune", "Kiwi" }, sudoku.listTexteVariable);
            for (int i = 0; i < 16; i++)
            {
                var cellule = sudoku.listAfficheurEmplacementChiffreGrille[i];
                // Only hidden cells are filled; shown ones are skipped.
                if (!cellule.isChiffreCache())
                    continue;
                // global:: reaches the type GrilleSudoku, which the local method of the same name
                // hides. listChiffrePlace[i] is the symbol at cell i, used as the element to pick
                // up and drop on that cell. Filling all hidden cells ends the grid.
                sudoku.listAfficheurElementSudoku[global::GrilleSudoku.listChiffrePlace[i]].pointerDown();
                sudoku.relachementElementSurEmplacement(cellule);
            }
            Assert.Equal("Félicitations\u00A0! Vous avez terminé cette grille\u00A0!", sudoku.texteApresReponse.text);
        }
    }

    /// The number puzzle scene's templates: operations and scratch pads whose own element template is laid out too.
    static void CasseTete(QuestionCasseTeteChiffre s)
    {
        s.afficheurOperation = Gabarit<CTC_AfficheurOperation>();
        s.afficheurOperation.GetComponent<CTC_AfficheurOperation>().afficheurElementOperation = Gabarit<CTC_AfficheurElementOperation>();
        s.afficheurBrouillon = Gabarit<CTC_AfficheurVariableBrouillon>();
        s.afficheurBrouillon.GetComponent<CTC_AfficheurVariableBrouillon>().objetElement = Gabarit<CTC_AfficheurElementOperation>();
        s.afficheurCorrectionVariable = Gabarit<CTC_AfficheurElementOperation>();
        s.afficheurPicto = Gabarit<AfficheurBlocImageSon>();
    }

    /// <summary>
    /// Three questions, with the easy level picked on the options screen.
    /// </summary>
    static QuestionCasseTeteChiffre JouerCasseTete(Partie partie) =>
        Jouer<QuestionCasseTeteChiffre>(partie, Question("Soleil"), CasseTete, o => o.clicCasseTeteFacile(), suite: new[] { Question("Lune"), Question("Etoile") });

    [Fact]
    public void C9_CasseTeteChiffre_ResultatTrouve()
    {
        using (Partie partie = new Partie())
        {
            var casseTete = JouerCasseTete(partie);
            // Waits for one display per operation and for at least one, so a list still empty
            // cannot pass.
            partie.Attendre(() => casseTete.supportAfficheurOperation.transform.childCount == CasseTeteChiffre.listOperations.Count && casseTete.supportAfficheurOperation.transform.childCount > 0);
            Lecteur.Frames(5);
            // The last element of the last operation is the result. Copying its shown text into
            // the chosen text and confirming makes the answer correct.
            var resultat = casseTete.supportAfficheurOperation.transform.GetChild(CasseTeteChiffre.listOperations.Count - 1).GetComponent<CTC_AfficheurOperation>().listAfficheurElementOperation.Last();
            resultat.textChiffreChoisi.text = resultat.affichageTexte.text;
            casseTete.clicModifChiffre();
            Assert.Equal("Félicitations ! Le résultat est bien " + resultat.affichageTexte.text, casseTete.texteApresQuestion.text);
            // With the account left as seeded, the newspaper image button stays hidden. The next
            // test raises the level and waits for the button.
            Assert.False(casseTete.boutonGenererImageGazette.activeSelf);
        }
    }

    [Fact]
    public void C9_ImpressionDuCasseTeteEcritSesImages()
    {
        using (Partie partie = new Partie())
        {
            var etablissement = partie.serveur.Base.Table(Seed.nomBdd, "etablissement")[0];
            // Same change as Facturation: the establishment's JSON gets
            // facturation.nouveauNiveauUtilisateur set to a level stored as long. It is done
            // before the game so the level applies when it starts.
            etablissement[Serveur.Json.OBJET] = Serveur.Json.ModifierChamp(Serveur.Json.Texte(etablissement[Serveur.Json.OBJET]), "facturation.nouveauNiveauUtilisateur", (long)AccesAppli.devPelradex);
            var casseTete = JouerCasseTete(partie);
            partie.Attendre(() => casseTete.boutonGenererImageGazette.activeSelf && casseTete.supportAfficheurOperation.transform.childCount > 0);
            casseTete.clicImprimerImage();
            partie.Attendre(() => casseTete.texteApresQuestion.text.StartsWith("Images crees dans"));
            // Only the jpg files' names, sorted, are compared.
            var images = System.IO.Directory.GetFiles(InfoGeneral.repertoireLauncher + "/CasseTeteChiffre", "*.jpg").Select(System.IO.Path.GetFileName).OrderBy(n => n);
            // Four images are expected: two puzzles, each with its correction.
            Assert.Equal(new[] { "casseTeteOblera1.jpg", "casseTeteOblera1correction.jpg", "casseTetePelradex1.jpg", "casseTetePelradex1correction.jpg" }, images);
        }
    }

    [Fact]
    public void C9_Wimap_MauvaiseRegionSurLaCarteChoisie()
    {
        using (Partie partie = new Partie())
        {
            // No templates are needed. The options screen picks the old regions map, so only that
            // map is shown.
            var wimap = Jouer<QuestionWimap>(partie, Question("Le Mont-Saint-Michel", "*Normandie"), option: o => o.clicWimapAnciennesRegion());
            partie.Attendre(() => wimap.carteAnciennesRegions.activeSelf && !wimap.carteNouvellesRegions.activeSelf);
            // A region other than the marked Normandie: the message names the right one, and no
            // correct answer is counted out of one.
            wimap.clicRegion("Bretagne");
            Assert.Equal("Dommage\u00A0! La réponse est\u00A0: Normandie", wimap.texteApresReponse.text);
            Assert.Equal((0, 1), (EquipeActuelle.nombreBonneReponse, EquipeActuelle.nombreTotalDeQuestion));
        }
    }

    /// The draw scene's ball: a physics body carrying its picture in a child named Image.
    static void Boulier(BoulierLoto s)
    {
        s.afficheurBouleLoto = new GameObject("boule");
        s.afficheurBouleLoto.AddComponent<RectTransform>();
        s.afficheurBouleLoto.AddComponent<Rigidbody2D>();
        // The Image child is parented under the ball, where the scene looks for the ball's
        // picture.
        new GameObject("Image").AddComponent<UnityEngine.UI.Image>().transform.SetParent(s.afficheurBouleLoto.transform);
    }

    /// Waits for the draw screen, then for the drawn ball to drop into its tube; returns the balls left on the screen.
    static int BouleTiree(Partie partie)
    {
        // The pattern match both checks the controller's type and binds it. The wait ends when the
        // drawn ball sits alone in the tube.
        partie.Attendre(() => Lecteur.Controleur is BoulierLoto b && b.tubeBouleSelectionne.transform.childCount == 1);
        var boulier = (BoulierLoto)Lecteur.Controleur;
        // Counted before passing, so this is what remains after this draw.
        int restantes = boulier.supportAfficheurBouleLoto.transform.childCount;
        boulier.clicPasser();
        // Passing returns to QuestionLoto, and two frames let it start.
        partie.Attendre(() => partie.Scene == "QuestionLoto");
        Lecteur.Frames(2);
        return restantes;
    }

    [Fact]
    public void C10_Loto_TirageSansRepetitionPuisHistorique()
    {
        using (Partie partie = new Partie())
        {
            Jouer<BoulierLoto>(partie, Question("Boule 1"), Boulier, suite: new[] { Question("Boule 2"), Question("Boule 3") });
            var tirees = new List<int>();
            for (int tirage = 0; tirage < 2; tirage++)
            {
                // Three balls: after the first draw two remain, after the second one, hence 2 -
                // tirage.
                Assert.Equal(2 - tirage, BouleTiree(partie));
                tirees.Add(QuestionEnLigne.questionActuel.ID);
                ((QuestionLoto)Lecteur.Controleur).clicBoutonSuivant();
            }
            // Two different question IDs: no ball came out twice.
            Assert.Equal(2, tirees.Distinct().Count());

            // The third draw empties the screen.
            Assert.Equal(0, BouleTiree(partie));
            // Laid out before opening the history, which must show one picture per question.
            Disposer<HistoriqueLoto>(h => h.afficheurPictoHistorique = Gabarit<AfficheurPictoHistoriqueLoto>());
            ((QuestionLoto)Lecteur.Controleur).clicVoirHistorique();
            partie.Attendre(() => Lecteur.Controleur is HistoriqueLoto h && h.supportAfficheurPicto.transform.childCount == 3);
            var historique = ((HistoriqueLoto)Lecteur.Controleur).supportAfficheurPicto.GetComponentsInChildren<AfficheurPictoHistoriqueLoto>();
            // All three question texts, sorted because the history's order is not asserted.
            Assert.Equal(new[] { "Boule 1", "Boule 2", "Boule 3" }, historique.Select(p => p.afficheurDataBloc.textSansImage.text).OrderBy(t => t));
        }
    }

    /// A bingo card by the rules: 3 rows of 5 numbers over 9 columns, column c holding 10c to 10c+9 (1-9 first,
    /// 80-90 last), each column in increasing order downwards, no number twice.
    static void CartonValide(int[,] carton)
    {
        var numeros = new List<int>();
        for (int y = 0; y < 3; y++)
            Assert.Equal(5, Enumerable.Range(0, 9).Count(x => carton[y, x] != -1));
        for (int x = 0; x < 9; x++)
        {
            var colonne = Enumerable.Range(0, 3).Select(y => carton[y, x]).Where(n => n != -1).ToList();
            Assert.NotEmpty(colonne);
            Assert.Equal(colonne.OrderBy(n => n), colonne);
            // Column x holds 10x to 10x + 9, except column 0, which starts at 1, and column 8,
            // which ends at 90. For x = 3 that is 30 to 39. Each column is non-empty and
            // increasing downwards.
            Assert.All(colonne, n => Assert.InRange(n, x == 0 ? 1 : 10 * x, x == 8 ? 90 : 10 * x + 9));
            numeros.AddRange(colonne);
        }
        // Fifteen numbers with none repeated.
        Assert.Equal(15, numeros.Distinct().Count());
    }

    [Fact]
    public void C10_LotoClassique_CartonsAttribuesAvantLeTirage()
    {
        using (Partie partie = new Partie())
        {
            // The card data is static, so it is cleared before the game.
            infoLotoLotoClas.reset();
            // Questions 1 to 90: Range(2, 89) adds 2 through 90.
            Jouer<BoulierLoto>(partie, Question("1"), Boulier, suite: Enumerable.Range(2, 89).Select(n => Question(n.ToString())).ToArray());
            partie.Attendre(() => partie.Scene == "LotoChoixParticipants");
            // The scene holds the card picker under another name than its class: built as the scene file would.
            var choix = UnityEngine.Object.Instantiate(Modele<ChoixCartonLotoClas>()).GetComponent<ChoixCartonLotoClas>();
            choix.templateRef = Gabarit<AfficheurReferenceLotoClas>();
            Lecteur.Frames(1);

            // Card 100 does not exist, which shows the error. Card 7 is then given a resident's
            // name and validated.
            choix.refToAdd.text = "100";
            choix.clicAjouterRef();
            Assert.Equal("Ce carton n'existe pas.", choix.errorMessage.text);
            choix.refToAdd.text = "7";
            choix.nomDuResident.text = "Mme Martin";
            choix.clicAjouterRef();
            choix.clicValider();
            Assert.Equal("Mme Martin", infoLotoLotoClas.nameCarton[7]);
            // The card handed out is checked against the bingo rules before any draw.
            CartonValide(infoLotoLotoClas.listCartonEnJeu[7]);
            // Ninety balls, one drawn: 89 left.
            Assert.Equal(89, BouleTiree(partie));
        }
    }

    static void Facturation(Partie partie, string champ, object valeur)
    {
        var etablissement = partie.serveur.Base.Table(Seed.nomBdd, "etablissement")[0];
        // Sets the named field under facturation in the establishment's JSON before the game reads
        // it.
        etablissement[Serveur.Json.OBJET] = Serveur.Json.ModifierChamp(Serveur.Json.Texte(etablissement[Serveur.Json.OBJET]), "facturation." + champ, valeur);
    }

    [Fact]
    public void E1_RemueMeninge_VersionInstalleePuisJeuDUneTuile()
    {
        using (Partie partie = new Partie())
        {
            // Access to the series is turned on, and a validated series with a current and a next
            // version name is inserted.
            Facturation(partie, "accesRemueMeninge", true);
            var serie = new RemueMeninge { etat_moderation = eEtatModeration.Valide };
            serie.versionActuel.nom = "Printemps";
            serie.prochaineVersion.nom = "Été";
            partie.Inserer(InfoRM.nomTableBddRemueMeninge, serie);
            DisposerAccueil();
            // The series home gets a tile template and one permanent tile. That tile starts the
            // longest-word game's loading scene and shares the home's dialog.
            Disposer<RM_Accueil>(r =>
            {
                r.afficheurTuileJeu = Gabarit<RM_AfficheurTuileJeu>();
                var tuile = UnityEngine.Object.Instantiate(Modele<RM_AfficheurTuileJeuPermanent>(), r.transform).GetComponent<RM_AfficheurTuileJeuPermanent>();
                (tuile.premierSceneDuJeu, tuile.dialog, tuile.espaceAnimationRemueMeninge) = ("ChargementInitialMotPlusLongMotPLong", r.dialog, r);
                r.tableauTuileJeuPermanent = new[] { tuile };
            });
            partie.SeConnecter();
            var accueil = (ABO_AccueilBoiteOutil)Lecteur.Controleur;
            // Waits for the version check to succeed and its popup to close before touching the
            // tiles.
            partie.Attendre(() => accueil.popupChargement.texte.text == "Version logiciel ok !" && !accueil.popupChargement.popUp.activeSelf);
            // The third tile is shown once access is granted. Clicking it opens the series home.
            Assert.True(accueil.afficheurOutil[2].activeSelf);
            accueil.afficheurOutil[2].GetComponent<ABO_AfficheurOutil>().clicSurOutil();
            partie.Attendre(() => partie.Scene == "RM_Accueil");
            var rm = (RM_Accueil)Lecteur.Controleur;
            // Confirming the download shows both versions and writes the offline file checked
            // below.
            partie.Attendre(() => rm.dialog.popUp.activeSelf && rm.dialog.texte.text.StartsWith("Vous allez télécharger"));
            rm.dialog.yesButton.onClick.Invoke();
            partie.Attendre(() => rm.affichageTermine && rm.nomVersionActuel.text == "Version Printemps");
            Assert.Equal("Prochainement : La version Été", rm.nomProchaineVersion.text);
            Assert.True(System.IO.File.Exists(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/remueMeningeHorsLigne.txt"));

            // The permanent tile starts its game, which ends on QuestionLeMotLePlusLong.
            rm.tableauTuileJeuPermanent[0].clicUtiliserAnimation();
            partie.Attendre(() => partie.Scene == "QuestionLeMotLePlusLong");
        }
    }

    /// The cells of a word read left to right or top to bottom in a square grid of letters, as a player spots it.
    static IEnumerable<int> Reperer(string[] grille, string mot)
    {
        // The grid is square: 25 cells give a side of 5.
        int cote = (int)Math.Sqrt(grille.Length);
        // Step 1 reads a row left to right; a step of one side reads a column top to bottom.
        foreach (int pas in new[] { 1, cote })
            for (int debut = 0; debut < grille.Length; debut++)
            {
                var cases = Enumerable.Range(0, mot.Length).Select(k => debut + k * pas).ToList();
                // A start is kept when the last cell lies inside the grid and the letters match
                // the word. A row word must also stay on one row. With side 5, CHAT starting at
                // cell 3 would reach cell 6 on the next row (3 / 5 = 0, 6 / 5 = 1) and is
                // rejected.
                if (cases.Last() < grille.Length && (pas == cote || debut / cote == cases.Last() / cote) && cases.Select(c => grille[c]).SequenceEqual(mot.Select(c => c.ToString())))
                    return cases;
            }
        // No placement found, in either direction.
        return null;
    }

    [Fact]
    public void C8_MotsCaches_TousLesMotsTrouves()
    {
        using (Partie partie = new Partie())
        {
            // The words to hide are given in the question text, split by a slash. The single
            // answer is the theme.
            var jeu = Jouer<QuestionMotsCaches>(partie, Question("chat/lapin", "Animaux"), s =>
            {
                s.afficheurMotAtrouver = Gabarit<AfficheurMotMotsCaches>();
                s.afficheurLettre = Gabarit<AfficheurLettreMotsCaches>();
                s.objetRepereGrille = new GameObject("repere");
                s.objetRepereGrille.AddComponent<UnityEngine.UI.Text>();
            }, o => o.clicMotsCachesFacile());
            // The easy level gives a 5 by 5 grid of 25 letters.
            partie.Attendre(() => jeu.supportAfficheurLettre.GetComponentsInChildren<AfficheurLettreMotsCaches>().Length == 25);
            Assert.Equal("Thème : Animaux", jeu.affichageThematique.text);
            var lettres = jeu.supportAfficheurLettre.GetComponentsInChildren<AfficheurLettreMotsCaches>();
            // Each word is located in the shown letters, and its cells are clicked in order.
            foreach (string mot in new[] { "CHAT", "LAPIN" })
                foreach (int c in Reperer(lettres.Select(l => l.textAffiche.text).ToArray(), mot))
                    lettres[c].clicSurLaLettre();
            Assert.Equal("Félicitation ! Vous avez trouvé tous les mots !", jeu.texteApresQuestion.text);
        }
    }

    [Fact]
    public void C8_MotsCroises_DefinitionResolue()
    {
        using (Partie partie = new Partie())
        {
            Jouer<QuestionMotsCroises>(partie, Question("Capitale de la France", "*Paris"), s =>
            {
                Saisie(s.reponseOuverte3Ligne);
                // The letter box template is built under the view and kept inactive.
                s.letterListView.Button_Template = UnityEngine.Object.Instantiate(Modele<LetterBoxMCroise>(), s.letterListView.transform);
                s.letterListView.Button_Template.SetActive(false);
            }, suite: Question("Fleuve de Paris", "*Seine"));
            // The first visit draws the grid, then reloads the scene, which shows it.
            partie.Attendre(() => LetterListViewMCroise.wordsInGrid.Count == 2);
            Lecteur.Frames(3);
            var grille = (QuestionMotsCroises)Lecteur.Controleur;
            Assert.Equal(new[] { "PARIS", "SEINE" }, LetterListViewMCroise.wordsInGrid.Values.OrderBy(m => m));
            // The key holding SEINE is the index shown in the grid. Its number cell is found and
            // passed to clicIndex.
            string index = LetterListViewMCroise.wordsInGrid.Single(m => m.Value == "SEINE").Key;
            var numero = LetterListViewMCroise.grid.Cast<LetterBoxMCroise>().First(c => c.type == LetterBoxMCroise.letterType.INDEX && c.Number.text == index).Number;
            grille.clicIndex(numero);
            // Five boxes for SEINE.
            partie.Attendre(() => grille.reponseOuverte3Ligne.listLettresAffichees.Count == 5);
            Taper(grille.reponseOuverte3Ligne, "SEINE");
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", grille.texteApresReponse.text);
        }
    }

    [Fact]
    public void C10_GenererCartonLoto_CartonsDistinctsEnregistres()
    {
        using (Partie partie = new Partie())
        {
            // An animation of ten questions already downloaded, as the download writes it.
            var animation = new AnimationAutomate { ID = 7, nom = "Chansons" };
            // The folder name joins the animation file name and the ID. The animation and each
            // question are written into it as JSON.
            string dossier = InfoGeneral.repertoireLauncher + "/repertoireAnimation/ensemblePJanimation" + TelechargementAnimation.nomFichierAnimation + animation.ID;
            System.IO.Directory.CreateDirectory(dossier);
            saveOnDisk.saveJson(dossier + TelechargementAnimation.nomFichierAnimation, JsonUtility.ToJson(animation));
            foreach (var q in Enumerable.Range(1, 10).Select(n => Question("Chanson " + n)))
                saveOnDisk.saveJson(dossier + "//Question" + q.ID, JsonUtility.ToJson(q));
            // Absolute folder where the cards are written.
            string sortie = System.IO.Path.GetFullPath("C:/Pelradex/Jeux/AssetBundle/cartonLoto/");
            // Records whether a "C:" directory was absent before the run. Only then is it deleted
            // at the end, so an existing one is left alone.
            bool racineCreee = !System.IO.Directory.Exists("C:");
            // Eight image blocks, one per picture on a card.
            Disposer<GenererCartonLoto>(g => g.listAfficheurBlocImage = Enumerable.Range(0, 8).Select(i => UnityEngine.Object.Instantiate(Modele<AfficheurBlocImageSon>(), g.transform).GetComponent<AfficheurBlocImageSon>()).ToList());
            UnityEngine.SceneManagement.SceneManager.LoadScene("GenererCartonLoto");
            // Waits for the single written animation to be loaded; its name is the only choice
            // offered.
            partie.Attendre(() => Lecteur.Controleur is GenererCartonLoto g && g.dialog.texte.text == "1 animations chargées !");
            var generateur = (GenererCartonLoto)Lecteur.Controleur;
            Assert.Equal("Chansons", generateur.choixAnimation.options.Single().text);

            generateur.choixNombreCarton.text = "3";
            generateur.clicValider();
            // Three cards were asked for, so the third file, Carton2, marks the end. The private
            // list is then read by reflection.
            partie.Attendre(() => System.IO.File.Exists(sortie + "Carton2.jpg"));
            var cartons = (List<CartonLoto>)typeof(GenererCartonLoto).GetField("listCartonsAGenerer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(generateur);
            Assert.Equal(3, cartons.Count);
            // Each card holds eight distinct indices from 0 to 9, among the ten questions. No two
            // cards have the same set.
            Assert.All(cartons, c => Assert.Equal(8, c.listIdQuestion.Distinct().Count(i => i >= 0 && i < 10)));
            Assert.Equal(3, cartons.Select(c => string.Join(",", c.listIdQuestion.OrderBy(i => i))).Distinct().Count());
            Assert.True(System.IO.File.Exists(sortie + "Carton0.jpg") && System.IO.File.Exists(sortie + "Carton1.jpg"));
            if (racineCreee)
                System.IO.Directory.Delete("C:", true);
        }
    }
}
