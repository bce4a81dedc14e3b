/*
 * One displayed word row with optional team name and score increase labels, filled by one of two
 * init overloads. The first receives the team directly; the second finds it from which team
 * already gave the word and shows a fixed score.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordMotPLong : MonoBehaviour
{
    public WordMotPLong(string text, Equipe inEquipe)
    {
        this.word.text = text;
        this.equipe = inEquipe;
    }

    /// <summary>
    /// The team name shows only when there is more than one team. The score label shows the team's
    /// last listAugmentationDeScore entry, so that list must not be empty when the label exists.
    /// </summary>
    public void init(string text, Equipe inEquipe)
    {
        this.word.text = text;
        this.equipe = inEquipe;

        if (this.nomEquipe != null && Equipe.listEquipe.Count > 1)
        {
            this.nomEquipe.text = equipe.nom;
        }
        else if(this.nomEquipe != null)
        {
            this.nomEquipe.text = "";
        }

        if(this.augmentationScore != null)
        {
            augmentationScore.text = "+" + this.equipe.listAugmentationDeScore[this.equipe.listAugmentationDeScore.Count - 1];
        }
    }

    public void init(string text, bool inMotCorrect)
    {
        this.word.text = text;

        // The loop does not stop at the first hit, so if several teams gave the word the last one
        // in listEquipe is kept. If no team gave it, equipe keeps its value, null on a fresh row,
        // and the name label is blanked.
        for (int k = 0; k < Equipe.listEquipe.Count; k++)
        {
            if (Equipe.listEquipe[k].motDonne.Contains(text))
            {
                this.equipe = Equipe.listEquipe[k];
            }
        }

        if (this.nomEquipe != null && this.equipe != null && Equipe.listEquipe.Count > 1)
        {
            this.nomEquipe.text = equipe.nom;
        }
        else if (this.nomEquipe != null)
        {
            this.nomEquipe.text = "";
        }

        // A correct word shows +10 and a wrong one +0, and only when a team was found.
        int augmentation = 10;
        if (!inMotCorrect)
            augmentation = 0;

        if (this.augmentationScore != null && this.equipe != null)
        {
            augmentationScore.text = "+" + augmentation;
        }
    }

    public Text word;
    public Color correct;
    public Color incorrect;
    public Button button;
    public Text nomEquipe;
    public Text augmentationScore;
    public Equipe equipe = null;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Awake()
    {
    }
}
