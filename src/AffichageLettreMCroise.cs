/*
 * Drives one letter cell of a crossword answer. init decides whether the player may fill the cell,
 * choisiLettre stores a proposed letter, recupLettre reads back either the proposal or the answer,
 * and animationLettre reveals the result in color. Every method tests whether cacheLettre is
 * active, so that mask's state is what marks a cell as still to be guessed.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;


public class AffichageLettreMCroise : MonoBehaviour
{
    public static string lettrePossible = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public Text afficheLettreReponse;
    public GameObject cacheLettre;
    public GameObject curseur;
    public Text afficheLettreChoisie;
    public Image fondLettre;
    public Color couleurBonneLettre;
    public Color couleurMauvaiseLettre;
    public float secondEntreAnimationLettre;

    private string lettreReponse;



    void Awake()
    {
        curseur.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The answer text is set in every case. The method returns true only when enabled is false,
    /// Score.revoirLaQuestion is false and the letter is found in lettrePossible; in that case the
    /// mask is shown with an empty proposal.
    /// </summary>
    public bool init(string inLettre, bool enabled) //true -> possible de choisir
    {
        afficheLettreReponse.text = inLettre;
        if (enabled) //lettre deja decouverte
        {
            afficheLettreReponse.gameObject.SetActive(true);
            cacheLettre.SetActive(false);
            return false;
        }
        else
        {
            if (!Score.revoirLaQuestion && lettrePossible.Contains(inLettre)) //On peut proposer la lettre si ce n'est pas un espace vide
            {
                afficheLettreChoisie.text = "";
                cacheLettre.SetActive(true);
                return true;
            }
            else
            {
                cacheLettre.SetActive(false);
                return false;
            }
        }
    }

    /// <summary>
    /// The cursor is hidden whether or not the letter is accepted. The proposal is kept only while
    /// the mask is active, and the return value tells the caller which happened.
    /// </summary>
    public bool choisiLettre(string inLettre)
    {
        curseur.SetActive(false);
        if (cacheLettre.activeSelf)
        {
            afficheLettreChoisie.text = inLettre;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void decouvreLettre()
    {
        cacheLettre.SetActive(false);
    }

    public string recupLettre()
    {
        if (cacheLettre.activeSelf)
        {
            return afficheLettreChoisie.text;
        }
        else
        {
            return afficheLettreReponse.text;
        }
    }

    public void afficheCurseur()
    {
        curseur.SetActive(true);
    }

    /// <summary>
    /// Only masked cells animate. A matching proposal gets couleurBonneLettre; otherwise the cell
    /// gets couleurMauvaiseLettre and the shown answer is replaced by the player's letter. The
    /// delay applies only to these cells.
    /// </summary>
    public IEnumerator animationLettre()
    {
        if (cacheLettre.activeSelf)
        {
            if (afficheLettreReponse.text == afficheLettreChoisie.text)
            {
                fondLettre.color = couleurBonneLettre;
            }
            else
            {
                fondLettre.color = couleurMauvaiseLettre;
                afficheLettreReponse.text = afficheLettreChoisie.text; //on remplace la lettre
            }
            cacheLettre.SetActive(false);
            yield return new WaitForSeconds(secondEntreAnimationLettre);
        }
    }


    /// <summary>
    /// Counts the characters found in lettrePossible, so for "LE CHAT" the space is skipped and the
    /// result is 6.
    /// </summary>
    public static int retourneNbLettreAdecouvrir(string inReponseAdecouvrir)
    {
        int nbCase = 0;
        for (int i = 0; i < inReponseAdecouvrir.Length; i++) //on compte le nb de case a decouvrir
        {
            if (lettrePossible.Contains(inReponseAdecouvrir[i].ToString()))
            {
                nbCase++;
            }
        }
        return nbCase;
    }
}
