/*
 * A serializable quote request holding contact details, the requested animation and jukebox
 * durations in months, an equipment flag and a closed flag. It also holds a static preloaded list
 * and fixed prices suffixed HT.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Devis
{
	public int ID = -1;
    public int idTicket = -1;
    public string prenom = "";
    public string nom = "";
    public string etablissement = "";
    public string ville = "";
    public string email = "";
    public string telephone = "";
    public string autreinfo = "";
    public string notesPelradex = "";
    public int nbMoisAnimation;
    public int nbMoisJukeBox;
    public bool checkMateriel;
    public string dateDemande;
    public bool ferme;

    /// <summary>
    /// Resets the same defaults as the field initializers; notesPelradex keeps its initializer
    /// value "".
    /// </summary>
    public Devis()
    {
        ID =			-1;
        idTicket =		-1;
        prenom =		"";
        nom =			"";
        etablissement = "";
        ville =			"";
        email =			"";
        telephone =		"";
        autreinfo =		"";
        nbMoisAnimation = 0;
        nbMoisJukeBox = 0;
        checkMateriel = false;

        dateDemande = "";
        ferme = false;
}

    public static List<Devis> listPreCharge = new List<Devis>();

    public const int prix12moisAnimationHT = 570;
    public const int prix24moisAnimationHT = 990;

    public const int prix12moisJukeBoxHT = 300;
    public const int prix24moisJukeBoxHT = 550;

    /// <summary>
    /// Combined prices are below the sum of the separate ones: for 12 months, 570 + 300 = 870
    /// against 690, and for 24 months, 990 + 550 = 1540 against 1290.
    /// </summary>
    public const int prix12moisAnimationEtJukeBoxHT = 690;
    public const int prix24moisAnimationEtJukeBoxHT = 1290;

    public const int prixPackMaterielHT = 440;

}
