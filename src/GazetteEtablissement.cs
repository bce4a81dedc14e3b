using System;
using System.Collections.Generic;

/// <summary>
/// Gazette personnalisée par un établissement (table gazette_etablissement) à partir d'une gazette
/// Pelradex : son nom et son logo, ses pages d'articles, et les doubles pages de l'édition Pelradex
/// qu'il a retirées.
/// </summary>
[Serializable]
public class GazetteEtablissement
{
    public int ID;
    public int IDetablissement;
    public int IDgazettePelradex;

    public string nomEtablissement;
    public string logoEtablissement;    // nom de l'image dans le répertoire de l'établissement
    public bool isFondBlancImage;

    public List<PageGE> listePages;
    public List<int> listIndexPagesSupprimees;   // index dans GazetteEditable.listApres

    public static List<GazetteEtablissement> listPreCharge = new List<GazetteEtablissement>();
    public static GazetteEtablissement gazetteEnEdition;

    public GazetteEtablissement()
    {
        ID = -1;
        IDetablissement = -1;
        IDgazettePelradex = -1;
        nomEtablissement = "";
        logoEtablissement = "";
        isFondBlancImage = true;
        listePages = new List<PageGE>();
        listIndexPagesSupprimees = new List<int>();
    }

    /// <summary>
    /// Répertoire du serveur (depuis InfoGeneral.adresseServer) des images et logos de
    /// l'établissement connecté. Ex. établissement 12 : "GazetteEditable/DocumentEtablissement/etablissement12/".
    /// </summary>
    public static string recupRepertoireEnregistrementEtablissement()
    {
        return "GazetteEditable/DocumentEtablissement/etablissement" + Etablissement.etablissementActuel.ID.ToString() + "/";
    }

    /// <summary>
    /// Répertoire du serveur des PDF personnalisés de l'établissement connecté.
    /// </summary>
    public static string recupRepertoireEnregistrementPDFPersonnaliseEtablissement()
    {
        return recupRepertoireEnregistrementEtablissement() + "PDFpersonnalise/";
    }

    /// <summary>
    /// Répertoire du serveur où le PDF de cette gazette (gazetteEtablissement.pdf) est créé. Ex.
    /// établissement 12, gazette Pelradex 5 : "GazetteEditable/DocumentEtablissement/etablissement12/gazette5/".
    /// </summary>
    public string recupRepertoireEnregistrementGazetteActuel()
    {
        return "GazetteEditable/DocumentEtablissement/etablissement" + IDetablissement.ToString() + "/gazette" + IDgazettePelradex.ToString() + "/";
    }
}
