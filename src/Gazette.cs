/*
 * Serializable record of one gazette, converted to and from JSON by the two scenes, plus a static
 * cache, listPreCharge, that the list scene fills and that is searched by ID. The constructor
 * gives ID -1, today's date, empty text fields and both flags on. An in-place sort reorders a list
 * by publication date by swapping adjacent entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Gazette
{
    public static List<Gazette> listPreCharge= new List<Gazette>();

    public GazetteEditable gazetteEditable;

    public int ID  = -1                     ;
    public string nom                       ;
    public string description               ;
    public string numero                    ;
    public string lienIcone                 ;
    public DateFiltre dateParution          ;
    public bool estActif                    ;
    public bool estPublic                   ;
    public string document                  ;
    

    public Gazette()
    {
        ID = -1;
        nom = "Gazette" ;
        description = "" ;
        numero = "" ;
        lienIcone = "" ;
        dateParution = new DateFiltre();
        dateParution.jour = System.DateTime.Today.Day; ;
        dateParution.mois = System.DateTime.Today.Month; ;
        dateParution.annee = System.DateTime.Today.Year; ;
        document = "";
        estActif = true;
        estPublic = true;
    }

    public static void classerPlusAuMoinsRecent(List<Gazette> inListGazette)
    {
        // An adjacent swap step: when the helper flags the pair (previous, current), the two trade
        // places and the pointer steps back to recheck the earlier pair. Lists of zero or one
        // entry leave the loop at once.
        int pointeur = 1;
        while(pointeur < inListGazette.Count)
        {
            if (precedantPlusVieux(inListGazette, pointeur))
            {
                // Inserting a copy before the previous entry shifts everything right, so the
                // original current entry now sits at pointeur + 1 and is removed there, which
                // amounts to a swap.
                inListGazette.Insert(pointeur - 1, inListGazette[pointeur]);
                inListGazette.RemoveAt(pointeur + 1);
                // At pointer 1 there is no earlier pair, so the pointer stays at 1 and the same
                // pair is tested again.
                if (pointeur > 1)
                {
                    pointeur--;
                }
            }
            else
            {
                pointeur++;
            }
        }
    }
    private static bool precedantPlusVieux(List<Gazette> inListGazette, int inPointer)
    {
        return DateFiltre.date1StrictementPlusAncienne(inListGazette[inPointer-1].dateParution, inListGazette[inPointer].dateParution);
    }

    public string recupRepertoireGazetteEditable()
    {
        // The folder name is built from the ID, so an unsaved gazette with ID -1 maps to
        // "gazette-1".
        return "GazetteEditable/DocumentGazetteEditable/gazette" + ID.ToString();
    }

    public static Gazette recupDansListePreCharge( int inIdGazette)
    {
        // Linear search returning the first match; null when the ID is absent or the cache has not
        // been filled.
        for (int pointeur = 0; pointeur < listPreCharge.Count; pointeur++)
        {
            if (listPreCharge[pointeur].ID == inIdGazette)
            {
                return listPreCharge[pointeur];
            }
        }
        return null;
    }
}
