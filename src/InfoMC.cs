using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// classe contenant les variables de connexion des utlisateurs
/// </summary>
public class InfoMC {
	//Objets static pour le déroulement du programme
    public static string retourServer;
	public static Groupement GROUPEMENT;
	public static Departement DEPARTEMENT;
	public static Ville VILLE;
	public static Region REGION;
    public static Pays PAYS;
	public static TypeCategorie TYPECATEGORIE;
	public static TypEtablissement TYPETABLISSEMENT;
    public static Sprite imageGroupementActuel;

	public const int nbMaxUtilisateurDansEtablissement = 1000;

    public static bool ajouterEtablissement = true;
    public static bool ajouterGroupeJuridique = true;

    //Sert a récupérer toutes les saisies à contrôler afin de savoir si le formulaire et rempli correctement, comme ça, on est plus besoin de modifier le script pour ajouter un contrôle.
    public static List<ControleSaisie> listDeSaisie = new List<ControleSaisie>();

    //Sert à afficher la mention "Veuillez Choisir" dans les combos box.
    public static string veuillezchoisir = " Veuillez choisir";
    public static string emailExistDeja = "";
    public static string myScene = "";

    //Id OU Code sert à récupérer l'id ou le code postal dans les listes déroulantes.
    public static int IdOuCode = 0;
    //Liste pour remplir les listes déroulantes. (ListBox)
    public static List<string> ListRegion = new List<string>();
    public static List<string> ListDepartement = new List<string>();
    public static List<string> ListVille = new List<string>();
    public static List<string> ListTypetablissement = new List<string>();
    public static List<string> ListTypecategorie = new List<string>();
    public static List<string> ListGroupement = new List<string>();
    public static List<string> ListEtablissement = new List<string>();
    public static List<string> ListPays = new List<string>();

    //Liste pour remplir les listes d'autocompléction.
    public static List<string> ListUtilisateur = new List<string>();

    //La classe pour le Module Contrôle des saisies (contrôle des champs)
    public static Mc_CtrlSaisies CONTROLE_SAISIE = new Mc_CtrlSaisies();

    //Etablissement
    public static Etablissement ETABLISSEMENT = null;

    //Nombre de lits idem bornes, pour le nombre de lits de l'établissement
    public static int nombreDeLitsChoisi= 0;

    //Savoir si le logiciel utilisateur a perdu sa connexion avec l'internet.
    public static bool sessionHorsLigne = false;

    #region animation
    public const string nomTableUtilisateur = "utilisateur";

    //Location SERVEUR Modifier les urls de serveurs.
    public const string localisationScriptModuleDeConnexion = "ModuleDeConnexion/scriptPhp/";
    public const string localisationImagesModuleDeConnexion = "ModuleDeConnexion/images/";

    //Quand on charge l'image on met le chemin d'accès seulement.
    public const string cheminAccesImagesModuleDeConnexion = "ModuleDeConnexion/images/";

    // /Accés au script php



    public const string scriptconnectUtilisateurBDDphp = "ModuleDeConnexion/scriptPhp/connectUtilisateurBDD.php";
    public const string scriptReinitMdpUtilisateurBDDphp = "ModuleDeConnexion/scriptPhp/reinitMdpUtilisateurBDD.php";
    public const string scriptPremierMdpBienvenueBDDphp = "ModuleDeConnexion/scriptPhp/premierMdpBienvenueBDD.php";
    public const string scriptModifierMdpUtilisateurBDDphp = "ModuleDeConnexion/scriptPhp/modifierMdpUtilisateurBDD.php";
    public const string scriptAjouterUtilisateurBDDphp = "ModuleDeConnexion/scriptPhp/ajoutUtilisateurBDD.php";
    public const string scriptModifierUtilisateurBDDphp = "ModuleDeConnexion/scriptPhp/modifierUtilisateurBDD.php";
    public const string scriptLireListUtilisateurBDDphp = "ModuleDeConnexion/scriptPhp/recupererListUtilisateur.php";
    public const string scriptLireListVsCodePostalBDDphp = "ModuleDeConnexion/scriptPhp/recupererListVsCodePostal.php";
    public const string scriptLireListVsDepartementBDDphp = "ModuleDeConnexion/scriptPhp/recupererListVsDepartement.php";
    public const string scriptRecupUtilisateurVsEmailBDDphp = "ModuleDeConnexion/scriptPhp/recupererUtilisateurVsEmail.php";
    public const string scriptLireListVsIdEtablissementBDDphp = "ModuleDeConnexion/scriptPhp/recupererListVsIdEtablissement.php";
    public const string scriptRecupListObjetUnitBDDphp = "ModuleDeConnexion/scriptPhp/recupListObjetUnitBDD.php";
    public const string scriptRecupObjetUnitBDDphp = "ModuleDeConnexion/scriptPhp/recupObjetUnitBDD.php";
    public const string scriptAjoutModifEtablissementBDDphp = "ModuleDeConnexion/scriptPhp/ajoutModifEtablissementBDD.php";
    public const string scriptAjoutModifGroupementBDDphp = "ModuleDeConnexion/scriptPhp/ajoutModifGroupementBDD.php";
    public const string scriptRecupDateServeur = "ModuleDeConnexion/scriptPhp/recupDateServeur.php";
    public const string scriptDateEcheanceCompteEssai = "ModuleDeConnexion/scriptPhp/inscriptionDateEcheanceCompteEssaiBDD.php";

