// CGS_balafon
// script de gestion des CGS en local et en liaison bdd


using System.Collections.Generic;
using UnityEngine;


// classe pour un CGS en particulier
[System.Serializable]
public class CGS 
{
    public int ID = -1;
    public string nom = "";
    public string lienPDF = "";
    public bool actif = true;
    /// <summary>
    /// One string per page. The page count shown in the list is its Count.
    /// </summary>
    public List<string> listPages = new List<string>();

    public const string messageProblemRecupCGS = "Problème de récupération des CGS. Veuillez redémarrer Pelradex.";

    // liste des CGS précharger
    public static List<CGS> listPreCharge = new List<CGS>();

    // le dernier CGS actif chargé en mémoire
    public static CGS dernierActif = null;

    public int version = 0;


    /// <summary>
    /// CGS is not a MonoBehaviour, so Unity never calls Start or Update here.
    /// </summary>
    void Start()
    {
        
    } // fin de la fonction Start

    void Update()
    {
        
    } // fin de la fonction Update
} // fin de la class CGS_balafon
