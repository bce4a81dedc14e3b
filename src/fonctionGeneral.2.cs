using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO.Compression;
using UnityEngine.SceneManagement;
using System.Text;
using UnityEngine.UI;
using System.Runtime.Serialization;
using System.Globalization;


// Fonction générale réutilisée plusieurs fois dans le projet
 
 
 
public class fonctionGeneral : MonoBehaviour
{
    public static string lettresAcceptees = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public static string lettresAccepteesVoyelles = "AEIOUY";
 
    /// <summary>
    /// Deep copy through binary serialization; the copy shares no references with the source. A
    /// non-serializable type is only logged here, so the Serialize call below then throws.
    /// </summary>
    public static T Clone<T>(T source)
    {
        // Determine if the type is serializable
        if (!typeof(T).IsSerializable)
        {
           FonctionDebug.Log("Clone: The type must be serializable.");
        }
        // Don't serialize a null object, simply return the default for that object
        if (System.Object.ReferenceEquals(source, null))
        {
           return default(T);
        }
        
        IFormatter Formatter = new BinaryFormatter();//Assign new BinaryFormatter to IFormatter(will be able to reference it later)
        Stream Stream = new MemoryStream();//Assign new MemoryStream to Stream(will be able to reference it later)
        using (Stream)//Stream can now be called within the scope of .....
        {
            /*Makes a copy of the source object and saves it to a memory stream? (Serialize is just another word for save)
             * Otherwise the source object itself is saved(serialized) to a memory stream if this step were skiped*/
           Formatter.Serialize(Stream, source);
           Stream.Seek(0, SeekOrigin.Begin); /*Set the current position to the beginning of the stream  why? if it isn't set to the beginning of the stream
                                             the object thats being copied(target) would be inserted into the
                                                  end of the stream instead of the beginning*/


           return (T)Formatter.Deserialize(Stream);
           /*read the array from the beginning, deserialize it into an object of the specifized type, and cast it...
            * to the specified type(T) which is target variable type*/
        }
    }
 
 
    /// <summary>
    /// Looks up the public instance field named "ID" by reflection and returns the first non-null
    /// element whose ID equals inId, or null if none matches. T must declare an int field called
    /// ID, otherwise nothing is ever found.
    /// </summary>
    public static T recupDansListAvecId<T>(int inId, List<T> inList) where T : class
    {
        for (int i = 0; i < inList.Count; i++)
        {
            if (inList[i] != null)
            {
                FieldInfo field = typeof(T).GetField("ID", BindingFlags.Instance | BindingFlags.Public);
                if (field != null && (int)field.GetValue(inList[i]) == inId)
                {
                    return inList[i];
                }
            }
        }
        return null;
    }
  
 /// <summary>
 /// Replaces the first non-null element with the same ID, or appends inObjet if none has it. An ID
 /// of -1 leaves the list unchanged. T must have a public int field "ID", because field is used
 /// here without a null check.
 /// </summary>
 public static void ajoutModifObjetDansListVsId<T>(T inObjet, List<T> inList) where T : class
    {
        FieldInfo field = typeof(T).GetField("ID", BindingFlags.Instance | BindingFlags.Public);
        int idObjet = (int)field.GetValue(inObjet);
        if (idObjet != -1)
        {
            
            bool objetModifier = false;
            for (int i = 0; i < inList.Count; i++)
            {
                if (inList[i] != null)
                {
                    if ((int)field.GetValue(inList[i]) == idObjet)
                    {
                        inList[i] = inObjet;
                        objetModifier = true;
                        break;
                    }
                }
            }

            // Only reached when no existing element carried this ID, so the list never holds the
            // same ID twice through this method.
            if (objetModifier == false)
            {
                inList.Add(inObjet);
            }

        }
    }
 
 
 