    public const string scriptRecupListUtilisationAnimationVsListUtilisateur = "ModuleDeConnexion/scriptPhp/recupListUtilisationAnimationVsListUtilisateurBDD.php";
    public const string scriptRecupListAnimationVsIdUtilisateur= "ModuleDeConnexion/scriptPhp/recupListAnimationVsIdUtilisateurBDD.php";

    public const string nomTableDepartement = "departement";
    public const string nomTableVille = "ville";
    public const string nomTableRegion = "region";
    public const string nomTablePays = "pays";
    public const string nomTableTypeCategorie = "type_categorie";
    public const string nomTableTypEtablissement = "type_etablissement";
    public const string nomTableGroupement = "groupement";
    public const string nomTableEtablissement = "etablissement";

    public const string nomTableMAJ = "mise_a_jour";
    public const string repertoireImageVlogiciel = "upload/Image/VersionLogiciel/";

    public const string nomTableUtilisationAnimation = "utilisation_animation";
    public const string nomTableProblemeAnimation = "probleme_animation";

    public const string nomInstalleurPelradex = "installeurPelradex_BornePELRADEX.exe";

    /// <summary>
    /// Le nom de la version du logiciel pour l'afficher (ne pas toucher pour la mise à jour du logiciel pour le client utilisateur)
    /// </summary>
    public const string nomVersion = "Pelradex 9.13.8";

    /// <summary>
    /// Integer build number, kept apart from the display name in nomVersion.
    /// </summary>
    public const int versionLogiciel = 100;


    public const string dateDerniereVersion = "14/09/2024";

    public static MiseAJour miseAjourTelechargee = new MiseAJour();

    public static string nomRepertoireMAJ = "/MiseAjour";
    #endregion

    /// <summary>
    /// Permet de convertir€ en double
    /// </summary>
    /// <param name="euro"></param>
    /// <returns></returns>
    public static double convertirEuroEnDouble(string euro)
    {

        // Starting from "0" makes text with no digits convert to 0 instead of throwing.
        string conv = "0";
        foreach (char c in euro)
        {
            // Only digits and the comma are kept, so "1 234,50 €" becomes "01234,50" and reads as
            // 1234.5 under fr-FR. A minus sign is dropped, and a point is discarded rather than
            // read as a decimal separator.
            if (char.IsNumber(c) == true || c.ToString() == ",")
            {
                conv += c.ToString();
            }
        }

        // Uses the current culture, which Start sets to fr-FR, so the comma is read as the decimal
        // separator.
        return System.Convert.ToDouble(conv);
    }

    /// <summary>
    /// Takes the last space-separated token after removing brackets, e.g. "PARIS (75001)" gives
    /// 75001; the placeholder gives 0. A last token that is not a number makes the call throw.
    /// </summary>
    public static int retirerIdOuCode(string maSelection)
    {
        int myIdOuCode = 0;
        if (maSelection != veuillezchoisir)
        {
            string[] myIdOuCodes = maSelection.Replace("(", "").Replace(")", "").Trim().Split(' ');
            int myCourrant = myIdOuCodes.Length - 1;
            myIdOuCode = Convert.ToInt32(myIdOuCodes[myCourrant]);
        }
        return myIdOuCode;
    }

    public static string retirerLibelle(string maSelection)
    {
        int myIdOuCode = retirerIdOuCode(maSelection);
        // Removes "(id)" to leave the label, e.g. "PARIS (75001)" gives "PARIS".
        return maSelection.Replace("(" + myIdOuCode.ToString() + ")",  "").Trim();
    }
}
