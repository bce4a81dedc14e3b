/*
 * Holds a time of day as separate hour, minute and second fields that Unity can serialize. Static
 * helpers copy a time, compare two times and count the minutes between them, and an instance
 * method subtracts minutes in place.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HeureFiltre
{
    public int heure;//en 24h
    public int minute;
    public int seconde;


   
    public HeureFiltre()
    {
        heure = 0;
        minute = 0;
        seconde = 0;
    }
    public HeureFiltre(int inHeure , int inMinute , int inSecond)
    {
        heure = inHeure;
        minute = inMinute;
        seconde = inSecond;
    }
  

    /// <summary>
    /// Copies field by field, so later changes to the copy, such as soustraireNbMinute, leave the
    /// source untouched.
    /// </summary>
    public static HeureFiltre copierHeure(HeureFiltre inHeure)
    {
        HeureFiltre nouvelleHeure = new HeureFiltre();

        nouvelleHeure.heure = inHeure.heure;
        nouvelleHeure.minute = inHeure.minute;
        nouvelleHeure.seconde = inHeure.seconde;

        return nouvelleHeure;
    }

    public int recupEnSecondEntier()
    {
        return heure * 3600 + minute * 60 + seconde;
    }

    public string recupEnTexte()
    {
        return this.heure + " : " + this.minute + " : " + this.seconde;
    }

    public static bool verifHeureEgale(HeureFiltre inHeure1  , HeureFiltre inHeure2)
    {
        if(inHeure1.heure == inHeure2.heure && inHeure1.minute == inHeure2.minute && inHeure1.seconde == inHeure2.seconde)
        {
            return true;
        }

        return false;
    }

    public static bool verifHeure1AvantHeure2(HeureFiltre inHeure1, HeureFiltre inHeure2)
    {
        // Compares hour first, then minute, then second; equal times give false.
        if(inHeure1.heure < inHeure2.heure || (inHeure1.heure == inHeure2.heure && inHeure1.minute < inHeure2.minute) || (inHeure1.heure == inHeure2.heure && inHeure1.minute == inHeure2.minute && inHeure1.seconde < inHeure2.seconde))
        {
            return true;
        }

        return false;
    }
    
    public static int nbMinutesEntreHeures(HeureFiltre inHeure1  , HeureFiltre inHeure2)
    {
        if (inHeure1 == null  || inHeure2 == null)
            return 0;

        // Seconds are ignored and the sign follows the order of the times: 9:50 to 11:10 gives 120
        // - 40 = 80.
        return ((inHeure2.heure -  inHeure1.heure) * 60) + (inHeure2.minute -  inHeure1.minute);
    }


    public void soustraireNbMinute(int inNbMinutesAsoustraire)
    {
        // Math.Abs makes a negative argument subtract as well.
        this.minute = this.minute - Math.Abs(inNbMinutesAsoustraire);

        // Each pass borrows one hour: 10:05 minus 70 gives minute -65, then 9 h -5, then 8:55.
        while (this.minute < 0)
        {
            this.heure--;
            this.minute = this.minute + 60;
        }
    }
}
