/*
 * Edits one karaoke line as a row of three input fields: start second, end second and text. init
 * fills the fields from an existing PhraseKaraoke, or from plain text with both times at zero.
 * recupPhraseKaraoke reads the fields back into a new PhraseKaraoke. Deleting any row sets a
 * static flag, after which rows refuse to add lines.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class JB_AfficheurPhraseKaraoke : MonoBehaviour
{
    public InputField tempsDebut;
    public InputField tempsFin;
    public InputField phrase;

    PhraseKaraoke localPhraseKaraoke;

    public JB_EditionKaraoke scriptEditionKaraoke;

    /// <summary>
    /// Static and shared by every row, so one deletion blocks adding in all rows until it is set
    /// back to false.
    /// </summary>
    public static bool supprimeUtilise;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Initiialise la phrase
    /// </summary>
    public void init(PhraseKaraoke inPhraseKaraoke)
    {
        localPhraseKaraoke = inPhraseKaraoke;
        tempsDebut.text = inPhraseKaraoke.nbSecondeDebutPhrase.ToString();
        tempsFin.text = inPhraseKaraoke.nbSecondeFinPhrase.ToString();
        phrase.text = inPhraseKaraoke.phrase;
    }

    /// <summary>
    /// Initialise la phrase
    /// </summary>
    public void init(string inPhraseKaraoke)
    {
        // Plain text becomes a new phrase timed from 0 to 0, both in the fields and in the stored
        // phrase.
        localPhraseKaraoke = new PhraseKaraoke();
        tempsDebut.text = "0";
        localPhraseKaraoke.nbSecondeDebutPhrase = 0;
        tempsFin.text = "0";
        localPhraseKaraoke.nbSecondeFinPhrase = 0;
        phrase.text = inPhraseKaraoke;
        localPhraseKaraoke.phrase = inPhraseKaraoke;
    }

    /// <summary>
    /// bouton supprimer phrase 
    /// </summary>
    public void clicSupprimerPhraseKaraoke()
    {
        supprimeUtilise = true;
        Destroy(gameObject);
    }

    /// <summary>
    /// bouton rajouter une phrase
    /// </summary>
    public void clicAjouterPhraseKaraoke()
    {
        if (supprimeUtilise == false)
        {
            scriptEditionKaraoke.ajouterPhraseJusteApres(gameObject);
        }
        else
        {
            FonctionDebug.Log("On a supprime une phrase, il faut enregistrer avant de pouvoir en ajouter");
        }
    }

    /// <summary>
    /// Recupere les données a l'interieur de l'objet
    /// </summary>
    /// <returns>l'objet PhraseKaraoke complet</returns>
    public PhraseKaraoke recupPhraseKaraoke()
    {
        // Built from the current field text rather than the phrase given to init, so edits typed
        // into the fields are included.
        PhraseKaraoke localRetour = new PhraseKaraoke();

        // A field that does not parse, such as "1:30" or a number beyond int range, yields 0
        // instead of throwing.
        try
        {
            localRetour.nbSecondeDebutPhrase = int.Parse(tempsDebut.text);
        }
        catch (Exception)
        {
            localRetour.nbSecondeDebutPhrase = 0;
        }

        try
        {
            localRetour.nbSecondeFinPhrase = int.Parse(tempsFin.text);
        }
        catch (Exception)
        {
            localRetour.nbSecondeFinPhrase = 0;
        }
        localRetour.phrase = phrase.text;

        return localRetour;
    }

}//FIN SCRIPT JB_AfficheurPhraseKaraoke 
