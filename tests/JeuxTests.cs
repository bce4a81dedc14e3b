using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// C7-C10 and E1: each game scene opened by ChargementEnJeu on a question made here, played to its result.
public class JeuxTests
{
    /// A prefab named like its component class, as the scene's template fields reference it.
    static GameObject Modele<T>() where T : Component => (GameObject)Resources.Load(typeof(T).Name);

    /// An inactive template whose clones carry a T, as the scene's prefab would.
    static GameObject Gabarit<T>() where T : Component
    {
        GameObject g = UnityEngine.Object.Instantiate(Modele<T>());
        g.SetActive(false);
        return g;
    }

    static QuestionEnLigne Question(string texte, params string[] reponses)
    {
        QuestionEnLigne q = new QuestionEnLigne { ID = 900 };
        q.question.Add(new DataBlock(texte));
        foreach (string r in reponses)
            q.reponses.Add(new DataBlock(r.TrimStart('*')) { selectionne = r.StartsWith("*") });
        return q;
    }

    /// Logs in, then opens the question's game scene as ChargementEnJeu does from a usage type naming it; the
    /// scene laid out first by disposition, its options screen answered by option. Returns the scene's controller once it has started.
    static T Jouer<T>(Partie partie, QuestionEnLigne question, Action<T> disposition = null, Action<SceneOption> option = null, string scene = null) where T : MonoBehaviour
    {
        scene ??= typeof(T).Name;
        long typeUsage = partie.Inserer("type_usage", new TypeUsage { nom = scene, sceneAppliALancer = scene });
        Lecteur.Disposition += c => { if (c is ABO_AccueilBoiteOutil a) a.afficheurOutil = Enumerable.Range(0, 5).Select(i => UnityEngine.Object.Instantiate(Modele<ABO_AfficheurOutil>(), a.transform)).ToArray(); };
        partie.SeConnecter();
        partie.Attendre(() => TypeUsage.recupTypeUsageAvecId((int)typeUsage, TypeUsage.listPrecharge) != null);
        ChargementEnJeu.resetDesDonneesJeux();
        ChargementEnJeu.resetDonneesPrecedantePartieOuSequence();
        Equipe.initModeSansEquipe();
        ChargementEnJeu.resetDonneePrecedanteQuestion();
        if (disposition != null)
            Lecteur.Disposition += c => { if (c is T t) disposition(t); };
        question.listTypeUsage = new List<int> { (int)typeUsage };
        ChargementEnJeu.lancerQuestion(question);
        if (option != null)
        {
            partie.Attendre(() => partie.Scene == "SceneOption");
            option((SceneOption)Lecteur.Controleur);
        }
        partie.Attendre(() => partie.Scene == scene);
        Lecteur.Frames(2);
        return (T)Lecteur.Controleur;
    }

    static Equipe EquipeActuelle => Equipe.listEquipe[Equipe.pointeurEquipe];

    [Fact]
    public void C7_QCM_BonneEtMauvaiseReponse()
    {
        using (Partie partie = new Partie())
        {
            var qcm = Jouer<QuestionQCM>(partie, Question("Capitale de la France ?", "Lyon", "*Paris", "Lille"),
                s => s.afficheurReponse = Gabarit<AfficheurReponseQCM>());
            partie.Attendre(() => AfficheurReponseQCM.listAfficheurReponseQCM.Count == 3);
            qcm.clicReponse(1);
            qcm.clicBoutonValider();
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00a0!", qcm.texteApresReponse.text);
            Assert.Equal(1, EquipeActuelle.nombreBonneReponse);
        }
    }

    /// The open answer's letter boxes as the scene's prefab holds them; the answer typed in, then validated.
    static void Saisie(AffichageQuestionOuverte3lignes saisie) => saisie.afficheurLettre = Gabarit<AffichageLettreQuestionOuverte>();

    static void Taper(AffichageQuestionOuverte3lignes saisie, string mot)
    {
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
            partie.Attendre(() => eli.messageApresReponse != null && eli.supportAfficheurProposition.transform.childCount == 3);
            eli.clicReponse(2);
            eli.dialog.yesButton.onClick.Invoke();
            Assert.Equal("Dommage\u00A0! Ce n'est pas la bonne réponse\u00A0!", eli.texteApresReponse.text);
            Assert.Equal((0, 1), (EquipeActuelle.nombreBonneReponse, EquipeActuelle.nombreTotalDeQuestion));
        }
    }

    [Fact]
    public void C7_Ouverte_ReponseSaisie()
    {
        using (Partie partie = new Partie())
        {
            var ouverte = Jouer<QuestionOuverte>(partie, Question("Capitale de l'Italie ?", "*Rome"), s => Saisie(s.reponseOuverte3Ligne));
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
            partie.Attendre(() => bam.reponseOuverte3Ligne.listLettresAffichees.Count == 4);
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
            partie.Attendre(() => roulettre.reponseOuverte3Ligne.listLettresAffichees.Count == 6);
            roulettre.clicDecouvrirToutesLesLettres("A");
            Assert.Equal("Félicitations ! Vous avez découvert 3 lettres A", roulettre.texteApresReponse.text);

            roulettre.clicPasserAlaRoue();
            partie.Attendre(() => partie.Scene == "RoueRoulettre");
            var roue = (RoueRoulettre)Lecteur.Controleur;
            roue.clicSuivant();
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
            partie.Attendre(() => QuestionConference.listAfficheurDiapoConference.Count == 2);
            Assert.Equal("Renoir", QuestionConference.listAfficheurDiapoConference[1].textSansImage.text);
            Assert.False(conference.listAfficheurBlocDiapo[2].activeSelf);

            conference.clicBoutonSuivant();
            partie.Attendre(() => partie.Scene == "ABO_AccueilBoiteOutil");
        }
    }

    [Fact]
    public void C8_MeloMots_PhraseRemiseDansLOrdre()
    {
        using (Partie partie = new Partie())
        {
            var melo = Jouer<QuestionMeloMots>(partie, Question("Le chat dort."), s => s.blocTexte = Gabarit<BlocTexteMeloMot>(), o => o.clicMeloMotsFacile());
            partie.Attendre(() => melo.supportBlocAplacer.transform.childCount == 3);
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
            var syllabes = QuestionSyllabe.decouperEnSyllabes("Chocolat");
            partie.Attendre(() => syllabe.supportAfficheurSyllabe.transform.childCount == syllabes.Count);
            Lecteur.Frames(1);
            var afficheurs = syllabe.supportAfficheurSyllabe.GetComponentsInChildren<AfficheurSyllabe>();
            foreach (string s in syllabes)
                afficheurs.First(a => a.textAffiche.text == s).clicSurSyllabe();
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", syllabe.texteApresReponse.text);
        }
    }
}
