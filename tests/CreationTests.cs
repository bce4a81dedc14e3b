/*
 * Plays the content-creation screens end to end against an in-process server, acting as the player
 * would. Each test seeds rows through a Partie and logs in, then loads scenes by command.
 * Lecteur.Disposition wires each controller as it appears. The test calls the controllers' click
 * handlers and polls with Partie.Attendre until the stored rows or the screen reach the expected
 * state. Shared helpers build the seeded catalogue (Contenus), raise the account to staff
 * (Equipe), build scene objects (Composant, Modele) and walk from the project space to the
 * creation screen (Composer). Static state (InfoPCA, preload lists, Lecteur.Disposition) is set
 * before the scene that reads it loads, so the order of steps inside each test matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Serveur;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using UnityStandIn;
using Xunit;

/// Content creation and ChatGPT tools (H1-H8, I1), played through their scenes' controllers as the player
/// drives them.
public class CreationTests
{
    /// <summary>
    /// Casts whatever controller Lecteur currently holds; if the loaded scene's controller is
    /// another type the cast throws InvalidCastException instead of returning null, so it is only
    /// called once the wanted scene is the current one.
    /// </summary>
    static T Ecran<T>() where T : MonoBehaviour => (T)Lecteur.Controleur;

    /// <summary>
    /// Loads a scene through the same text command a console would send, echoing the command's
    /// output to Console.Out.
    /// </summary>
    static void Scene(string nom) => Commandes.Executer("scene " + nom, Console.Out);

    /// <summary>
    /// Raw rows of the seeded database on the in-process server; the tests index them by position
    /// in insertion order, e.g. the three seeded questions are rows 0 to 2, so a question created
    /// during a test is read back as row 3.
    /// </summary>
    static List<Dictionary<string, object>> Table(Partie partie, string nomTable) => partie.serveur.Base.Table(Seed.nomBdd, nomTable);

    /// <summary>
    /// Turns a stored row back into a typed object by serialising it with Json.Objet and parsing it
    /// with JsonUtility; fields absent from the row keep JsonUtility's defaults.
    /// </summary>
    static T Objet<T>(Dictionary<string, object> ligne) => JsonUtility.FromJson<T>(Json.Objet(ligne));

    /// <summary>
    /// Reads an instance field, public or not, by name, for flags such as dejaInitialise or
    /// chargementEnCours that the tests wait on; an unknown name makes GetField return null and the
    /// GetValue call then throws NullReferenceException.
    /// </summary>
    static object Prive(object objet, string champ) =>
        objet.GetType().GetField(champ, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objet);

    /// Presses a dialog's first button.
    static void Repondre(DialogueModaleLauncher dialogue) => dialogue.yesButton.onClick.Invoke();

    /// The seeded account's establishment at a staff level (the level the code checks), before login.
    static void Equipe(Partie partie)
    {
        // The first establishment row is taken as the seeded account's establishment.
        Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
        // Rewrites the JSON held under Json.OBJET in that row dictionary, setting the nested
        // facturation.nouveauNiveauUtilisateur path to the staff level as a long; it has to run
        // before SeConnecter so that login reads the raised level.
        etablissement[Json.OBJET] = Json.ModifierChamp(Json.Texte(etablissement[Json.OBJET]), "facturation.nouveauNiveauUtilisateur", (long)AccesAppli.adminPelradex);
    }

    static QuestionEnLigne Question(string texte, string reponse, string anecdote, int typeUsage)
    {
        // Editor 1 is the same id the tests give their seeded projects, so these questions end up
        // among the account's private questions (H1 counts three of them).
        QuestionEnLigne q = new QuestionEnLigne { ID_editeur = 1 };
        q.question.Add(new DataBlock(texte));
        // Only the given answer is marked selectionne; retourneBonneReponseTexte reads that mark
        // back in the assertions.
        q.reponses.Add(new DataBlock(reponse) { selectionne = true });
        q.astuce.Add(new DataBlock(anecdote));
        // The usage type id is taken as given; Contenus passes 1 and inserts its single usage type
        // only after the questions.
        q.listTypeUsage.Add(typeUsage);
        return q;
    }

    /// A one-line text field of a usage type, without media.
    static BlocUsage Bloc(string nom) => new BlocUsage(nom, 200, 1, 1, false, false, 0, 0, false);

    /// What creation reads: a graphic version, a usage type holding three private questions, a one-usage-type
    /// sequence and a template made of it, which the tests preload after login as the catalogue does.
    static FormulaireJeu Contenus(Partie partie)
    {
        // The one graphic version; H8 reads it back as the table's single row after choosing it in
        // the in-game editor.
        partie.Inserer("nouvelle_version_graphique", new VersionGraphique { nom = "Classique", estPublic = true });
        // Inserer returns each new row's id; the three ids become the usage type's lienQuestion,
        // which H2 checks as a count of 3.
        var questions = new List<int> {
            (int)partie.Inserer("questions", Question("Quelle est la capitale de la France ?", "Paris", "Paris est traversée par la Seine.", 1)),
            (int)partie.Inserer("questions", Question("Quel fleuve traverse Lyon ?", "Le Rhône", "Lyon est au confluent du Rhône et de la Saône.", 1)),
            (int)partie.Inserer("questions", Question("Combien de pattes a une araignée ?", "Huit", "Les araignées tissent des toiles de soie.", 1)),
        };
        // Each text section of the usage type is a one-line, media-free block from Bloc.
        long typeUsage = partie.Inserer("type_usage", new TypeUsage { nom = "QCM", lienQuestion = questions,
            blocQuestion = Bloc("Question"), blocReponse = Bloc("Réponse"), blocAstuce = Bloc("Anecdote"), blocIndice = Bloc("Indice") });
        // nbQuestion 2 is the number of questions H1 expects in a game generated from this
        // template.
        long sequence = partie.Inserer("sequences", new Sequence {
            nomDefaut = "Quiz", typesUsages = new List<int> { (int)typeUsage }, nbQuestion = 2, proportionTempsJeu = 1, ratioMinuteQuestion = 10 });
        // The template is returned, not stored: callers add it to FormulaireJeu.listPreCharge
        // after login. Its ID 1 matches idFormulaire 1 on the seeded projects, and nomJeuDefaut
        // "Mon quiz" is the name a new creation starts with.
        return new FormulaireJeu { ID = 1, nomModule = "Quiz", nomJeuDefaut = "Mon quiz", tempsDefaut = 30, listSequence = new List<int> { (int)sequence } };
    }

    /// The project space (the menu's "Créer" loads it), with its prefabs: a project tile and the dotted
    /// empty slot; waits until its tiles are laid out.
    static PCA_EspaceProjet EspaceProjet(Partie partie, Action<MonoBehaviour> disposition = null)
    {
        // The callback is applied to each controller as it appears (callers test its type with
        // "is"). Setting it replaces any earlier callback, so extra wiring from the caller is
        // chained through disposition rather than assigned separately.
        Lecteur.Disposition = c => {
            // The project tile is registered under the name the scene asks for, from the resource
            // named after PCA_AfficheurJeu.
            Lecteur.AjouterPrefab("AfficheurJeu_PCA", (GameObject)Resources.Load(nameof(PCA_AfficheurJeu)));
            // A bare GameObject is enough for the dotted slot; it carries no PCA_AfficheurJeu, so
            // it is not counted among the tiles.
            Lecteur.AjouterPrefab("PCA_ProjetPointille", new GameObject("PCA_ProjetPointille"));
            disposition?.Invoke(c);
        };
        Scene("PCA_EspaceProjet");
        PCA_EspaceProjet espace = Ecran<PCA_EspaceProjet>();
        // Layout is finished once the support holds InfoPCA.nbMaxProjetAnimation children, that
        // is, every slot has been filled with a tile or a dotted placeholder.
        partie.Attendre(() => espace.supportProjet.transform.childCount == InfoPCA.nbMaxProjetAnimation);
        return espace;
    }

    // ------------------------------------------------------------------ H1: project space

    [Fact]
    public void H1_LEspaceProjetListeLesProjetsEtGenereUnJeuToutPret()
    {
        // Each test owns one Partie and disposes it at the end of the using block.
        using (Partie partie = new Partie())
        {
            FormulaireJeu formulaire = Contenus(partie);
            // One project in the "new project" moderation state, which is shown as a tile.
            AnimationAutomate projet = new AnimationAutomate { nom = "Mon projet", idEditeur = 1, idFormulaire = 1 };
            projet.setEtatModeration(AnimationAutomate.ETAT_MOD_PROJET_NOUVEAU);
            partie.Inserer("anim_automate", projet);
            // A second animation in the private-shared state; H1 expects it not to appear as a
            // project tile.
            AnimationAutomate publiee = new AnimationAutomate { nom = "Déjà partagée", idEditeur = 1, idFormulaire = 1 };
            publiee.setEtatModeration(AnimationAutomate.ETAT_MOD_PRIVE_PARTAGEE);
            partie.Inserer("anim_automate", publiee);
            // Rows are inserted before login so that the session loads them; the template is only
            // preloaded after it.
            partie.SeConnecter();
            FormulaireJeu.listPreCharge.Add(formulaire);

            PCA_EspaceProjet espace = EspaceProjet(partie);
            // All three seeded questions have editor 1, so all three count as private for the
            // logged-in account.
            Assert.Equal(3, InfoPCA.listQuestionPrivee.Count);
            // The empty slot, then the project in creation (the shared one is not a project), then dotted slots.
            PCA_AfficheurJeu[] tuiles = espace.supportProjet.GetComponentsInChildren<PCA_AfficheurJeu>();
            // Two tiles: the empty slot at index 0, whose info group is hidden, then the project
            // in creation; dotted slots add nothing here.
            Assert.Equal(2, tuiles.Length);
            Assert.False(tuiles[0].ensembleInfoJeu.activeSelf);
            Assert.Equal("Mon projet", tuiles[1].afficheurNom.text);

            // The scene's ready-made game tile, for the template.
            PCA_AfficheurJeuPermanent jeuToutPret = Composant<PCA_AfficheurJeuPermanent>(j => {
                // The ready-made tile is not referenced by the controller, so its template id and
                // its dialog and popup are wired by hand before it wakes.
                j.idFormulaireJeu = formulaire.ID;
                j.dialog = espace.dialog;
                j.popupChargement = espace.popupChargement;
            });
            // Generation stores a new animation; the wait counts the two seeded rows plus the
            // generated one.
            jeuToutPret.clicGenererJeu();
            partie.Attendre(() => Table(partie, "anim_automate").Count == 3);

            // Row 2 is the generated game, by insertion order.
            AnimationAutomate jeu = Objet<AnimationAutomate>(Table(partie, "anim_automate")[2]);
            // Only the prefix is checked: the template's default game name followed by " du ".
            Assert.StartsWith("Mon quiz du ", jeu.nom);
            Assert.Equal(ModeModeration.ModeAuto, jeu.recupEtat());
            // One sequence whose question count follows nbQuestion 2, drawn from the private
            // questions. Subset only checks inclusion, so which two of the three are picked is not
            // fixed.
            Assert.Equal(2, jeu.listSequences.Single().listQuestions.Count);
            Assert.Subset(new HashSet<int>(InfoPCA.listIDQuestionsPrivees), new HashSet<int>(jeu.listSequences[0].listQuestions));
        }
    }

    // ------------------------------------------------------------------ H2: compose an animation

    /// An inactive copy of the prefab named like a component, as a scene holds its row template.
    static GameObject Modele<T>() where T : Component
    {
        // A clone of the resource prefab named after T, deactivated so that it behaves as a hidden
        // template the scene copies once per row.
        GameObject modele = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(typeof(T).Name));
        modele.SetActive(false);
        return modele;
    }

    /// A scene object the controller does not reference, as the scene holds it: its engine-typed fields
    /// (objects, texts, fields) fresh, the others wired by cablage before it wakes.
    static T Composant<T>(Action<T> cablage) where T : MonoBehaviour
    {
        // The object is made inactive before AddComponent, so Unity delays the component's Awake
        // and OnEnable until activation, when every field below has been set.
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        // Only public instance fields are filled; serialized private fields stay as AddComponent
        // leaves them.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // TMP_Text is abstract, so a field of that type receives the concrete TextMeshProUGUI
            // instead.
            Type t = f.FieldType == typeof(TMPro.TMP_Text) ? typeof(TMPro.TextMeshProUGUI) : f.FieldType;
            // Fields already holding a value, abstract types and types outside the assembly that
            // defines GameObject are left alone; the remaining ones get a fresh object.
            if (f.GetValue(c) != null || t.Assembly != typeof(GameObject).Assembly || t.IsAbstract) continue;
            // Each field receives its own new GameObject named after the field, so no two fields
            // share an object.
            if (t == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
            else if (typeof(Transform).IsAssignableFrom(t)) f.SetValue(c, new GameObject(f.Name).transform);
            else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, new GameObject(f.Name).AddComponent(t));
        }
        // The caller's wiring runs after the defaults, so it can override any of them; the
        // component is still inactive at that point.
        cablage(c);
        // Activation is when the component wakes, now seeing both the defaults and the caller's
        // wiring.
        go.SetActive(true);
        return c;
    }

    /// The question-index vectors of the questions' anecdotes, as moderation stores them.
    static System.Collections.IEnumerator Indexer(PineconeOperations pinecone, List<QuestionEnLigne> questions)
    {
        // Yielding the started coroutine makes each upsert finish before the next question's one
        // begins, so the three vectors are written one at a time.
        foreach (QuestionEnLigne q in questions) yield return pinecone.StartCoroutine(pinecone.upsertAnecdoteQuestion(q));
    }

    /// Staff (the similarity search and the AI tools are theirs), or a plain user, start an animation from the project space's
    /// empty slot: the template chosen, the creation screen opens on it.
    static PCA_CreationAnimation Composer(Partie partie, out List<QuestionEnLigne> questions, bool equipe = true, Action<MonoBehaviour> disposition = null)
    {
        FormulaireJeu formulaire = Contenus(partie);
        // Staff level is set before login; H3 passes false to play as a plain user without the
        // search and the assistant tools.
        if (equipe) Equipe(partie);
        partie.SeConnecter();
        FormulaireJeu.listPreCharge.Add(formulaire);
        // The seeded questions in insertion order, handed back to the caller through the out
        // parameter.
        questions = Table(partie, "questions").Select(Objet<QuestionEnLigne>).ToList();
        // A standalone object hosts the indexing coroutines, independent of any scene controller.
        PineconeOperations pinecone = new GameObject("Index").AddComponent<PineconeOperations>();
        pinecone.StartCoroutine(Indexer(pinecone, questions));
        // The search in H2 needs all three anecdote vectors stored, one per seeded question,
        // before the creation screen is used.
        partie.Attendre(() => partie.serveur.Base.Table("pinecone", "questions-index").Count == 3);

        // The scenes' templates: a template tile, the rows of filtered and selected questions.
        PCA_EspaceProjet espace = EspaceProjet(partie, c => {
            // The module-choice screen gets its template tile, wired to the controller's own
            // dialog and loading popup.
            if (c is PCA_ChoixModule choix) {
                choix.afficheurFormulaire = Modele<PCA_AfficheurFormulaireChoixModule>();
                choix.afficheurFormulaire.GetComponent<PCA_AfficheurFormulaireChoixModule>().dialog = choix.Dialog;
                choix.afficheurFormulaire.GetComponent<PCA_AfficheurFormulaireChoixModule>().popupChargement = choix.popupChargementInit;
            } else if (c is PCA_CreationAnimation creation) {
                // The creation screen gets row templates for filtered and selected questions;
                // affichageAnimation gets a reference back to the creation controller.
                creation.afficheurQuestionFiltree = Modele<PCA_AfficheurQuestionFiltree>();
                creation.affichageAnimation.afficheurQuestion = Modele<PCA_AfficheurQuestionSelectionnee>();
                creation.affichageAnimation.scriptCreationAnimation = creation;
            }
            // The caller's extra wiring runs after this one, for instance to give the question
            // editor its section editors.
            disposition?.Invoke(c);
        });
        // The first tile is the empty slot (H1 finds it at index 0); using it opens the module
        // choice.
        espace.supportProjet.GetComponentInChildren<PCA_AfficheurJeu>().clicUtiliserAnimation();
        partie.Attendre(() => partie.Scene == "PCA_ChoixModule");
        // Exactly one template tile, for the single preloaded template.
        partie.Attendre(() => Ecran<PCA_ChoixModule>().supportAfficheurFormulaire.transform.childCount == 1);
        PCA_AfficheurFormulaireChoixModule tuile = Ecran<PCA_ChoixModule>().supportAfficheurFormulaire.GetComponentInChildren<PCA_AfficheurFormulaireChoixModule>();
        Assert.Equal("Quiz", tuile.titreFormulaire.text);
        // Choosing the template opens the creation screen on it.
        tuile.clicSurFormulaire();
        partie.Attendre(() => partie.Scene == "PCA_CreationAnimation");
        return Ecran<PCA_CreationAnimation>();
    }

    [Fact]
    public void H2_LAnimationSeComposeDuModeleAuxQuestionsEtLaRechercheParSimilarite()
    {
        using (Partie partie = new Partie())
        {
            PCA_CreationAnimation creation = Composer(partie, out List<QuestionEnLigne> questions);
            // The new animation takes the template's default game name.
            Assert.Equal("Mon quiz", InfoPCA.animationEnCoursDeCreation.nom);
            // A single usage type, loaded with its three linked questions.
            Assert.Equal(3, InfoPCA.listTypeUsage.Single().lienQuestion.Count);

            // The staff-only search: the question nearest to the words typed is found first, and shown.
            PCA_RechercheQuestionAvecPinecone recherche = Composant<PCA_RechercheQuestionAvecPinecone>(r => {
                // Like the ready-made tile in H1, the search panel is wired to the creation
                // controller and its dialog and popup.
                r.scriptCreationAnimation = creation;
                r.dialog = creation.dialog;
                r.popupChargement = creation.popupChargement;
            });
            // The search button is visible because Composer raised the account to staff.
            Assert.True(recherche.boutonRechercheAvecIA.activeSelf);
            recherche.clicOuvrirRechercheAvecIA();
            recherche.entreeRecherche.text = "araignée toile";
            recherche.clicLancerRecherche();
            // The search fills the filtered list, and the wait holds until its three rows exist.
            partie.Attendre(() => PCA_CreationAnimation.listAfficheurQuestion.Count == 3);
            // The private pineconeOp field keeps the ids in result order; the words typed match
            // the third seeded question's text and anecdote, so its id must come first.
            Assert.Equal(questions[2].ID, ((PineconeOperations)Prive(recherche, "pineconeOp")).listIDrecupere[0]);
            // The row is picked by question id, not by position in the list.
            PCA_AfficheurQuestionFiltree premiere = PCA_CreationAnimation.listAfficheurQuestion
                .Select(o => o.GetComponent<PCA_AfficheurQuestionFiltree>()).Single(a => a.question.ID == questions[2].ID);
            Assert.Equal("Combien de pattes a une araignée ?", premiere.afficheurQuestion.text);

            // Added to the sequence, then taken out again from the animation's list.
            premiere.clicAjouterQuestion();
            // Adding puts the id into the first sequence and removes the row from the filtered
            // list, taking it from 3 rows to 2.
            Assert.Equal(new List<int> { premiere.question.ID }, InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions);
            Assert.Equal(2, PCA_CreationAnimation.listAfficheurQuestion.Count);
            PCA_AfficheurQuestionSelectionnee choisie = creation.affichageAnimation.supportQuestionsSelectionnees.GetComponentInChildren<PCA_AfficheurQuestionSelectionnee>();
            Assert.Equal(premiere.question.ID, choisie.question.ID);
            // Removing from the selected list empties the sequence again.
            choisie.retirerQuestion();
            Assert.Empty(InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions);

            // Below the sequence's minimum, finalising is refused.
            creation.clicFinaliserAnimation();
            // The message text is compared exactly, including its double space.
            Assert.Equal("Vous n'avez pas assez de contenus  (min 1)", creation.dialog.texte.text);
            // Two frames later the scene has not changed, which shows that a refused finalisation
            // does not navigate away.
            Lecteur.Frames(2);
            Assert.Equal("PCA_CreationAnimation", partie.Scene);
        }
    }

    // ------------------------------------------------------------------ H3: create a question

    /// The one-line block editor of the question editor's sections, as the scene holds it.
    static GameObject EditeurTexte()
    {
        // The large-text block editor prefab, cloned as an inactive template.
        GameObject modele = Modele<PCA_EditerBlocUsageGrandTexte>();
        InputField texte = modele.GetComponent<PCA_EditerBlocUsageGrandTexte>().editeurBlocData.texte;
        // The input field gets a placeholder Text parented under it, as the scene's copy has one.
        texte.placeholder = new GameObject("Placeholder").AddComponent<Text>();
        texte.placeholder.transform.SetParent(texte.transform);
        return modele;
    }

    /// Types a section's text; an answer is also ticked as the right one.
    static void Ecrire(PCA_EditerBloc section, string texte, bool bonneReponse = false)
    {
        // Only the first data block of the section is written.
        PCA_EditerBlocData bloc = section.supportEnsembleBloc.GetComponentInChildren<PCA_EditerBlocData>();
        bloc.texte.text = texte;
        // The toggle marks the right answer; it is set to false for every other section, so a call
        // with default arguments never ticks one.
        bloc.etSelectionne.isOn = bonneReponse;
    }

    [Fact]
    public void H3_UneQuestionCreeeSEnregistreAvecSonThemeEtSansTexteEstRefusee()
    {
        using (Partie partie = new Partie())
        {
            // Played as a plain user; the disposition gives each of the question editor's four
            // sections the one-line block editor.
            PCA_CreationAnimation creation = Composer(partie, out _, false, c => {
                if (c is PCA_CreationQuestion q)
                    foreach (PCA_EditerBloc section in new[] { q.editeurQuestion, q.editeurReponses, q.editeurIndices, q.editeurAstuce })
                        section.editeur1BlocTexte = EditeurTexte();
            });
            creation.clicCreerNouvelleQuestion();
            // The editor is usable only once its private dejaInitialise flag is set, not just when
            // the scene name matches.
            partie.Attendre(() => partie.Scene == "PCA_CreationQuestion" && (bool)Prive(Lecteur.Controleur, "dejaInitialise"));
            PCA_CreationQuestion editeur = Ecran<PCA_CreationQuestion>();
            Ecrire(editeur.editeurQuestion, "Quel est le plus long fleuve de France ?");
            Ecrire(editeur.editeurAstuce, "Elle traverse Orléans et Tours.");
            Ecrire(editeur.editeurIndices, "Ses châteaux");

            // Saving without an answer shows the refusal and stores nothing: the question table
            // still holds only the three seeded rows.
            editeur.clicCreerQuestion(false);
            Assert.Equal("Champ Réponse non rempli", editeur.dialog.texte.text);
            Assert.Equal(3, Table(partie, "questions").Count);

            Ecrire(editeur.editeurReponses, "La Loire", true);
            // After the save, the themes table holds a single row named after it, linked both ways
            // with the new question.
            ThemeManager.themesUtilises.Add(new ThemeEnLigne { ID = -1, nom = "Fleuves" }); // a theme created in the theme picker
            editeur.clicCreerQuestion(false);
            partie.Attendre(() => partie.Scene == "PCA_CreationAnimation");

            // Row 3 is the question just created.
            QuestionEnLigne creee = Objet<QuestionEnLigne>(Table(partie, "questions")[3]);
            Assert.Equal("Quel est le plus long fleuve de France ?", creee.recupQuestionTexte());
            Assert.Equal("La Loire", creee.reponses.Single().texte);
            ThemeEnLigne theme = Objet<ThemeEnLigne>(Table(partie, "themes").Single());
            Assert.Equal("Fleuves", theme.nom);
            // The question lists the theme id and the theme lists the question id, and the
            // question is also added to the animation's first sequence.
            Assert.Equal(new List<int> { theme.ID }, creee.Themes);
            Assert.Equal(new List<int> { creee.ID }, theme.lienQuestion);
            Assert.Equal(new List<int> { creee.ID }, InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions);
        }
    }

    // ------------------------------------------------------------------ H4: ChatGPT editing in the question editor

    [Fact]
    public void H4_LeFactCheckingEtLesMauvaisesReponsesDeChatGPTRemplissentLaQuestion()
    {
        using (Partie partie = new Partie())
        {
            // Staff account; besides the section editors, the assistant editing script is wired to
            // the question editor and its dialog and popup.
            PCA_CreationAnimation creation = Composer(partie, out _, true, c => {
                if (!(c is PCA_CreationQuestion q)) return;
                foreach (PCA_EditerBloc section in new[] { q.editeurQuestion, q.editeurReponses, q.editeurIndices, q.editeurAstuce })
                    section.editeur1BlocTexte = EditeurTexte();
                q.scriptModificationAvecChatGPT.scriptCreationQuestion = q;
                q.scriptModificationAvecChatGPT.dialog = q.dialog;
                q.scriptModificationAvecChatGPT.popupChargement = q.popUpChargement;
            });
            // A question of the animation, opened from its row in the editor.
            creation.clicAjouterQuestionDansAnimation(InfoPCA.listQuestionPrivee[0]);
            creation.affichageAnimation.supportQuestionsSelectionnees.GetComponentInChildren<PCA_AfficheurQuestionSelectionnee>().clicVisualiserQuestion();
            partie.Attendre(() => partie.Scene == "PCA_CreationQuestion" && (bool)Prive(Lecteur.Controleur, "dejaInitialise"));
            PCA_CreationQuestion editeur = Ecran<PCA_CreationQuestion>();
            // Its question and right answer are overwritten before the assistant tools are used.
            Ecrire(editeur.editeurQuestion, "Quel est le plus long fleuve de France ?");
            Ecrire(editeur.editeurReponses, "La Loire", true);

            editeur.scriptModificationAvecChatGPT.clicFactChecking();
            // The fact check reports through the dialog; the wait holds until that exact text
            // appears.
            partie.Attendre(() => editeur.dialog.texte.text == "La question est correct.");

            editeur.scriptModificationAvecChatGPT.clicFormulationMauvaiseReponse();
            // Generating wrong answers takes the question to four answers: the right one kept and
            // three others that are not empty.
            partie.Attendre(() => InfoPCA.questionEnCreation.reponses.Count == 4);
            Assert.Equal("La Loire", InfoPCA.questionEnCreation.retourneBonneReponseTexte());
            Assert.Equal(3, InfoPCA.questionEnCreation.reponses.Count(r => !r.selectionne && r.texte != "" && r.texte != "La Loire"));
        }
    }

    /// The question editor's controller once (re)loaded and laid out, other than ancien.
    static PCA_CreationQuestion EditeurCharge(Partie partie, PCA_CreationQuestion ancien = null)
    {
        // The assistant tools reload the editor, so the wait requires a controller other than
        // ancien that has finished its own initialisation.
        partie.Attendre(() => Lecteur.Controleur is PCA_CreationQuestion e && e != ancien && (bool)Prive(e, "dejaInitialise"));
        return Ecran<PCA_CreationQuestion>();
    }

    [Fact]
    public void H4_LeCorrecteurOrthographiqueMontreLErreurPuisMetLeTexteCorrigeDansLeChamp()
    {
        using (Partie partie = new Partie())
        {
            // Captured by the disposition below; a new corrector is built each time the editor
            // controller appears, so after each reload the variable refers to the newest one.
            PCA_CorrecteurOrthographique correcteur = null;
            PCA_CreationAnimation creation = Composer(partie, out _, true, c => {
                if (!(c is PCA_CreationQuestion q)) return;
                foreach (PCA_EditerBloc section in new[] { q.editeurQuestion, q.editeurReponses, q.editeurIndices, q.editeurAstuce })
                    section.editeur1BlocTexte = EditeurTexte();
                // The corrector is not referenced by the controller, so it is built with Composant
                // and wired to the editor's dialog and popup.
                correcteur = Composant<PCA_CorrecteurOrthographique>(k => { k.scriptCreationQuestion = q; k.dialog = q.dialog; k.popupChargement = q.popUpChargement; });
                q.scriptModificationAvecChatGPT.scriptCreationQuestion = q;
                q.scriptModificationAvecChatGPT.dialog = q.dialog;
                q.scriptModificationAvecChatGPT.popupChargement = q.popUpChargement;
            });
            creation.clicCreerNouvelleQuestion();
            PCA_CreationQuestion editeur = EditeurCharge(partie);
            Ecrire(editeur.editeurQuestion, "Quel est le plus long fleuve de France ?");
            Ecrire(editeur.editeurReponses, "La Loire", true);
            Ecrire(editeur.editeurIndices, "Ses châteaux");
            // The anecdote starts in lower case, which is the error the corrector is expected to
            // report and correct.
            Ecrire(editeur.editeurAstuce, "elle traverse Orléans et Tours.");
            // Still unsaved, the question takes the wrong answers of the usage type chosen on screen.
            editeur.scriptModificationAvecChatGPT.clicFormulationMauvaiseReponse();
            // Wrong-answer generation reloads the editor; four answers and the same right answer
            // follow.
            editeur = EditeurCharge(partie, editeur);
            Assert.Equal(4, InfoPCA.questionEnCreation.reponses.Count);
            Assert.Equal("La Loire", InfoPCA.questionEnCreation.retourneBonneReponseTexte());

            correcteur.clicLancerCorrecteurOrthographique();
            // Starting the corrector also reloads the editor before its result panel becomes
            // visible.
            editeur = EditeurCharge(partie, editeur);
            partie.Attendre(() => correcteur.ensembleVisibleCorrection.activeSelf);
            // Only the start of the report is checked: an error in the Anecdote section, offering
            // a replacement text.
            Assert.StartsWith("Erreur texte  dans Anecdote :\nRemplacer le texte", correcteur.affichageTexteErreur.text);

            correcteur.clicCorrigeProbleme();
            // Applying the correction reloads the editor once more; the anecdote is capitalised
            // and the question text is left as it was.
            editeur = EditeurCharge(partie, editeur);
            Assert.Equal("Elle traverse Orléans et Tours.", editeur.editeurAstuce.supportEnsembleBloc.GetComponentInChildren<PCA_EditerBlocData>().texte.text);
            Assert.Equal("Quel est le plus long fleuve de France ?", editeur.editeurQuestion.supportEnsembleBloc.GetComponentInChildren<PCA_EditerBlocData>().texte.text);
        }
    }

    // ------------------------------------------------------------------ H5 (and H4's completion): suggested questions

    [Fact]
    public void H5_LesQuestionsSuggereesSAjoutentALAnimationEtSeCompletent()
    {
        using (Partie partie = new Partie())
        {
            PCA_CreationAnimation creation = Composer(partie, out _);
            // The typed title is pushed into the animation by updateNomAnimation; the proposals
            // are expected to mention "Noël" from it.
            creation.affichageAnimation.affichageTitreAnimation.text = "Les fêtes de Noël";
            creation.affichageAnimation.updateNomAnimation();
            // The tool's row template is itself built with Composant and linked back to the tool;
            // the tool also reaches the animation display.
            PCA_AjoutQuestionSimplifieAvecChatGPT outil = Composant<PCA_AjoutQuestionSimplifieAvecChatGPT>(o => {
                o.afficheurQuestionCreeParChatGPT = Composant<PCA_AfficheurQuestionSimplifiee>(a => a.scriptListQuestionSimplifie = o).gameObject;
                o.dialog = creation.dialog;
                o.popupChargement = creation.popupChargement;
                o.scriptAnimationEnCreation = creation.affichageAnimation;
            });
            // The tool's open button becomes visible for the staff account; the test waits for it.
            partie.Attendre(() => outil.boutonOuvrirOutil.activeSelf);

            outil.clicOuvrir();
            outil.choixThematiqueSecondaire.text = "Les desserts";
            outil.choixNbQuestion.text = "2";
            // With a count of "2", exactly two proposals are laid out.
            outil.clicGenererQuestionsManquantes();
            partie.Attendre(() => outil.supportQuestionCreeParChatGPT.transform.childCount == 2);
            PCA_AfficheurQuestionSimplifiee proposee = outil.supportQuestionCreeParChatGPT.GetComponentsInChildren<PCA_AfficheurQuestionSimplifiee>()[0];
            Assert.Contains("Noël", proposee.afficheurQuestion.text);

            proposee.clicAjouterQuestion();
            // Adding a proposal asks for confirmation, and the dialog's first button accepts it.
            Repondre(creation.dialog);
            partie.Attendre(() => InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Count == 1);
            // The accepted proposal is stored as question row 3, its id becomes the sequence's
            // only question, and one proposal row is left.
            int id = (int)Json.IdDe(Table(partie, "questions")[3]);
            Assert.Equal(new List<int> { id }, InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions);
            Assert.Equal(1, outil.supportQuestionCreeParChatGPT.transform.childCount);

            // Completed by the assistants (wrong answers, clues, anecdote) and stored again.
            QuestionEnLigne complete = null;
            // The row is re-read on each poll and kept in complete, so the assertions see the same
            // version that satisfied the wait: an anecdote and at least one clue.
            partie.Attendre(() => (complete = Objet<QuestionEnLigne>(Table(partie, "questions")[3])).astuce.Count == 1 && complete.indices.Count > 0);
            // Three wrong answers with text; the question text and the right answer are those of
            // the proposal, and the anecdote opens with "Le saviez-vous ?".
            Assert.Equal(3, complete.reponses.Count(r => !r.selectionne && r.texte != ""));
            Assert.Equal(proposee.localQuestion.question, complete.recupQuestionTexte());
            Assert.Equal(proposee.localQuestion.bonneReponse, complete.retourneBonneReponseTexte());
            Assert.StartsWith("Le saviez-vous ?", complete.astuce[0].texte);
        }
    }

    // ------------------------------------------------------------------ H6, H7: finalise, web article

    /// A toggle of the scene's lists: a Toggle with its "Label" text.
    static GameObject ModeleToggle()
    {
        // An inactive toggle template with a child named "Label" carrying a Text.
        GameObject toggle = new GameObject("Toggle");
        toggle.AddComponent<Toggle>();
        new GameObject("Label").AddComponent<Text>().transform.SetParent(toggle.transform);
        toggle.SetActive(false);
        return toggle;
    }

    /// Staff in the back office (entered by the catalogue's moderation button), moderating a stored
    /// animation of two questions on the finalisation screen, whose state dropdown is set to etat.
    static PCA_Finalisation Finalisation(Partie partie, int etat)
    {
        Contenus(partie);
        Equipe(partie);
        // One animation type and one pathology, both active, with empty link lists; H6 checks
        // which of them receive the animation id.
        partie.Inserer("type_animation", new TypeAnimation { nom = "Quiz", actif = true, liensAnimation = new List<int>() });
        partie.Inserer("pathologie", new Pathologie { nom = "Alzheimer", actif = true, liensAnimation = new List<int>() });
        AnimationAutomate animation = new AnimationAutomate { nom = "Quiz de Noël", description = "Un quiz de fêtes", idEditeur = 1, idFormulaire = 1, lienIcone = "noel.png" };
        // Theme id 1 and a sequence of questions 1 and 2 refer to ids from the seeded rows.
        animation.listThemes = new List<int> { 1 };
        animation.listSequences.Add(new SequenceAutomate { nom = "Quiz", listQuestions = new List<int> { 1, 2 } });
        // Stored as waiting for first moderation.
        animation.setEtatModeration(AnimationAutomate.ETAT_MOD_ATTENTE_PREM_MODERATION);
        partie.Inserer("anim_automate", animation);
        partie.SeConnecter();
        Scene("Ca_Catalogue");
        partie.Call("clicModeration");
        // The wait holds until the admin home is loaded, its private loading flag is cleared and
        // moderation mode is on.
        partie.Attendre(() => partie.Scene == "AccueilAdmin" && !(bool)Prive(Lecteur.Controleur, "chargementEnCours") && InfoGeneral.enModeration);

        // The animation chosen for moderation, its sequence being edited, as the moderation list opens it.
        InfoPCA.animationEnCoursDeCreation = Objet<AnimationAutomate>(Table(partie, "anim_automate").Single());
        InfoPCA.pointerSequenceEnEdition = 0;
        // The finalisation screen gets toggle templates for types and pathologies, and an article
        // editor from resources wired to its dialog, popup and saving script.
        Lecteur.Disposition = c => {
            if (!(c is PCA_Finalisation f)) return;
            f.templateToogleTypeAnim = ModeleToggle();
            f.templateTooglePathologie = ModeleToggle();
            GameObject article = UnityEngine.Object.Instantiate((GameObject)Resources.Load(nameof(PCA_CreationArticleSiteInternet)));
            f.enregistrementAnimation.scriptCreationArticle = article.GetComponent<PCA_CreationArticleSiteInternet>();
            f.enregistrementAnimation.scriptCreationArticle.dialog = f.Dialog;
            f.enregistrementAnimation.scriptCreationArticle.popupChargement = f.popupChargment;
            f.enregistrementAnimation.scriptCreationArticle.scriptEnregistrementAnimation = f.enregistrementAnimation;
        };
        Scene("PCA_Finalisation");
        PCA_Finalisation finalisation = Ecran<PCA_Finalisation>();
        // One toggle, for the single active animation type.
        partie.Attendre(() => finalisation.supportToogleTypeAnim.transform.childCount == 1);
        // The dropdown index is the position of etat in the controller's private etatPossible
        // array; Array.IndexOf gives -1 when etat is not in it.
        finalisation.dDEtatModeration.value = Array.IndexOf((int[])Prive(finalisation, "etatPossible"), etat);
        return finalisation;
    }

    [Fact]
    public void H6_LaFinalisationEnregistreLAnimationEtSesTypes()
    {
        using (Partie partie = new Partie())
        {
            PCA_Finalisation finalisation = Finalisation(partie, AnimationAutomate.ETAT_MOD_ATTENTE_SECND_MODERATION);
            // Only the type is ticked; the pathology toggle is left off, so its links stay empty.
            finalisation.supportToogleTypeAnim.GetComponentInChildren<Toggle>().isOn = true;
            finalisation.entreeNomJeu.text = "Quiz de Noël en famille";

            finalisation.clicEnregistrerAnimation();
            // Saving first asks whether to moderate or duplicate; after the first button the table
            // still holds a single animation row.
            Assert.StartsWith("Voulez vous moderer ou dupliquer", finalisation.Dialog.texte.text);
            Repondre(finalisation.Dialog);
            partie.Attendre(() => partie.Scene == "OM_ChoixAnimation");

            AnimationAutomate enregistree = Objet<AnimationAutomate>(Table(partie, "anim_automate").Single());
            Assert.Equal("Quiz de Noël en famille", enregistree.nom);
            Assert.Equal(AnimationAutomate.ETAT_MOD_ATTENTE_SECND_MODERATION, enregistree.recupEtat());
            // The moderator id is the logged-in account's.
            Assert.Equal(1, enregistree.idModerateur);
            // The ticked type now links the animation id.
            Assert.Equal(new List<int> { enregistree.ID }, Objet<TypeAnimation>(Table(partie, "type_animation").Single()).liensAnimation);
            Assert.Empty(Objet<Pathologie>(Table(partie, "pathologie").Single()).liensAnimation);
        }
    }

    [Fact]
    public void H7_UneAnimationDuCataloguePublieSonArticleEtSonImage()
    {
        using (Partie partie = new Partie())
        {
            // Moderated straight into the catalogue state, which leads to the web article.
            PCA_Finalisation finalisation = Finalisation(partie, AnimationAutomate.ETAT_MOD_DANS_CATALOGUE);
            // A small file is written under the server's file folder, at the image path named
            // after the animation's lienIcone, so that the publication finds the animation image.
            string icone = System.IO.Path.Combine(partie.serveur.Base.DossierFichiers, "Image", "AnimationAuto", "noel.png");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(icone));
            System.IO.File.WriteAllBytes(icone, new byte[] { 137, 80, 78, 71 });

            finalisation.clicEnregistrerAnimation();
            // First button: save; the next dialog offers to publish the article.
            Repondre(finalisation.Dialog);
            partie.Attendre(() => finalisation.Dialog.texte.text.StartsWith("Voulez-vous publier l'article"));
            // Accepting opens the article editor, with the animation's name already filled in.
            Repondre(finalisation.Dialog);
            PCA_CreationArticleSiteInternet article = finalisation.enregistrementAnimation.scriptCreationArticle;
            Assert.True(article.ensembleVisible.activeSelf);
            Assert.Equal("Quiz de Noël", article.choixNomAnimation.text);
            // The body is validated, then the SEO step, which starts the saving of the article.
            article.clicValiderCorpArticle();
            article.clicValiderSEOArticle();
            partie.Attendre(() => finalisation.Dialog.texte.text.StartsWith("Enregistrement de l'article"));

            // A single post whose title contains the animation name, and a single media whose id
            // is the post's idImage.
            Dictionary<string, object> post = partie.serveur.Base.Table("site_internet", "posts").Single();
            Assert.Contains("Quiz de Noël", Json.Texte(post["titre"]));
            Dictionary<string, object> media = partie.serveur.Base.Table("site_internet", "medias").Single();
            Assert.Equal(Json.IdDe(media), Json.Entier(post["idImage"]));
            // The image is copied under the media id followed by an underscore and the original
            // file name.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(partie.serveur.Base.DossierFichiers, "SiteInternet", "medias", Json.IdDe(media) + "_noel.png")));

            // Its id is kept on the animation, saved again.
            Repondre(finalisation.Dialog);
            partie.Attendre(() => Objet<AnimationAutomate>(Table(partie, "anim_automate").Single()).articleSiteInternet.ID == Json.IdDe(post));
        }
    }

    // ------------------------------------------------------------------ I1: ChatGPT batch creation

    /// A row of the proposed, kept or rejected questions, whose buttons act on the scene's controller.
    static GameObject ModeleQuestionGPT(GPT_CreationListeQuestionsSimplifiees ecran)
    {
        // An inactive row template with two text fields, pointing back to the batch screen whose
        // buttons act on it.
        GameObject ligne = new GameObject("QuestionGPT");
        ligne.SetActive(false);
        GPT_AfficheurQuestionSimplifiee afficheur = ligne.AddComponent<GPT_AfficheurQuestionSimplifiee>();
        afficheur.afficheurQuestion = new GameObject("question").AddComponent<TMPro.TextMeshProUGUI>();
        afficheur.afficheurReponse = new GameObject("reponse").AddComponent<TMPro.TextMeshProUGUI>();
        afficheur.scriptCreationAnimation = ecran;
        return ligne;
    }

    /// <summary>
    /// Unity's GetComponentsInChildren skips inactive objects by default, so inactive row templates
    /// are never counted as rows.
    /// </summary>
    static GPT_AfficheurQuestionSimplifiee[] Lignes(GameObject support) => support.GetComponentsInChildren<GPT_AfficheurQuestionSimplifiee>();

    [Fact]
    public void I1_UnProjetChatGPTGenereSesQuestionsEnGardeEtSEnregistre()
    {
        using (Partie partie = new Partie())
        {
            Contenus(partie);
            Equipe(partie);
            // An animation of questions 1 and 2, used as the inspiration of the batch project.
            AnimationAutomate inspiration = new AnimationAutomate { nom = "Quiz géographie", idFormulaire = 1 };
            inspiration.listSequences.Add(new SequenceAutomate { nom = "Quiz", listQuestions = new List<int> { 1, 2 } });
            partie.Inserer("anim_automate", inspiration);
            // Inserer returns the member's id, which the created project must carry as its editor.
            Utilisateur membre = new Utilisateur { idEtablissement = 20888 }; // a member of the staff establishment
            membre.contact.email = "equipe@exemple.fr";
            int idMembre = (int)partie.Inserer("utilisateur", membre);
            partie.SeConnecter();
            // The first usage type is preloaded, as the existing comment says.
            TypeUsage.listPrecharge.Add(Objet<TypeUsage>(Table(partie, "type_usage")[0])); // as the toolbox home preloads it
            Scene("Ca_Catalogue");
            partie.Call("clicModeration");
            // Admin home reached and its private loading flag cleared before the disposition is
            // replaced.
            partie.Attendre(() => partie.Scene == "AccueilAdmin" && !(bool)Prive(Lecteur.Controleur, "chargementEnCours"));
            // The project list gets its tile template; the batch screen gets its three row
            // templates and its finalisation panel's dialog and popup.
            Lecteur.Disposition = c => {
                if (c is GPT_ListeProjetCreationAnimation liste) liste.afficheurProjetChatGPT = Modele<GPT_AfficheurProjet>();
                if (!(c is GPT_CreationListeQuestionsSimplifiees ecran)) return;
                ecran.afficheurQuestionCreeParChatGPT = ModeleQuestionGPT(ecran);
                ecran.afficheurQuestionsSelectionnees = ModeleQuestionGPT(ecran);
                ecran.afficheurQuestionsRejetees = ModeleQuestionGPT(ecran);
                ecran.scriptFinalisation.dialog = ecran.dialog;
                ecran.scriptFinalisation.popupChargement = ecran.popupChargement;
            };
            // Navigation goes by handler names on the current controller, waiting for each scene
            // in turn.
            partie.Call("clicChatGPT");
            partie.Attendre(() => partie.Scene == "GPT_ListeProjetCreationAnimation");
            partie.Call("clicCreationNouveauProjet");
            partie.Attendre(() => partie.Scene == "GPT_ParametrageCreationAnimation");

            // The inspiration animation, which no screen of the project lets one pick, is the stored one.
            GPT_ParametrageCreationAnimation.animationInspiration = Objet<AnimationAutomate>(Table(partie, "anim_automate").Single());
            // The theme is typed through a member path on the parameter screen before validating.
            partie.Set("IF_choixThematiqueNouvelleAnimation.text", "Les fêtes de Noël");
            partie.Call("clicValider");
            partie.Attendre(() => partie.Scene == "GPT_CreationListeQuestionsSimplifiees");
            GPT_CreationListeQuestionsSimplifiees ecran = Ecran<GPT_CreationListeQuestionsSimplifiees>();
            // The typed theme arrives on the batch screen's own field.
            partie.Attendre(() => ecran.choixThematique.text == "Les fêtes de Noël");

            partie.Set("choixNbQuestion.text", "3");
            partie.Call("clicGenererQuestionsManquantes");
            // A count of "3" gives three proposals, each of them mentioning "Noël".
            partie.Attendre(() => Lignes(ecran.supportQuestionCreeParChatGPT).Length == 3);
            GPT_AfficheurQuestionSimplifiee[] proposees = Lignes(ecran.supportQuestionCreeParChatGPT);
            Assert.All(proposees, l => Assert.Contains("Noël", l.afficheurQuestion.text));
            // Two kept and one rejected; the kept counter reads "2".
            proposees[0].clicAjouterQuestion();
            proposees[1].clicAjouterQuestion();
            proposees[2].clicSupprimerQuestion();
            Assert.Equal("2", ecran.T_NbQuestionSelectionnee.text);

            // Finalisation stores one project row holding the theme, the inspiration id, the kept
            // questions in the order they were kept, and the rejected one.
            partie.Call("clicFinalisation");
            partie.Attendre(() => ecran.scriptFinalisation.ensembleVisible.activeSelf);
            ProjetAnimationSimplifiePourChatGPT projet = Objet<ProjetAnimationSimplifiePourChatGPT>(Table(partie, "animation_simplifie_chat_gpt").Single());
            Assert.Equal("Les fêtes de Noël", projet.thematique);
            Assert.Equal(GPT_ParametrageCreationAnimation.animationInspiration.ID, projet.idAnimationInspiration);
            Assert.Equal(new[] { proposees[0].localQuestion.question, proposees[1].localQuestion.question }, projet.listQuestionsSelectionnee.Select(q => q.question));
            Assert.Equal(proposees[2].localQuestion.bonneReponse, projet.listQuestionsExclus.Single().bonneReponse);

            // Handed to the staff member: the kept questions become a new project in their creation space.
            ecran.scriptFinalisation.clicValiderChoix();
            Repondre(ecran.dialog);
            partie.Attendre(() => ecran.dialog.texte.text.StartsWith("Le projet a été ajouté"));
            // Row 1 is the new animation: named after the theme, owned by the member, on template
            // 1 and in the new-project state.
            AnimationAutomate cree = Objet<AnimationAutomate>(Table(partie, "anim_automate")[1]);
            Assert.Equal(("Les fêtes de Noël", idMembre, 1, AnimationAutomate.ETAT_MOD_PROJET_NOUVEAU), (cree.nom, cree.idEditeur, cree.idFormulaire, cree.recupEtat()));
            // Its single sequence holds stored questions whose texts equal the kept ones, in
            // order, each looked up by id.
            Assert.Equal(projet.listQuestionsSelectionnee.Select(q => q.question), cree.listSequences.Single().listQuestions
                .Select(id => Objet<QuestionEnLigne>(Table(partie, "questions").Single(l => Json.IdDe(l) == id)).recupQuestionTexte()));
        }
    }

    // ------------------------------------------------------------------ H8: in-game editor

    /// A game scene's in-game editor bar and its graphic version chooser, as the scene holds them.
    static BM_EditeurInGameBarreMenu Barre()
    {
        // The dialog and loading popup come from resources; the version chooser needs no wiring,
        // and the bar is wired to all three.
        DialogueModaleLauncher dialog = UnityEngine.Object.Instantiate((GameObject)Resources.Load(nameof(DialogueModaleLauncher))).GetComponent<DialogueModaleLauncher>();
        PopupChargement popup = UnityEngine.Object.Instantiate((GameObject)Resources.Load(nameof(PopupChargement))).GetComponent<PopupChargement>();
        EG_ChoixVersionGraphique choix = Composant<EG_ChoixVersionGraphique>(c => { });
        return Composant<BM_EditeurInGameBarreMenu>(b => { b.choixVersionGraphique = choix; b.dialog = dialog; b.popupChargement = popup; });
    }

    [Fact]
    public void H8_LEditeurEnJeuChoisitUneVersionGraphiqueDeplaceUnBlocEtEnregistre()
    {
        using (Partie partie = new Partie())
        {
            Contenus(partie);
            partie.SeConnecter();
            // The question previewed in its game scene, as the question editor's preview opens it.
            InfoPCA.questionEnCreation = Objet<QuestionEnLigne>(Table(partie, "questions")[0]);
            QuestionEnLigne.questionActuel = InfoPCA.questionEnCreation;
            ExtensionGraphiqueQuestion.extensionActuellementAffiche = null;
            InfoPCA.editionInGameEnCours = false;
            BM_EditeurInGameBarreMenu barre = Barre();
            // Launching fills the chooser; the wait needs two options and the loading popup
            // hidden.
            barre.clicLancementModeInGame();
            EG_ChoixVersionGraphique choix = barre.choixVersionGraphique;
            partie.Attendre(() => choix.dropDownChoixVersionGraphique.options.Count == 2 && !barre.popupChargement.popUp.activeSelf);
            // Choosing index 1 and validating destroys the bar, which then compares equal to null
            // by Unity's equality rule for destroyed objects.
            choix.dropDownChoixVersionGraphique.value = 1;
            choix.clicValiderChoixVersionGraphique();
            partie.Attendre(() => barre == null);
            // The extension now shown uses the single stored graphic version.
            int version = (int)Json.IdDe(Table(partie, "nouvelle_version_graphique").Single());
            Assert.Equal(version, ExtensionGraphiqueQuestion.extensionActuellementAffiche.idVersionGraphique);

            // The reloaded game scene, in edition: the bar again, and the editor of the question's first block.
            barre = Barre();
            Assert.True(barre.ensembleVisible.activeSelf);
            // A block editor for block 0 of the question, given a display built from resources,
            // moves the whole block horizontally to 25.
            AfficheurBlocImageSon afficheur = UnityEngine.Object.Instantiate((GameObject)Resources.Load(nameof(AfficheurBlocImageSon))).GetComponent<AfficheurBlocImageSon>();
            EG_EditBlocImageSon bloc = Composant<EG_EditBlocImageSon>(e => { });
            bloc.init(0, afficheur, null);
            bloc.clicEditerBlocEntier();
            bloc.clicChoixModifPosition();
            bloc.clicChangerPositionHorizontale(25);

            // Saving reports success through the dialog. A single extension row then holds the
            // version and x position 25, and the question points to that extension's id.
            barre.clicSauvegarder(false);
            partie.Attendre(() => barre.dialog.texte.text == "Enregistrement effectué avec succès !");
            ExtensionGraphiqueQuestion extension = Objet<ExtensionGraphiqueQuestion>(Table(partie, "extension_graphique").Single());
            Assert.Equal(version, extension.idVersionGraphique);
            Assert.Equal(25f, extension.listExtensionGraphiqueDataBlock[0].miseEnPageBlocEntier.position.x);
            Assert.Equal(extension.ID, Objet<QuestionEnLigne>(Table(partie, "questions")[0]).ID_extensionGraphique);
        }
    }
}
