/*
 * Drives one round of the longest-word game: the player draws ten letters as vowels or consonants,
 * builds words by clicking letter buttons, stores up to six proposals, then validates or passes.
 * Drawing the tenth letter hides the draw buttons and starts a coroutine that fills
 * InfoMotPLong.longer, which the result text reads later. Letter buttons turn unavailable as they
 * are used, and all are reset whenever the current word is cleared or stored. The next round
 * reloads this same scene, so Awake resets the UI each time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionLeMotLePlusLong : MonoBehaviour
{
    public GameObject supportBoutonLettre;
    public GameObject templateBoutonLettre;
    public Button voyelles;
    public Button consonnes;
    /// <summary>
    /// Pools drawn with a uniform random index, so a letter listed more times in a string is drawn
    /// more often.
    /// </summary>
    private const string con = "BBCCCCDDDDFFGGHJKLLLLLMMMMNNNNNNPPQRRRRRRRSSSSSSSSTTTTTTTVVWXZ";
    private const string voy = "AAAAAAAAEEEEEEEEEEEEEEEIIIIIIIIOOOOOOUUUUUY";
    public GameObject ensembleProposition;
    public Text entreeProposition;
    public GameObject boutonValider;
    public GameObject boutonPasser;
    public GameObject boutonAjouterProposition;
    public GameObject boutonEffacer;
    public GameObject afficheurAncienneProposition;
    public GameObject supportAfficheurAncienneProposition;
    public GameObject afficheurExplicationDebutScene;
    public GameObject ensembleApresReponse;
    public Text texteApresReponse;
    public GameObject blocActionSouris;    

    string lastWordEnter;

    /// <summary>
    /// Counts of each kind drawn, each capped at 7, so with ten letters a draw holds at least three
    /// of each kind.
    /// </summary>
    int nbVoy = 0;
    int nbCon = 0;

    bool editing;

    const int nbMaxProposition = 6;

    List<AfficheurLettreMotPLong> lettersAvailable = new List<AfficheurLettreMotPLong>();
    List<AfficheurAnciennePropositionMotPLong> listAfficheurAncienneProposition = new List<AfficheurAnciennePropositionMotPLong>();

    /// <summary>
    /// Puts the UI in the draw phase, with only the vowel and consonant buttons visible, after
    /// counting one more played content and saving stats.
    /// </summary>
    private void Awake()
    {
        this.afficheurExplicationDebutScene.SetActive(false);

        ChargementEnJeu.utilisationAnimation.nbContenuJoue++;
        ChargementEnJeu.majHeureEtEnregistrementStat();

        this.entreeProposition.text = "";
        this.boutonAjouterProposition.SetActive(false);

        this.blocActionSouris.SetActive(false);
        this.boutonValider.gameObject.SetActive(false);
        this.boutonEffacer.gameObject.SetActive(false);
        this.boutonPasser.gameObject.SetActive(false);
        this.ensembleProposition.SetActive(false);
        this.afficheurAncienneProposition.SetActive(false);

        this.templateBoutonLettre.SetActive(false);
        this.ensembleApresReponse.SetActive(false);

        this.voyelles.gameObject.SetActive(true);
        this.consonnes.gameObject.SetActive(true);
    }

    private void Start()
    {
        StartCoroutine(this.enregistrementUtilisation());
    }

    private void Update()
    {
        // Enter stores the current word only when it is non-empty; clicAjouterProposition then
        // also checks that results are not shown.
        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if(this.entreeProposition.text.Length > 0)
            {
                this.clicAjouterProposition();
            }
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes the upper bound, so the index stays inside voy.
    /// The tenth-letter check runs even when the vowel cap is already reached.
    /// </summary>
    public void clicChoixVoyelles()
    {
        if (this.nbVoy < 7)
        {
            addLetter(voy[UnityEngine.Random.Range(0, voy.Length)].ToString());
            this.nbVoy++;

            if (this.nbVoy == 7)
            {
                this.voyelles.interactable = false;
            }
        }

        // The end is triggered at exactly ten; for example, 6 vowels followed by a 4th consonant
        // reaches 10. Both caps add up to 14, so ten is always reached before both buttons are
        // disabled.
        if (this.lettersAvailable.Count == 10)
        {
            this.endGenerating();
        }
    }

    public void clicChoixConsonnes()
    {
        if (this.nbCon < 7)
        {
            addLetter(con[UnityEngine.Random.Range(0, con.Length)].ToString());
            this.nbCon++;

            if (this.nbCon == 7)
            {
                this.consonnes.interactable = false;
            }
        }

        if (this.lettersAvailable.Count == 10)
        {
            this.endGenerating();
        }
    }

    void endGenerating()
    {
        this.voyelles.gameObject.SetActive(false);
        this.consonnes.gameObject.SetActive(false);

        this.ensembleProposition.SetActive(true);
        this.boutonPasser.SetActive(true);

        this.afficheurExplicationDebutScene.SetActive(true);

        StartCoroutine(trouverMotPlusLong());
    }

    /// <summary>
    /// Waits one frame before and one after building the letter string, so the UI shown by
    /// endGenerating appears before the dictionary scan, which then runs in a single frame.
    /// </summary>
    private IEnumerator trouverMotPlusLong()
    {
        yield return null;
        string lettreDispo = "";
        for(int k = 0; k < lettersAvailable.Count; k++)
        {
            lettreDispo += lettersAvailable[k].lettre.text;
        }

        yield return null;

        InfoMotPLong.definitionDuMotLePlusLong(lettreDispo);
    }

    /// <summary>
    /// Each letter is a clone of the hidden template under supportBoutonLettre; its order in
    /// lettersAvailable is the order the letters were drawn.
    /// </summary>
    void addLetter(string letter)
    {
        GameObject loc = GameObject.Instantiate(templateBoutonLettre, this.supportBoutonLettre.transform);
        loc.SetActive(true);
        AfficheurLettreMotPLong locAfficheur = loc.GetComponent<AfficheurLettreMotPLong>();
        locAfficheur.init(letter);

        this.lettersAvailable.Add(locAfficheur);
    }

    /// <summary>
    /// Clicks are ignored once results are shown, and a letter already used in the current word is
    /// skipped, so each drawn letter appears at most once per word.
    /// </summary>
    public void clicLettre(AfficheurLettreMotPLong lettre)
    {
        this.afficheurExplicationDebutScene.SetActive(false);

        if (!this.ensembleApresReponse.activeSelf)
            if (lettre.isAvailable)
            {
                this.editing = true;
                this.entreeProposition.text += lettre.lettre.text;

                this.boutonEffacer.SetActive(true);
                this.boutonAjouterProposition.SetActive(true);

                lettre.setUnavailable();

                this.editing = false;
            }
    }

    /// <summary>
    /// Clearing the word frees every letter again, since the typed text no longer uses any.
    /// </summary>
    public void clicEffacerLaReponse()
    {
        this.entreeProposition.text = "";
        this.boutonEffacer.SetActive(false);
        this.boutonAjouterProposition.SetActive(false);

        foreach (AfficheurLettreMotPLong lettre in this.lettersAvailable)
        {
            lettre.setAvailable();
        }
    }

    /// <summary>
    /// Stores the typed word as a new proposal row, clears the input and swaps Pass for Validate.
    /// The limit check runs after the add, so the sixth proposal triggers validation at once.
    /// Letters are freed in every case.
    /// </summary>
    public void clicAjouterProposition()
    {
        if (this.entreeProposition.text.Length > 0 && !this.ensembleApresReponse.activeSelf)
        {
            GameObject loc = GameObject.Instantiate(this.afficheurAncienneProposition, this.supportAfficheurAncienneProposition.transform);
            loc.SetActive(true);
            this.listAfficheurAncienneProposition.Add(loc.GetComponent<AfficheurAnciennePropositionMotPLong>());
            this.listAfficheurAncienneProposition[this.listAfficheurAncienneProposition.Count - 1].init(this.entreeProposition.text);

            this.entreeProposition.text = "";
            this.boutonEffacer.SetActive(false);
            this.boutonAjouterProposition.SetActive(false);

            this.boutonPasser.SetActive(false);
            this.boutonValider.SetActive(true);
        }

        if(this.listAfficheurAncienneProposition.Count >= nbMaxProposition)
        {
            this.clicValiderLesReponses();
        }

        foreach (AfficheurLettreMotPLong lettre in this.lettersAvailable)
        {
            lettre.setAvailable();
        }
    }

    /// <summary>
    /// Checks each stored proposal with foundWordMatch and colours it. The message depends on the
    /// count: 3 gives the plural sentence, 1 the singular one and 0 "Dommage". The longest possible
    /// words are then appended.
    /// </summary>
    public void clicValiderLesReponses()
    {
        this.ensembleApresReponse.SetActive(true);
        int nbBonneReponse = 0;

        for (int k = 0; k < this.listAfficheurAncienneProposition.Count; k++)
        {
            if (InfoMotPLong.foundWordMatch(this.listAfficheurAncienneProposition[k].affichageMot.text))
            {
                nbBonneReponse++;
                this.listAfficheurAncienneProposition[k].marquerCommeBonneReponse();
            }
            else
            {
                this.listAfficheurAncienneProposition[k].marquerCommeMauvaiseReponse();
            }
        }

        this.texteApresReponse.text = "";

        if (nbBonneReponse > 1)
        {
            this.texteApresReponse.text = "Félicitations\u00A0! Vous avez trouvé " + nbBonneReponse + " mots !";
        }
        else if(nbBonneReponse == 1)
        {
            this.texteApresReponse.text = "Félicitations\u00A0! Vous avez trouvé 1 mot !";
        }
        else
        {
            this.texteApresReponse.text = "Dommage\u00A0!";
        }
        afficherLesMotsLesPlusLongPossible();
    }

    /// <summary>
    /// Joins the words of longer with commas; for example, two entries give "X, Y" and the plural
    /// line. Nothing is appended when longer is empty.
    /// </summary>
    private void afficherLesMotsLesPlusLongPossible()
    { 
        if(InfoMotPLong.longer.Count > 0)
        {
            string motsDispo = InfoMotPLong.longer[0].word;

            for(int k = 1; k < InfoMotPLong.longer.Count; k++)
            {
                motsDispo += ", " + InfoMotPLong.longer[k].word;
            }
            
            if (InfoMotPLong.longer.Count == 1)
            {
                this.texteApresReponse.text += "\nLe mot le plus long est : " + motsDispo;
            }
            else
            {
                this.texteApresReponse.text += "\nLes mots les plus longs sont : " + motsDispo;
            }
        }
    }

    /// <summary>
    /// Passing shows the same result panel with no scoring, but still reveals the longest words.
    /// </summary>
    public void clicPasser()
    {
        this.ensembleApresReponse.SetActive(true);
        this.texteApresReponse.text = "Dommage\u00A0!";
        afficherLesMotsLesPlusLongPossible();
    }

    /// <summary>
    /// Reloads this scene for a fresh round; the static dictionary stays filled because static
    /// fields survive scene loads.
    /// </summary>
    public void clicAllerALaMancheSuivante()
    {
        SceneControllerLauncher.loadByName("QuestionLeMotLePlusLong");
    }

    /// <summary>
    /// Adds a reporting component to this object at runtime, then waits for its upload coroutine.
    /// </summary>
    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur envoyeur = this.gameObject.AddComponent<RemonterUtilisationAnimationServeur>();

        yield return StartCoroutine(envoyeur.remonterUtilisationActuelle());
    }
}
