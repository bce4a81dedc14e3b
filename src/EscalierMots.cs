/*
 * Holds one list of words; the two static counts are shared by every instance.
 */
using System.Collections.Generic;

public class EscalierMots
{
    public List<string> listMots = new List<string>();

    public static int nbMotsListe = 6;

    public static int nbLettreMotDepart = 2;

    public EscalierMots()
    {
        listMots = new List<string>();
    }
}