    public static List<T> convertirTableauEnListe<T>(T[] inTableau)
    {
        List<T> tmpList = new List<T>();
        for (int i = 0; i < inTableau.Length; i++)
        {
            tmpList.Add(inTableau[i]);
        }

        return tmpList;
    }


    // Recuperer le contenu texte d'un fichier
    public static T lireObjetFichierTexte<T>(string inCheminFichier)
    {
        try
        {
            byte[] data = File.ReadAllBytes(inCheminFichier);
            string decryptData = Cryptage.DecryptStringFromBytes(data, Cryptage.Key, Cryptage.IV);
            return JsonUtility.FromJson<T>(decryptData);
        }
        catch (Exception e)
        {
            FonctionDebug.Log("PROBLEME recup JSON PC : " + e.Message);
            return default(T);
        }
    }

    /// <summary>
    /// Closes the current activity. Stats and usage history are saved first, then the scene state
    /// and sound clips are cleared, and only then is the next screen loaded.
    /// </summary>
    public static void QuitterJeuEnCours()
    {
        ChargementEnJeu.majHeureEtEnregistrementStat();
        HistoriqueUtilisation.dernierHistorique.majHistoriqueAvecUtilisation(ChargementEnJeu.utilisationAnimation);

        SceneController.actualSceneName = "";
        ChargementEnJeu.nomRepertoirePJ = "";
        DiffuseurSonAppli.nettoyageMemoireClip();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        Debug.Log(string.Format("Memory used: {0} MB", System.GC.GetTotalMemory(false) / (1024 * 1024)));
        // The return target is chosen in priority order: question rework or moderation, then an
        // explicit post-animation scene, then the question scene, then the navigation mode's home
        // scene, and finally the default space.
        if (OM_RefonteQuestion.moderationTexteEnCours || OM_RefonteQuestion.refonteQuestionEnCours)
        {
            SceneControllerLauncher.loadByName("OM_RefonteQuestion");
        }
        else if (ChargementEnJeu.nomSceneRetourApresAnimation != "")
        {
            SceneControllerLauncher.loadByName(ChargementEnJeu.nomSceneRetourApresAnimation);
        }
        else if (ChargementEnJeu.nomSceneRetourApresQuestion != "")
        {
            // Cas 2ieme à premiere depuis le menu alors on ferme la scene 1er scene chargée en vrai
            if (!ChargementEnJeu.playOneShot)
            {
                SceneControllerLauncher.loadByName(ChargementEnJeu.nomSceneRetourApresQuestion);
            }
            // cas ou on utilise le charger playone shot pour lancer les scenes
            else
            {
                SceneControllerLauncher.fermerDeuxiemeScene();
            }
        }
        else if (ModeApplication.isNavigation(Navigation.DANSE))
        {
            SceneManager.LoadScene("DW_EspaceAnimation");
        }
        else if (ModeApplication.isNavigation(Navigation.ROATEUR_MODELE))
        {
            SceneManager.LoadScene("RM_Accueil");
        }
        else if (ModeApplication.isNavigation(Navigation.JEUX_BORDS))
        {
            SceneManager.LoadScene("JB_Accueil");
        }
        else
        {
            SceneManager.LoadScene("Eu_EspaceAnimation");
        }
    }
    /// <summary>
    /// A sprite cut from an atlas is copied into its own texture. When the widths match, the whole
    /// texture is returned as is, not a copy, so changes to the result affect the sprite.
    /// </summary>
    public static Texture2D textureFromSprite(Sprite sprite)
    {
        // Only the width is compared, so a sprite as wide as its texture but shorter still returns
        // the full texture.
        if (sprite.rect.width != sprite.texture.width)
        {
            Texture2D newText = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                         (int)sprite.textureRect.y,
                                                         (int)sprite.textureRect.width,
                                                         (int)sprite.textureRect.height);
            newText.SetPixels(newColors);
            newText.Apply();
            return newText;
        }
        else
            return sprite.texture;
    }

    /// <summary>
    /// Fits the sprite's aspect ratio inside the image's RectTransform size, then adds the margin
    /// to both axes. Example: a 200x100 frame with a square sprite and margin 10 gives 110x110. A
    /// zero height in either gives an infinite or NaN ratio.
    /// </summary>
    public static Vector2 tailleCadre(Image inImage, float inTailleMarge)
    {
        Vector2 outDimension = new Vector2();
        Vector2 masqueDim = inImage.GetComponent<RectTransform>().sizeDelta;
        float dimRapport = masqueDim.x / masqueDim.y;
        float spriteRapport = inImage.sprite.rect.width / inImage.sprite.rect.height;

        if (dimRapport > spriteRapport)
        {
            outDimension.y = (masqueDim.y + inTailleMarge);
            outDimension.x = (masqueDim.y * spriteRapport + inTailleMarge);
        }
        else
        {
            outDimension.x = (masqueDim.x + inTailleMarge);
            outDimension.y = (masqueDim.x / spriteRapport + inTailleMarge);
        }
        return outDimension;
    }
    // Met en majuscule et enleve les accents
    public static string majusculeSansAccents(string text)
    {
        string normalizedText = text.ToUpper().Normalize(NormalizationForm.FormD);
        StringBuilder sb = new StringBuilder();

        foreach (char c in normalizedText)
        {
            UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory(c);
            if (category != UnicodeCategory.NonSpacingMark)
            {
                sb.Append(c);
            }
        }

        return sb.ToString().Normalize(NormalizationForm.FormC);
    }



    /// <summary>
    /// Same as lireObjetFichierTexte for unencrypted UTF-8 JSON, but exceptions reach the caller.
    /// </summary>
    public static T lireObjetFichierTexteSansCryptage<T>(string inCheminFichier)
    {
        byte[] data = File.ReadAllBytes(inCheminFichier);
        // Deserialisation json
        return JsonUtility.FromJson<T>(Encoding.UTF8.GetString(data));
    }

    /// <summary>
    /// Fisher–Yates shuffle done in place. The same list is returned, not a copy. Each call creates
    /// a new System.Random, so calls made very close together can repeat the same order.
    /// </summary>
    public static List<T> melangeList<T>(List<T> listToShuffle)
    {
        System.Random rng = new System.Random(); 
        int n = listToShuffle.Count;
        int valeurMelange;
        while (n > 1)
        {
            n--;
            valeurMelange = rng.Next(n+1);
            T value = listToShuffle[valeurMelange];
            listToShuffle[valeurMelange] = listToShuffle[n];
            listToShuffle[n] = value;
        }
        return listToShuffle;
    }

    /// <summary>
    /// True only if every character is A–Z once accents are removed. Spaces, digits and apostrophes
    /// fail. An empty word is valid.
    /// </summary>
    public static bool motValide(string inMot)
    {
        inMot = majusculeSansAccents(inMot);

        for (int i = 0; i < inMot.Length; i++)
        {
            if (!lettresAcceptees.Contains(inMot[i].ToString()))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Gives the index of the last separator (a non A–Z character other than an apostrophe) found
    /// before half of inNbMaxLettre. It returns inNbMaxLettre when the text is short or when the
    /// remainder after the break would still exceed half. The text is expected to be uppercase,
    /// since lowercase letters also count as separators. Example: "BONJOUR MONDE" with 20 gives 7.
    /// </summary>
    public static int calculPointPassageLigne(string inReponse, int inNbMaxLettre)
    {
        int nbmax = inNbMaxLettre;
        // on teste si le mot auquel le décale sur la deuxième ligne serait suppérieur à 1/2 du texte
        int derniereLettreTeste=0;
        if (inReponse.Length > inNbMaxLettre / 2)
        {
            for (int i = 0; i < inReponse.Length; i++)
            {
                if (i >= inNbMaxLettre / 2)
                {
                    // on s'assure que le reste du mot sur la deuxième ligne marche

                    if (inReponse.Length - 1 - derniereLettreTeste > inNbMaxLettre / 2)
                    {
                        FonctionDebug.Log("Deuxieme partie de reponse trop grande");
                        return inNbMaxLettre;
                    }
                    return derniereLettreTeste;
                }
                else
                {
                    if (!(fonctionGeneral.lettresAcceptees.Contains(inReponse[i].ToString())))
                    {
                        if (inReponse[i].ToString() != "'")
                        {
                            derniereLettreTeste = i;
                        }
                    }
                }
            }
        }
        return inNbMaxLettre;
    }

    /// <summary>
    /// Gives two break indices for text split over lines. Each entry starts at
    /// inNbMaxLigne*inNbMaxLettreParLigne, which means "no break". When the rest cannot fit on the
    /// last line, entry 0 is reset to that value.
    /// </summary>
    public static int[] calculPointPassageXLigne(string inReponse, int inNbMaxLettreParLigne,int inNbMaxLigne)
    {
        int[] outDonnee = { inNbMaxLigne * inNbMaxLettreParLigne, inNbMaxLigne * inNbMaxLettreParLigne };
        int derniereLettreDernierTokenTeste = 0;
        int avantDernierTokenTokenTeste = 0;
        int nbLettreCEptee = 0;

        if (inReponse.Length > inNbMaxLettreParLigne)
        {
            for (int i = 0; i < inReponse.Length; nbLettreCEptee++, i++)
            {
                if (nbLettreCEptee >= inNbMaxLettreParLigne)
                {
                    if (outDonnee[0] != inNbMaxLigne * inNbMaxLettreParLigne)
                    {
                        if (inReponse.Length - (derniereLettreDernierTokenTeste+1) <= inNbMaxLettreParLigne)
                        {
                            outDonnee[1] = derniereLettreDernierTokenTeste;
                            return outDonnee;
                        }
                        if (inReponse.Length - (avantDernierTokenTokenTeste + 1) <= inNbMaxLettreParLigne)
                        {
                            outDonnee[1] = avantDernierTokenTokenTeste;
                            return outDonnee;
                        }
                        else
                            FonctionDebug.Log("impossible de tout rentrer sur 3 lignes");
                        outDonnee[0] = inNbMaxLigne * inNbMaxLettreParLigne;
                        return outDonnee;
                    }
                    outDonnee[0] = derniereLettreDernierTokenTeste;
                    // Letters counted on the new line start after the first break, so the next
                    // limit is measured from there.
                    nbLettreCEptee = i - derniereLettreDernierTokenTeste;
                    derniereLettreDernierTokenTeste = 0;
                }

                if (!(fonctionGeneral.lettresAcceptees.Contains(inReponse[i].ToString())))
                {
                    if (inReponse[i].ToString() != "'")
                    {
                        
                        derniereLettreDernierTokenTeste = i;
                    }

                }

                // cas ou il y a une apostrophee est la lettre ajoutée fait mal au finding de poitns de passage
                if (inReponse[i].ToString() == "'")
                {
                    FonctionDebug.Log("Point de secours : " + i.ToString());
                    avantDernierTokenTokenTeste = i;
                }

            }
        }
        return outDonnee;
    }

    /// <summary>
    /// Formats seconds as minutes'seconds with two-digit seconds, e.g. 125 gives "2'05".
    /// </summary>
    public static string recupTempsMinuteApartirSeconde(int inNbSeconde)
    {
        return (inNbSeconde / 60).ToString() + "'" + (inNbSeconde % 60).ToString("#,00");
    }

    // Checker une connection internet dispo
    public static bool CheckForInternetConnection()
    {
        if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
        {
            FonctionDebug.Log("CHECK INTERNET: NOT OK");
            return false;
        }
        else
        {
            FonctionDebug.Log("CHECK INTERNET: OK");
            return true;
        }
    }
}
