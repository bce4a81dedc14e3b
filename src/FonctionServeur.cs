using System.Net;
using System.Text;
using UnityEngine;

/// <summary>
/// Outils d'accès aux fichiers du serveur : taille et existence d'un fichier distant, nom de
/// fichier accepté par le serveur, proxy choisi par l'utilisateur (Mc_ConfigProxy).
/// </summary>
public class FonctionServeur : MonoBehaviour
{
    // Proxy et port saisis par l'utilisateur ; vides pour une connexion directe.
    public static string proxyChoisi = "";
    public static string portChoisi = "";

    //Permet de connaitre la taille en octets d'un fichier distant url (0 s'il n'existe pas)
    public static long getNbByteURL(string inUrl)
    {
        long nbByte = 0;
        if (inUrl != "")
        {
            var request = (HttpWebRequest)WebRequest.Create(inUrl);
            request.Method = "HEAD";
            if (proxyChoisi != "")
            {
                request.Proxy = new WebProxy(portChoisi != "" ? proxyChoisi + ":" + portChoisi : proxyChoisi);
            }
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.ContentLength > 0)
                    {
                        nbByte = response.ContentLength;
                    }
                }
            }
            catch (WebException e)
            {
                FonctionDebug.Log(e.ToString());
            }
        }
        return nbByte;
    }

    //Permet de savoir si un fichier distant url existe
    public static bool fichierExist(string inUrl)
    {
        return FonctionGeneral.fichierExist(inUrl);
    }

    //Retire d'un nom de fichier les accents et les caracteres que le serveur refuse (les espaces deviennent des _)
    public static string filtreMauvaisCharNomFichierServeur(string inNomFichier)
    {
        StringBuilder res = new StringBuilder();
        foreach (char c in inNomFichier.Normalize(NormalizationForm.FormD))
        {
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_')
            {
                res.Append(c);
            }
            else if (c == ' ')
            {
                res.Append('_');
            }
        }
        return res.ToString();
    }
}
