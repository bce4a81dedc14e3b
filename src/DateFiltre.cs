/*
 * Stores a calendar date as separate day, month and year integers, with 99/99/9999 marking an
 * unset or unreadable date. Instances start empty, come from an "annee/mois/jour" string or three
 * integers, or are filled with the current UTC day by mettreAaujourdhui, which the static
 * dateAujourdhui can override. Comparisons order dates by year, then month, then day, and the text
 * methods skip sentinel fields. Static helpers build dates relative to today and give approximate
 * day gaps.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;



//////////////////////////////////////////////////
/// Objet DateFiltre : gere les dates
/// Format texte lu par le constructeur : annee/mois/jour
//////////////////////////////////////////////////


[System.Serializable]
public class DateFiltre
{
    /// <summary>
    /// The sentinels 99, 99 and 9999 are what recupDateTexte, recupTexteToutesLettres and
    /// verifDateChoisi test for, so they must stay in step with those checks.
    /// </summary>
    public int jour = 99;//99 = date fausse
    public int mois = 99;//99 = date fausse
    public int annee = 9999;//9999 = date fausse


    /// <summary>
    /// Indexed by mois - 1, so only months 1 to 12 may read it; recupTexteToutesLettres checks that
    /// range first.
    /// </summary>
    public static string[] moisTexte = { "janvier", "février", "mars", "avril", "mai", "juin", "juillet", "août", "septembre", "octobre", "novembre", "décembre" };

    /// <summary>
    /// When verifDateChoisi accepts it, mettreAaujourdhui with no day offset copies this date
    /// instead of reading the clock.
    /// </summary>
    public static DateFiltre dateAujourdhui = null; // si null, la date du jour est la date systeme, sinon elle permet de simuler une autre date (pour les tests)



        public DateFiltre()
    {
        jour = 99;
        mois = 99;
        annee = 9999;
    }

    /// <summary>
    /// Fields are read in year/month/day order: "2024/03/15" gives jour 15, mois 3, annee 2024. A
    /// missing part or a non-numeric one throws inside the try, and the catch resets all three
    /// fields to the sentinel, so a half-parsed date never survives.
    /// </summary>
    public DateFiltre(string inDateString)
    {
        try
        {
            string[] datesDecompose = Regex.Split(inDateString, "/");
            jour = int.Parse(datesDecompose[2]);
            mois = int.Parse(datesDecompose[1]);
            annee = int.Parse(datesDecompose[0]);
        }
        catch (Exception)
        {
            jour = 99;
            mois = 99;
            annee = 9999;
        }
        
    }

    public DateFiltre(int inJour, int inMois, int inAnnee)
    {
        jour = inJour;
        mois = inMois;
        annee = inAnnee;
    }




    //////////////////////////////////////////////////
    ///  FONCTION STATIC
    //////////////////////////////////////////////////

    public static DateFiltre copierDate(DateFiltre inDate)
    {
        // A null input gives null rather than a sentinel date; otherwise the result is a separate
        // instance, so changing it leaves the source untouched.
        if (inDate == null)
        {
            return null;
        }

        DateFiltre outDate = new DateFiltre();
        outDate.jour = inDate.jour;
        outDate.mois = inDate.mois;
        outDate.annee = inDate.annee;

        return outDate;
    }


    /// <summary>
    /// True when inDate1 &lt;= this &lt;= inDate2 with both ends included: for 1/3 to 31/3/2024,
    /// both 1/3 and 31/3 pass while 29/2 and 1/4 fail. Neither bound may be null.
    /// </summary>
    public bool estEntre2datesInclus(DateFiltre inDate1, DateFiltre inDate2)
    {
        if (date1StrictementPlusAncienne(this, inDate1) == true)
        {
            return false;
        }

        if (date1PlusAncienneOuEgal(this, inDate2) == false)
        {
            return false;
        }

        return true;
    }


    //Pour comparer si la date 1 est supérieure ou égale à la date 2
    public static bool verifDateSuperieurOuEgale(DateFiltre inDate1, DateFiltre inDate2, bool inAvecJourMois = true)
    {
        //comparaison
        if (inAvecJourMois == false)
        {
            // Year-only mode: 2024 compared with 2024 or 2023 is true whatever the months and
            // days.
            if (inDate1.annee >= inDate2.annee)
            {
                return true;
            }
        }
        else
        {
            //annee
            if (inDate1.annee > inDate2.annee)
            {
                return true;
            }

            // On equal years the month decides; equal months fall through to the day, where
            // equality counts as true.
            if (inDate1.annee == inDate2.annee)
            {
                //mois
                if (inDate1.mois > inDate2.mois)
                {
                    return true;
                }

                if (inDate1.mois == inDate2.mois)
                {
                    //jour
                    if (inDate1.jour >= inDate2.jour)
                    {
                        return true;
                    }
                }
            }
        }


        return false;
    }




    //////////////////////////////////////////////////
    ///  FONCTION NON STATIC
    //////////////////////////////////////////////////



    //Afficher jour mois et/ou annee
    public string recupTexteToutesLettres(bool inAfficherAnnee = true, bool inAfficherJourMois = true)
    {
        // Builds French text such as "15 mars 2024". The day appears only when the month is valid
        // too, a month outside 1 to 12 drops both, and a 9999 year is left out; hiding the year
        // leaves a trailing space, as in "15 mars ".
        string outRecup = "";

        if (inAfficherJourMois == true)
        {
            if (mois >= 1 && mois <= 12)
            {
                if (jour >= 1 && jour <= 31)
                {
                    outRecup = jour.ToString() + " ";
                }

                outRecup = outRecup + moisTexte[mois - 1] + " ";
            }
        }


        if (inAfficherAnnee == true)
        {
            if (annee != 9999)
            {
                outRecup = outRecup + annee;
            }
        }


        return outRecup;
    }

    /// <summary>
    /// Packs the date into one integer: 15/3/2024 gives 20240315 with both flags, 2024 with year
    /// only, 315 with day and month only, and 0 with neither.
    /// </summary>
    public int recupEnEntier(bool inPrendAnnee = true, bool inPrendJourMois = true)
    {
        int outRecup = 0;

        if(inPrendAnnee == true && inPrendJourMois == false)
        {
            outRecup = outRecup+ annee;
        }
        else if (inPrendAnnee == true && inPrendJourMois == true)
        {
            outRecup = outRecup + annee * 10000;
        }

        if (inPrendJourMois == true)
        {
            outRecup = outRecup + (mois * 100 + jour);
        }

        return outRecup;
    }


    /// <summary>
    /// Two nulls count as equal and a single null as different; otherwise all three fields must
    /// match.
    /// </summary>
    public static bool verifDateEgale(DateFiltre inDate1, DateFiltre inDate2)
    {
        if(inDate1 == null && inDate2 == null)
        {
            return true;
        }

        if(inDate1 == null || inDate2 == null)
        {
            return false;
        }

        if(inDate1.annee == inDate2.annee && inDate1.mois == inDate2.mois && inDate1.jour == inDate2.jour)
        {
            return true;
        }

        return false;
    }

    //note : sans / : important à vérifier dans les balises XML !!!!
    public override string ToString()
    {
        // Day-month-year without zero padding, as "15-3-2024"; toStringBDD gives "2024-3-15".
        return jour.ToString() + "-" + mois.ToString() + "-" + annee.ToString();
    }

    public string toStringBDD()
    {
        return annee.ToString() + "-" + mois.ToString() + "-" + jour.ToString();
    }








    /// <summary>
    /// True as soon as any field differs; neither argument may be null, since no null check is
    /// made.
    /// </summary>
    public static bool differenceDate(DateFiltre inDateBase, DateFiltre inNouvelleDate)
    {
        if (inDateBase.jour != inNouvelleDate.jour)
        {
            return true;
        }

        if (inDateBase.mois != inNouvelleDate.mois)
        {
            return true;
        }

        if (inDateBase.annee != inNouvelleDate.annee)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Joins the non-sentinel fields with slashes: 5/3/2024 gives "05/03/2024", and an unset year
    /// leaves "05/03/". The "#,00" format pads to two digits.
    /// </summary>
    public string recupDateTexte()
    {
        string outRecup = "";
        if (jour != 99)
        {
            outRecup = outRecup + jour.ToString("#,00") + "/";
        }

        if (mois != 99)
        {
            outRecup = outRecup + mois.ToString("#,00") + "/";
        }

        if (annee != 9999)
        {
            outRecup = outRecup + annee;
        }

        return outRecup;
    }





    public void mettreAaujourdhui(double inNbJourAjoute = 0)
    {
        DateTime todaysDate = DateTime.UtcNow;

        // The clock is read in UTC, and only this zero-offset path honours the dateAujourdhui
        // override; any other offset adds days to the real UTC date.
        if (inNbJourAjoute == 0)
        {
            if (verifDateChoisi(DateFiltre.dateAujourdhui) == true)//la date actuelle peut etre remplacé pour des tests
            {
                jour = DateFiltre.dateAujourdhui.jour;
                mois = DateFiltre.dateAujourdhui.mois;
                annee = DateFiltre.dateAujourdhui.annee;
            }
            else
            {
                jour = todaysDate.Day;
                mois = todaysDate.Month;
                annee = todaysDate.Year;
            }
        }
        else
        {
            todaysDate = todaysDate.AddDays(inNbJourAjoute);

            jour = todaysDate.Day;
            mois = todaysDate.Month;
            annee = todaysDate.Year;
        }




    }

    public static string recupHorairePrecisTexte()
    {
        // Unpadded UTC time, so 09:05:07 gives "9h5m7".
        DateTime todaysDate = DateTime.UtcNow;
        return todaysDate.Hour.ToString() + "h" + todaysDate.Minute.ToString() + "m" + todaysDate.Second.ToString();
    }



    public static int recupHorairePrecisSecond()
    {
        // Seconds since UTC midnight, 0 to 86399: 01:02:03 gives 3723.
        DateTime todaysDate = DateTime.UtcNow;
        return todaysDate.Hour*3600 + todaysDate.Minute*60 + todaysDate.Second;
    }





    /// <summary>
    /// A date counts as chosen when it is non-null, differs from the sentinel in at least one field
    /// and has a year of 9000 or less.
    /// </summary>
    public static bool verifDateChoisi(DateFiltre inDate)
    {
        DateFiltre dateTest = new DateFiltre();

        if (inDate == null)
        {
            return false;
        }

        if(differenceDate(dateTest, inDate) == false)
        {
            return false;
        }

        if (inDate.annee > 9000)
        {
            return false;
        }

        return true;
    }









    /// <summary>
    /// Equal dates give false here, while date1PlusAncienneOuEgal, identical except for its final
    /// &lt;=, gives true.
    /// </summary>
    public static bool date1StrictementPlusAncienne(DateFiltre inDate1, DateFiltre inDate2)
    {
        if (inDate1.annee < inDate2.annee)
        {
            return true;
        }

        if (inDate1.annee == inDate2.annee)
        {
            if (inDate1.mois < inDate2.mois)
            {
                return true;
            }

            if (inDate1.mois == inDate2.mois)
            {
                if (inDate1.jour < inDate2.jour)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool date1PlusAncienneOuEgal(DateFiltre inDate1, DateFiltre inDate2)
    {
        if (inDate1.annee < inDate2.annee)
        {
            return true;
        }

        if (inDate1.annee == inDate2.annee)
        {
            if (inDate1.mois < inDate2.mois)
            {
                return true;
            }

            if (inDate1.mois == inDate2.mois)
            {
                if (inDate1.jour <= inDate2.jour)
                {
                    return true;
                }
            }
        }

        return false;
    }


    //////////////////////////////////////////////////
    ///  FONCTION STATIC POUR BIBLIO ANIMATION
    //////////////////////////////////////////////////


    public static DateFiltre definirDate1MoisPlusTard()
    {
        DateFiltre outRecup = new DateFiltre();
        // A non-zero offset skips the override, so this is 31 days after the UTC clock date even
        // when dateAujourdhui is set.
        outRecup.mettreAaujourdhui(31);
        return outRecup;
    }

    public static DateFiltre definirDate1SemainePlusTard()
    {
        DateFiltre outRecup = new DateFiltre();
        outRecup.mettreAaujourdhui(7);
        return outRecup;
    }

    /// <summary>
    /// Unlike the two helpers above, this starts from mettreAaujourdhui() so the override applies.
    /// Subtracting a span of -inJour days adds inJour: from 2/3/2024, -3 gives 28/2/2024 and 30
    /// gives 1/4/2024.
    /// </summary>
    public static DateFiltre definirDateVsDeltaJour(int inJour)
    {
        DateFiltre outRecup = new DateFiltre();
        outRecup.mettreAaujourdhui();
        DateTime date1 = new DateTime(outRecup.annee, outRecup.mois, outRecup.jour, 0, 0, 0);

        DateTime date2;
        date2 = date1.Subtract(new TimeSpan(-inJour, 0, 0, 0));

        outRecup.annee = date2.Year;
        outRecup.mois = date2.Month;
        outRecup.jour = date2.Day;

        return outRecup;

    }

    public static int jourDate1MoinDate2(DateFiltre inDate1, DateFiltre inDate2)
    {
        // Approximate gap in days, months counting as 30.5 days (truncated) and years as 365:
        // 15/3/2024 minus 1/1/2024 gives 14 + 61 + 0 = 75. Positive when inDate1 is later.
        int outCompare = (inDate1.jour - inDate2.jour) + (int)((inDate1.mois - inDate2.mois) * 30.5f) + ((inDate1.annee - inDate2.annee) * 365);
        return outCompare;
    }




    //renvoie le jour de la semaine : 0 = lundi ... 6 = dimanche
    public int recupJourSemaine()
    {
        // Fields outside the checked ranges skip the lookup and return 0, the value Monday also
        // gets.
        if (jour >= 1 && jour <= 31 && mois >= 1 && mois <= 12 && annee > 1900 && mois <= 2100)
        {
            DateTime date = new DateTime(annee, mois, jour);

            // Maps the Sunday-first DayOfWeek enum onto a Monday-first 0 to 6 scale.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:return 0;
                case DayOfWeek.Tuesday: return 1;
                case DayOfWeek.Wednesday:return 2;
                case DayOfWeek.Thursday:return 3;
                case DayOfWeek.Friday: return 4;
                case DayOfWeek.Saturday:return 5;
                case DayOfWeek.Sunday:return 6;
            }
        }

        return 0;

    }



   


}
