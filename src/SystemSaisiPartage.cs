/*
 * Collects one letter or one backspace at a time, from an on-screen letter grid or the physical
 * keyboard, for another script to poll. Every input path ends in appliquerBoutonLettre or
 * retourEnArriere. These write the single command slot, commandeLettre and
 * retourArriereSelectionne, unless Score.revoirLaQuestion is set. The reader calls
 * recuperationCommande and then resetCommande to empty the slot. desactiverListeLettres makes used
 * letter buttons invisible and unclickable, and the two click handlers show or hide the keyboard
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Security;
using UnityEngine.EventSystems;

public class SystemSaisiPartage : MonoBehaviour
{

    public GameObject ensembleVisible;

    public GameObject boutonClavier;

    public GameObject supportBoutonLettre;

    public RectTransform rectTransformScrollBoutonLettre;
    public GridLayoutGroup gridLayoutGroupBoutonLettre;

    public string commandeLettre = "";

    /// <summary>
    /// Set by a backspace and cleared by any letter or by resetCommande. A backspace also empties
    /// commandeLettre, so the two never hold a command at the same time.
    /// </summary>
    public bool retourArriereSelectionne;

    const bool qwerty = true;




    /// <summary>
    /// Starts with the keyboard panel and its button hidden and no pending command.
    /// </summary>
    private void Awake()
    {
        if(ensembleVisible != null)
            ensembleVisible.SetActive(false);
        if (boutonClavier != null)
            boutonClavier.SetActive(false);

        commandeLettre = "";
    }

    void Start()
    {
        // Sizes the grid cells so that 26 letter buttons fit the scroll view.
        gridLayoutGroupBoutonLettre.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollBoutonLettre, gridLayoutGroupBoutonLettre, 26, true);
    }

    /// <summary>
    /// Physical keys are read by position: A and Q are swapped, W and Z are swapped, and the
    /// semicolon or colon key gives M. This yields the letters printed at those places on an AZERTY
    /// layout. The checks are independent, so with several keys down in one frame the last match
    /// wins. For example, A and B together leave "B", and B with Backspace leaves an empty letter
    /// and the backspace flag set.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            appliquerBoutonLettre("Q");
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            appliquerBoutonLettre("B");
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            appliquerBoutonLettre("C");
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            appliquerBoutonLettre("D");
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            appliquerBoutonLettre("E");
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            appliquerBoutonLettre("F");
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            appliquerBoutonLettre("G");
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            appliquerBoutonLettre("H");
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            appliquerBoutonLettre("I");
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            appliquerBoutonLettre("J");
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            appliquerBoutonLettre("K");
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            appliquerBoutonLettre("L");
        }

        if (Input.GetKeyDown(KeyCode.Colon) || Input.GetKeyDown(KeyCode.Semicolon))
        {
            appliquerBoutonLettre("M");
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            appliquerBoutonLettre("N");
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            appliquerBoutonLettre("O");
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            appliquerBoutonLettre("P");
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            appliquerBoutonLettre("A");
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            appliquerBoutonLettre("R");
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            appliquerBoutonLettre("S");
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            appliquerBoutonLettre("T");
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            appliquerBoutonLettre("U");
        }

        if (Input.GetKeyDown(KeyCode.V))
        {
            appliquerBoutonLettre("V");
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            appliquerBoutonLettre("Z");
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            appliquerBoutonLettre("X");
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            appliquerBoutonLettre("Y");
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            appliquerBoutonLettre("W");
        }

        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            retourEnArriere();
        }
    }

    /// <summary>
    /// On-screen buttons go through one of these two entry points. Each acts only on its own side
    /// of the WebGL check, so the other one does nothing.
    /// </summary>
    public void appuieBoutonLettre(string inLettre)
    {
        if (!PlateformeUtilise.isWebGL())
        {
            appliquerBoutonLettre(inLettre);
        }
    }

    public void appuieBoutonLettreWebGL(string inLettre)
    {
        if (PlateformeUtilise.isWebGL())
        {
            appliquerBoutonLettre(inLettre);
        }
    }

    void appliquerBoutonLettre(string inLettre)
    {
        // While a question is being reviewed, letters and backspace are ignored.
        if (!Score.revoirLaQuestion)
        {
            // Only the latest letter is kept, so a letter not read before the next one arrives is
            // lost.
            commandeLettre = inLettre;
            retourArriereSelectionne = false;
        }
    }

    public void retourEnArriere()
    {
        if (!Score.revoirLaQuestion)
        {
            retourArriereSelectionne = true;
            commandeLettre = "";
        }
    }

    public string recuperationCommande()
    {
        return commandeLettre;
    }

    public void resetCommande()
    {
        commandeLettre = "";
        retourArriereSelectionne = false;
    }

    /// <summary>
    /// Compares each active button's child Text with the list, case-sensitively, so "A" does not
    /// match "a". A matching button gets a transparent label and background and loses its
    /// EventTrigger, so clicks no longer reach it. It stays active, so the grid keeps its slot.
    /// </summary>
    public void desactiverListeLettres(List<string> inListLettres)
    {
        foreach (Transform transLettre in supportBoutonLettre.transform)
        {
            if (transLettre.gameObject.activeSelf)
            {
                if (inListLettres.Contains(transLettre.Find("Text").GetComponent<Text>().text))
                {
                    transLettre.Find("Text").GetComponent<Text>().color = Color.clear;
                    transLettre.GetComponent<Image>().color = Color.clear;
                    Destroy(transLettre.GetComponent<EventTrigger>());
                }
            }
        }
    }

    /// <summary>
    /// Shows the panel; both this handler and clicFermerClavier leave boutonClavier hidden.
    /// </summary>
    public void clicAfficherClavier()
    {
        if (ensembleVisible != null)
            ensembleVisible.SetActive(true);
        if (boutonClavier != null)
            boutonClavier.SetActive(false);
    }

    public void clicFermerClavier()
    {
        if (ensembleVisible != null)
            ensembleVisible.SetActive(false);
        if (boutonClavier != null)
            boutonClavier.SetActive(false);
    }
}
