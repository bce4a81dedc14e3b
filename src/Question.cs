/*
 * Models a quiz question with its text, answer, hint and tip blocks, filters, themes and karaoke
 * lyrics. The copy constructor rebuilds the lists but keeps the same block objects as the source,
 * and it resets attempt state. The lyrics accessor prefers lyrics attached to the question's sound
 * over the question's own.
 */
using System.Collections.Generic;
using UnityEngine;

public class Question
{
    public int idBDD = -1;
    public int bonneReponse;
    public int difficulte;
    public int tempsSeconde;
    public int typeUsage;
    public BlocInfoLocal blocQuestion = new BlocInfoLocal();
    public List<BlocInfoLocal> blocReponses = new List<BlocInfoLocal>();
    public List<BlocInfoLocal> blocIndices = new List<BlocInfoLocal>();
    public BlocInfoLocal blocAstuce = new BlocInfoLocal();
    public List<int> filtreSensoriel;
    public List<int> themes;
    public List<string> listTagDejaTente;
    public int tentative = 0;
    public bool inaccessible = false;
    public int idPisteKaroke = -1;
    public DateFiltre date = new DateFiltre();
    public const int TYPE_USAGE_QUIZZ_INDICE = 20;
    public ParoleKaraoke paroleKaraoke = new ParoleKaraoke();

    /// <summary>
    /// Gives the question block placeholder text and creates empty lists. The list of tried tags is
    /// left null, since only the copy constructor creates it.
    /// </summary>
    public Question()
    {
        blocQuestion.texte = "Pas de question trouve";
        blocReponses = new List<BlocInfoLocal>();
        blocIndices = new List<BlocInfoLocal>();
        filtreSensoriel = new List<int>();
        themes = new List<int>();
        tentative = 0;
        inaccessible = false;
        paroleKaraoke = new ParoleKaraoke();
    }

    /// <summary>
    /// Adding to or removing from the copied answer, hint, filter and theme lists leaves the source
    /// lists untouched. The block instances inside them, plus the question and tip blocks, are the
    /// same objects as in the source, so editing a block affects both questions.
    /// </summary>
    public Question(Question inQuestion)
    {
        idBDD = inQuestion.idBDD;
        blocQuestion = inQuestion.blocQuestion;
        blocReponses = new List<BlocInfoLocal>();

        for (int ii = 0; ii < inQuestion.blocReponses.Count; ii++)
        {
            blocReponses.Add(inQuestion.blocReponses[ii]);
        }

        blocIndices = new List<BlocInfoLocal>();

        for (int ii = 0; ii < inQuestion.blocIndices.Count; ii++)
        {
            blocIndices.Add(inQuestion.blocIndices[ii]);
        }

        blocAstuce = inQuestion.blocAstuce;
        bonneReponse = inQuestion.bonneReponse;
        difficulte = inQuestion.difficulte;
        tempsSeconde = inQuestion.tempsSeconde;
        typeUsage = inQuestion.typeUsage;
        idPisteKaroke = inQuestion.idPisteKaroke;
        date = DateFiltre.copierDate(inQuestion.date);
        paroleKaraoke = ParoleKaraoke.copierParole(inQuestion.paroleKaraoke);

        filtreSensoriel = new List<int>();
        for (int ii = 0; ii < inQuestion.filtreSensoriel.Count; ii++)
        {
            filtreSensoriel.Add(inQuestion.filtreSensoriel[ii]);
        }

        themes = new List<int>();
        for (int ii = 0; ii < inQuestion.themes.Count; ii++)
        {
            themes.Add(inQuestion.themes[ii]);
        }

        // Tried tags, attempt count and the inaccessible flag are not taken from the source, so
        // each copy starts with no attempts.
        listTagDejaTente = new List<string>();

        tentative = 0;
        inaccessible = false;
    }

    /// <summary>
    /// Sound-attached lyrics win only when they hold more than one phrase. With zero or one phrase,
    /// or no sound data, the question's own lyrics are returned.
    /// </summary>
    public ParoleKaraoke recupParaoleKaraoke()
    {
        if (blocQuestion.donneeSon != null && blocQuestion.donneeSon.paroleKaraoke != null && blocQuestion.donneeSon.paroleKaraoke.listPhraseKaraoke.Count > 1)
        {
            return blocQuestion.donneeSon.paroleKaraoke;
        }
        else
        {
            return paroleKaraoke;
        }
    }

    /// <summary>
    /// One piece of content for the question, an answer, a hint or the tip, holding text, an image,
    /// a sound and name or URL references. The string fields start empty rather than null.
    /// </summary>
    public class BlocInfoLocal
    {
        public int type;
        public string texte = "";
        public Sprite image;

        public string nomUrlImage = "";
        public string nomUrlSon = "";
        public string nomUrlVideo = "";

        public string nomImage = "";
        public string nomSon = "";

        public AudioClip son;
        public DonneeSon donneeSon;
        public int pointnerExtrait = 0;

        public DonneeImage donneeImage;
    }
}
