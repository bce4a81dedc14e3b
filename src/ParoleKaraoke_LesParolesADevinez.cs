/*
 * Models song lyrics as serializable data: ParoleKaraoke holds timed lines as PhraseKaraoke items
 * and a list of NiveauDevinezParoles levels. The accessor and the checks read only the first
 * level, while the copy and the comparison walk every level. Validation returns an empty string or
 * a problem description. copierParole produces an independent deep copy, and the static
 * differenceEntre2… methods compare field by field to tell whether two versions differ.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ParoleKaraoke
{
    /// <summary>
    /// estUtilisable compares the line count against this value, so lyrics of 4 lines or fewer
    /// count as unusable.
    /// </summary>
    public const int nbMinimumPhraseKaraoke = 5; // on considère qu'il faut 5 phrases au mini pour afficher karaoké, sinon ce n'est pas le karaoké de la chanson

    public List<PhraseKaraoke> listPhraseKaraoke = new List<PhraseKaraoke>();   // Liste des phrases du karaoké

    /// <summary>
    /// Set by its field initializer in both constructors, so a newly built object never has a null
    /// list here.
    /// </summary>
    public List<NiveauDevinezParoles> listNiveauDevinezParole = new List<NiveauDevinezParoles>();

    /// <summary>
    /// Starts with one blank phrase, so a default object holds one line rather than none.
    /// </summary>
    public ParoleKaraoke()
    {
        listPhraseKaraoke = new List<PhraseKaraoke>();
        listPhraseKaraoke.Add(new PhraseKaraoke());
    }

    public ParoleKaraoke(string inTexte)
    {
        listPhraseKaraoke = new List<PhraseKaraoke>();

        // Splits on '\n' only, so a '\r' from Windows line endings stays at the end of each
        // phrase; every piece becomes a phrase, including empty ones and the empty piece after a
        // final newline.
        string[] listPhraseRecupere = System.Text.RegularExpressions.Regex.Split(inTexte, "\n"); 
        
        for (int i = 0; i < listPhraseRecupere.Length; i++) {
            listPhraseKaraoke.Add(new PhraseKaraoke(i * 2, (i + 1) * 2, listPhraseRecupere[i]));
            FonctionDebug.Log("Ajout phrase : "+listPhraseRecupere[i]);
        }
    }

    /// <summary>
    /// True only when the list exists and has at least nbMinimumPhraseKaraoke lines; what the lines
    /// contain is not checked.
    /// </summary>
    public bool estUtilisable()
    {
        if (listPhraseKaraoke == null)
        {
            return false;
        }
        if (listPhraseKaraoke.Count < nbMinimumPhraseKaraoke)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null when the list is null or empty or its first entry is null; later entries are
    /// never returned.
    /// </summary>
    public NiveauDevinezParoles recupNiveauDevinezLesParoles()
    {
        if (listNiveauDevinezParole != null && listNiveauDevinezParole.Count > 0 && listNiveauDevinezParole[0] != null) {
            return listNiveauDevinezParole[0];
        }

        return null;
    }

    /// <summary>
    /// Rebuilds each phrase and each level through a constructor, so edits to the copy leave the
    /// source untouched; the source and its two lists must be non-null.
    /// </summary>
    public static ParoleKaraoke copierParole(ParoleKaraoke inParoleKaraoke)
    {
        ParoleKaraoke outParoleCopier = new ParoleKaraoke();

        // Replaces the blank phrase added by the default constructor, so the copy holds exactly
        // the source's phrases; its level list starts empty from the field initializer.
        outParoleCopier.listPhraseKaraoke = new List<PhraseKaraoke>();
        for (int i = 0; i < inParoleKaraoke.listPhraseKaraoke.Count; i++)
        {
            outParoleCopier.listPhraseKaraoke.Add(new PhraseKaraoke(inParoleKaraoke.listPhraseKaraoke[i].nbSecondeDebutPhrase, inParoleKaraoke.listPhraseKaraoke[i].nbSecondeFinPhrase, inParoleKaraoke.listPhraseKaraoke[i].phrase));
        }

        for (int i = 0; i < inParoleKaraoke.listNiveauDevinezParole.Count; i++)
        {
            outParoleCopier.listNiveauDevinezParole.Add(new NiveauDevinezParoles(inParoleKaraoke.listNiveauDevinezParole[i]));
        }

        return outParoleCopier;
    }

    /// <summary>
    /// An empty result means the first level passed validation; levels after the first are not
    /// checked.
    /// </summary>
    public string devinezParolesNOk()
    {
        if (listNiveauDevinezParole == null || listNiveauDevinezParole.Count == 0)
        {
            return "Pas de niveau devinez les paroles";
        }

        return listNiveauDevinezParole[0].devinezParolesNOk();
    }

    /// <summary>
    /// The result always starts with 'Warning : ' and each problem adds a line, so it is never
    /// empty; it indexes the first level directly, so at least one level must exist.
    /// </summary>
    public string warningDLP() {
        string outMessage = "Warning : ";

        // A span strictly longer than 30 s triggers the warning: an excerpt from 12 to 45 s lasts
        // 33 s and adds a line, while one from 10 to 40 s does not.
        if((listNiveauDevinezParole[0].nbSecondeFinExtrait - listNiveauDevinezParole[0].nbSecondeDebutExtrait) > 30) {
            outMessage += "\nL'extrait question dépasse 30s";
        }
        if((listNiveauDevinezParole[0].nbSecondeFinAstuce - listNiveauDevinezParole[0].nbSecondeDebutAstuce) > 30) {
            outMessage += "\nL'extrait réponse dépasse 30s";
        }

        // Stricter than the 48-character limit in devinezParolesNOk, so a 40-character phrase
        // passes validation but still adds this warning.
        if(listNiveauDevinezParole[0].phraseAdevinez.Length > 32) {
            outMessage += "\nLa phrase à trouver dépasse 2 lignes. Veuillez vérifier que la phrase se décompose bien en jeu.";
        }

        return outMessage;
    }

    /// <summary>
    /// Returns true at the first difference found, checking the phrase count, each phrase in order,
    /// then the level count and each level; both arguments and all four lists must be non-null.
    /// </summary>
    public static bool differenceEntre2ParoleKaraoke(ParoleKaraoke inParole1, ParoleKaraoke inParole2)
    {
        // On effectue les différences sur les phrases de karaoké
        if (inParole1.listPhraseKaraoke.Count != inParole2.listPhraseKaraoke.Count)
        {
            return true;
        }

        for (int i = 0; i < inParole1.listPhraseKaraoke.Count; i++)
        {
            if (PhraseKaraoke.differenceEntre2Phrase(inParole1.listPhraseKaraoke[i], inParole2.listPhraseKaraoke[i]))
            {
                return true;
            }
        }


        // On effectue les différences sur les DLP 
        if (inParole1.listNiveauDevinezParole.Count != inParole2.listNiveauDevinezParole.Count)
        {
            return true;
        }

        for (int i = 0; i < inParole1.listNiveauDevinezParole.Count; i++)
        {
            if (NiveauDevinezParoles.differenceEntre2DLP(inParole1.listNiveauDevinezParole[i], inParole2.listNiveauDevinezParole[i]))
            {
                return true;
            }
        }


        return false;
    }
}

[Serializable]
public class PhraseKaraoke
{
    public float nbSecondeDebutPhrase;
    public string phrase;
    public float nbSecondeFinPhrase;

    public PhraseKaraoke()
    {
        nbSecondeDebutPhrase = 0;
        phrase = "";
        nbSecondeFinPhrase = 0;
    }

    public PhraseKaraoke(float inTempsDebut, float inTempsFin, string inPhrase)
    {
        this.nbSecondeDebutPhrase = inTempsDebut;
        this.phrase = inPhrase;
        this.nbSecondeFinPhrase = inTempsFin;
    }

    /// <summary>
    /// Exact float comparison and ordinal string comparison, so 1.0 and 1.0000001 count as
    /// different, as do two texts that differ only in case.
    /// </summary>
    public static bool differenceEntre2Phrase(PhraseKaraoke inPhrase1, PhraseKaraoke inPhrase2)
    {
        if (inPhrase1.nbSecondeDebutPhrase != inPhrase2.nbSecondeDebutPhrase)
        {
            return true;
        }

        if (inPhrase1.phrase != inPhrase2.phrase)
        {
            return true;
        }

        if (inPhrase1.nbSecondeFinPhrase != inPhrase2.nbSecondeFinPhrase)
        {
            return true;
        }
        return false;
    }
}

[Serializable]
public class NiveauDevinezParoles
{
    public float nbSecondeDebutExtrait;   // Temps de l'extrait devinez paroles
    public float nbSecondeFinExtrait;   // Temps de l'extrait devinez paroles
    public string phraseAdevinez;  // Phrase entière
    public float nbSecondeDebutAstuce;   // Temps de l'extrait réponse devinez paroles
    public float nbSecondeFinAstuce;    // Temps de l'extrait réponse devinez paroles

    public NiveauDevinezParoles()
    {
        nbSecondeDebutExtrait = 0;
        phraseAdevinez = "";
        nbSecondeFinExtrait = 0;
        nbSecondeDebutAstuce = 0;
        nbSecondeFinAstuce = 0;
    }

    /// <summary>
    /// Used by copierParole; every field is a value type or an immutable string, so the copy shares
    /// no mutable state with its source.
    /// </summary>
    public NiveauDevinezParoles(NiveauDevinezParoles inNiveauDevinezParoles)
    {
        this.phraseAdevinez = inNiveauDevinezParoles.phraseAdevinez;
        this.nbSecondeDebutExtrait = inNiveauDevinezParoles.nbSecondeDebutExtrait;
        this.nbSecondeFinExtrait = inNiveauDevinezParoles.nbSecondeFinExtrait;
        this.nbSecondeDebutAstuce = inNiveauDevinezParoles.nbSecondeDebutAstuce;
        this.nbSecondeFinAstuce = inNiveauDevinezParoles.nbSecondeFinAstuce;
    }

    public string devinezParolesNOk()
    {
        // A range is valid only when its start is zero or more and strictly before its end, so
        // equal times such as 5 to 5 are rejected; checks run in order and only the first problem
        // is reported.
        if (nbSecondeDebutExtrait < 0 || nbSecondeDebutExtrait >= nbSecondeFinExtrait)
        {
            return "Problème temps etrait ";
        }

        if (nbSecondeDebutAstuce < 0 || nbSecondeDebutAstuce >= nbSecondeFinAstuce)
        {
            return "Problème temps astuce ";
        }

        // Accepts 1 to 48 characters.
        if (phraseAdevinez.Length == 0 || phraseAdevinez.Length > 48)
        {
            return "Problème paroles (max " + 48 + " chars)";
        }

        return "";

    }

    /// <summary>
    /// Exact field-by-field comparison over the five level fields, in the same way as
    /// PhraseKaraoke.differenceEntre2Phrase.
    /// </summary>
    public static bool differenceEntre2DLP(NiveauDevinezParoles inDLP1, NiveauDevinezParoles inDLP2)
    {
        if (inDLP1.nbSecondeDebutExtrait != inDLP2.nbSecondeDebutExtrait)
        {
            return true;
        }

        if (inDLP1.nbSecondeFinExtrait != inDLP2.nbSecondeFinExtrait)
        {
            return true;
        }

        if (inDLP1.phraseAdevinez != inDLP2.phraseAdevinez)
        {
            return true;
        }

        if (inDLP1.nbSecondeDebutAstuce != inDLP2.nbSecondeDebutAstuce)
        {
            return true;
        }

        if (inDLP1.nbSecondeFinAstuce != inDLP2.nbSecondeFinAstuce)
        {
            return true;
        }

        return false;
    }
}
