/*
 * Gathers static helpers used across the app: joining lists with a fixed separator, turning arrays
 * of JSON strings into typed lists, reading and writing InputField, Toggle and day/month/year
 * fields, deep copying by binary serialization, sprite-to-texture extraction, a remote file check,
 * accent-insensitive text, memory and screen-mode helpers, and list cleanup. The methods keep no
 * state, and only the date helpers call other members here, through the InputField read and write
 * overloads. QuitterApplication is the one instance method, so a button can call it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using System.Globalization;
using System.Text;
using UnityEngine.Networking;
using UnityEngine.Events;

public class FonctionGeneral : MonoBehaviour
{

    ///INFO: convertit liste d'int en string avec une séparation spécifique
    public static string convertirListIntEnListString(List<int> inListInt)
    {
        // The separator "&ù&é&è&" goes only between items: [1,2,3] gives "1&ù&é&è&2&ù&é&è&3", a
        // single item gives just "1", and an empty list gives "".
        string res = "";
        if (inListInt.Count != 0)
        {
            res = inListInt[0].ToString();
            for (int i = 1; i < inListInt.Count; i++)
            {
                res = res + "&ù&é&è&" + inListInt[i].ToString();
            }
        }
        return res;
    }
    ///INFO: convertit liste de string en string avec une séparation spécifique
    public static string convertirListStringEnStringAvecSeparateur(List<string> inListString)
    {
        // Same joining as the int version, but on strings: ["a","b"] gives "a&ù&é&è&b".
        string res = "";
        if (inListString.Count != 0)
        {
            res = inListString[0];
            for (int i = 1; i < inListString.Count; i++)
            {
                res = res + "&ù&é&è&" + inListString[i];
            }
        }
        return res;
    }

    public static string regrouperList(List<string> inListString)
    {
        // Gives the same result as convertirListStringEnStringAvecSeparateur, with the same
        // separator and the same handling of one item or none.
        string res = "";
        if (inListString.Count != 0)
        {
            res = inListString[0];
            for (int i = 1; i < inListString.Count; i++)
            {
                res = res + "&ù&é&è&" + inListString[i];
            }
        }
        return res;
    }

    //Permet de recuperer une list d'objet à partir d'un tableau json
    public static List<T> recupListObjetApartirJson<T>(string[] inTableauJson)
    {
        List<T> listObjReturn = new List<T>();

        // A null or empty array returns an empty list rather than null.
        if (inTableauJson != null && inTableauJson.Length > 0)
        {
            for (int j = 0; j < inTableauJson.Length; j++)
            {
                // Each element is parsed on its own, so an invalid string is logged and skipped
                // while the rest are still added; the result can be shorter than the input.
                try
                {
                    T obj = JsonUtility.FromJson<T>(inTableauJson[j]);
                    listObjReturn.Add(obj);
                }
                catch (Exception)
                {
                    FonctionDebug.Log("JSON erreur : " + inTableauJson[j]);
                }
            }
        }
        return listObjReturn;
    }

    //Permet de recuperer d'un tableau Json une liste d'objet et excepté des objets qui ont un probleme
    public static bool tentativeEnregistrementJSONDansList<T>(string inNomObjet, string[] inTableauJSON, List<T> inListAremplir, DialogueModaleLauncher inDialog = null, PopupChargement inPopupChargement = null)
    {        
        // Holds the 1-based positions of strings that failed to parse, for the message shown to
        // team members.
        List<int> listErreur = new List<int>();
        int iNombreTotalJSON = 0;
        bool okRecuperation = true;
        // The target list is emptied first, so whatever the outcome it holds only what this call
        // parsed.
        inListAremplir.Clear();
        try
        {
            // Reading Length on a null array throws here, and the catch turns that into a false
            // result with an empty list.
            iNombreTotalJSON = inTableauJSON.Length;
        }
        catch (Exception e)
        {
            FonctionDebug.Log(e.ToString());
            okRecuperation = false;
        }

        if (okRecuperation)
        {            
            for (int i = 0; i < iNombreTotalJSON; i++)
            {
                try
                {
                    // Each string is parsed twice and only the second result is added; a throw
                    // from either call sends the index to the error list.
                    JsonUtility.FromJson<T>(inTableauJSON[i]);
                    inListAremplir.Add(JsonUtility.FromJson<T>(inTableauJSON[i]));
                }
                catch (Exception e)
                {
                    FonctionDebug.Log(e.ToString());
                    FonctionDebug.Log("JSON : " + inTableauJSON[i]);
                    // Stores i+1, so with three strings where the second is invalid the list holds
                    // 2 and the message ends with "2, ".
                    listErreur.Add(i+1);
                }
            }
            // The method fails only when nothing was parsed; a partial success still returns true.
            // On failure the loading popup is not closed here.
            if (inListAremplir.Count == 0)
            {                
                okRecuperation = false;
            }
            else if ((AccesAppli.membreEquipePelradex()) && listErreur.Count > 0)
            {
                if (inDialog!=null)
                {
                    string textErreur = "ATTENTION: Prévenir Pelradex que les objets '" + inNomObjet + "' suivants ont un problème: ";
                    for (int i = 0; i < listErreur.Count; i++)
                    {
                        textErreur = textErreur + listErreur[i].ToString() + ", ";
                    }
                    inDialog.Open(textErreur, delegate { });
                }
                if (inPopupChargement != null)
                {
                    inPopupChargement.ClosePanel();
                }
            }
            else
            {
                if (inPopupChargement != null)
                {
                    inPopupChargement.ClosePanel();
                }
            }

        }

        return okRecuperation;
    }

    //Lire saisiText
    public static string obtenirSaisiText(GameObject inGameObject)
    {
        // Looks on the object itself first, then in its children.
        if (inGameObject.GetComponent<InputField>() != null)
        {
            return inGameObject.GetComponent<InputField>().text;
        }
        else
        {
            return inGameObject.GetComponentInChildren<InputField>().text;
        }
    }

    //Lire saisiText
    public static string obtenirSaisiText(InputField inInputField)
    {
        return inInputField.text;
    }

    //ecrire saiti texte
    public static void ecrireSurSaisiText(GameObject inGameObject, int inText)
    {
        // Same lookup order as obtenirSaisiText; the number is written with ToString, so 7 becomes
        // "7" without zero padding.
        if (inGameObject.GetComponent<InputField>() != null)
        {
            inGameObject.GetComponent<InputField>().text = inText.ToString();
        }
        else
        {
            inGameObject.GetComponentInChildren<InputField>().text = inText.ToString();
        }
    }
    //ecrire saisi texte avec un string
    public static void ecrireSurSaisiText(InputField inInputField, string inText)
    {
        inInputField.text = inText;
    }
    //ecrire saisi texte avec un int
    public static void ecrireSurSaisiText(InputField inInputField, int inNombres)
    {
        inInputField.text = inNombres.ToString();
    }
    //Lire la valeur d'un toggle
    public static bool obtenirSaisiCheckBox(GameObject inGameObject)
    {
        // GetComponentInChildren checks the object itself before its descendants and uses the
        // first Toggle it finds.
        return inGameObject.GetComponentInChildren<Toggle>().isOn;
    }
    //Lire la valeur d'un toggle
    public static bool obtenirSaisiCheckBox(Toggle inToggle)
    {
        return inToggle.isOn;
    }
    //Ecrire la valeur du toggle
    public static void ecrireSaisiCheckBox(GameObject inGameObject, bool inValue)
    {
        inGameObject.GetComponentInChildren<Toggle>().isOn = inValue;
    }
    //Ecrire la valeur du toggle
    public static void ecrireSaisiCheckBox(Toggle inToggle, bool inValue)
    {
        inToggle.isOn = inValue;
    }
    //Lire la date des objets qui contiennt un champ jour, mois, annee
    public static DateFiltre lireSaisiDate(GameObject inObjetSaisiDate)
    {
        // Blank fields keep the defaults of a new DateFiltre, and those defaults then pass through
        // the same range checks as typed values.
        DateFiltre retour = new DateFiltre();
        if (obtenirSaisiText(inObjetSaisiDate.transform.Find("Jour").gameObject) != "")
        {
            // Text that is not a whole number in any field makes the whole date invalid and
            // returns null.
            if(!int.TryParse(obtenirSaisiText(inObjetSaisiDate.transform.Find("Jour").gameObject), out retour.jour))
            {
                return null;
            }
        }
        if (obtenirSaisiText(inObjetSaisiDate.transform.Find("Mois").gameObject) != "")
        {
            if(!int.TryParse(obtenirSaisiText(inObjetSaisiDate.transform.Find("Mois").gameObject), out retour.mois))
            {
                return null;
            }     
        }
        if (obtenirSaisiText(inObjetSaisiDate.transform.Find("Annee").gameObject) != "")
        {            
            if(!int.TryParse(obtenirSaisiText(inObjetSaisiDate.transform.Find("Annee").gameObject), out retour.annee))
            {
                return null;
            }
        }
        // Day must be 1 to 31 and month 1 to 12, and 99 is also accepted for either; the year has
        // no range check. The day is not checked against the month, so 31 with month 2 passes.
        if (retour.jour < 1 || retour.jour>31)
        {
            if (retour.jour != 99)
            {
                return null;
            }
        }
        if (retour.mois < 1 || retour.mois > 12)
        {
            if (retour.mois != 99)
            {
                return null;
            }
        }
       
        return retour;
    }

    public static void ecrireSaisiDate(GameObject inObjetSaisiDate, DateFiltre inDate)
    {

        // A new DateFiltre supplies the default values; any part equal to its default is not
        // written, so that field keeps whatever text it already had.
        DateFiltre inDateVide = new DateFiltre();
        if (inDate.jour != inDateVide.jour)
        {            
            ecrireSurSaisiText(inObjetSaisiDate.transform.Find("Jour").gameObject, inDate.jour);
        }
        if (inDate.mois != inDateVide.mois)
        {
            ecrireSurSaisiText(inObjetSaisiDate.transform.Find("Mois").gameObject, inDate.mois);
        }
        if (inDate.annee != inDateVide.annee)
        {
            ecrireSurSaisiText(inObjetSaisiDate.transform.Find("Annee").gameObject, inDate.annee);
        }
        
    }

    //Permet de faire une copie d'un objet
    public static T Clone<T>(T source)
    {
        // A type that is not serializable is only logged; the method still goes on to serialize.
        if (!typeof(T).IsSerializable)
        {
            FonctionDebug.Log("Clone: The type must be serializable.");
        }

        // Don't serialize a null object, simply return the default for that object
        if (object.ReferenceEquals(source, null))
        {
            return default(T);
        }

        // The copy is made by writing the whole object graph to memory and reading it back, so
        // nested objects are copied rather than shared.
        IFormatter formatter = new BinaryFormatter();
        Stream stream = new MemoryStream();
        using (stream)
        {
            formatter.Serialize(stream, source);
            // The stream must be rewound to the start before it can read back the bytes just
            // written.
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }



    public static Texture2D textureFromSprite(Sprite sprite)
    {
        // Only the width is compared. A sprite narrower than its texture, such as one cut from an
        // atlas, gets a new texture holding only its pixels. A full-width sprite returns the
        // shared texture itself, so changes to that result affect every user of the texture.
        if (sprite.rect.width != sprite.texture.width)
        {
            Texture2D newText = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                         (int)sprite.textureRect.y,
                                                         (int)sprite.textureRect.width,
                                                         (int)sprite.textureRect.height);
            newText.SetPixels(newColors);
            // Apply uploads the set pixels to the GPU; without it the new texture would not show
            // them.
            newText.Apply();
            return newText;
        }
        else
            return sprite.texture;
    }

    public void QuitterApplication()
    {
        /* Methode d'appel :
         * 
         *<Button
         *  OnClick = 
         *      <FonctionGeneral (instance)>    <QuitterApplication (fonction)
         */
        Application.Quit();
    }

    //Permet de savoir si un fichier distant url existe
    public static bool fichierExist(string inUrl)
    {
        bool estExite = false;
        // An empty URL returns false without sending a request.
        if (inUrl != "")
        {
            HttpWebResponse response = null;
            var request = (HttpWebRequest)WebRequest.Create(inUrl);
            // A HEAD request asks only for headers, so the file body is not downloaded.
            request.Method = "HEAD";

            try
            {
                // GetResponse throws WebException on HTTP error statuses such as 404, which leaves
                // response null and the result false.
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                FonctionDebug.Log(e.ToString());
            }
            finally
            {
                // The file counts as existing if any response came back; the response is closed to
                // release the connection.
                if (response != null)
                {
                    response.Close();
                    estExite = true;
                }
            }
        }
        return estExite;
    }

    //Permet la recherche sans prendre en compte les majuscules et les accents
    public static string minusculeSansAccents(string text)
    {
        // FormD splits an accented letter into a base letter plus a combining mark: "É",
        // lowercased to "é", becomes "e" followed by an acute mark.
        var normalisation = text.ToLower().Normalize(NormalizationForm.FormD);
        var sb = new StringBuilder();
        foreach (var c in normalisation)
        {
            // Dropping the non-spacing marks keeps only base letters, so "Éléphant" becomes
            // "elephant"; the final FormC recomposes what remains.
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
            {
                sb.Append(c);
            }
        }
        return sb.ToString().Normalize(NormalizationForm.FormC);
    }


    //Permet de savoir si inCaine1 est alphabetiquement le nom est inferieur à inChaine2
    public static bool superieurAlphabetique(string inChaine1, string inChaine2)
    {
        // True when inChaine1 sorts strictly before inChaine2 under the invariant culture:
        // ("abc","abd") gives true, and equal strings give false.
        if (String.Compare(inChaine1, inChaine2, StringComparison.InvariantCulture) < 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static int recupTailleMemoireConsommee()
    {
        // Passing true forces a garbage collection before measuring, which can pause the app.
        // Dividing by 1048576 turns bytes into whole mebibytes, truncated, so 262000000 bytes
        // gives 249.
        return (int)(System.GC.GetTotalMemory(true) / 1048576);
    }

    //Fonction qui retourne true/false si la memoire consommee du device est trop haute en Mo
    public static bool memoireConsommeeTropHaute()
    {        
        // The limit applies to the managed heap measured above, not to the memory of the whole
        // process.
        if (recupTailleMemoireConsommee() >= 250)//Mo
        {
            return true;
        }
        return false;
    }

    public static void mettreEcrainEnPeinEcran()
    {
        // The screen mode changes only when PlateformeUtilise.actuelle is 1; for any other value
        // the call does nothing.
        if (PlateformeUtilise.actuelle == 1)
        {
            Screen.fullScreen = true;
        }
    }

    public static void mettreEcranEnFenetre()
    {
        // Same platform condition as mettreEcrainEnPeinEcran.
        if (PlateformeUtilise.actuelle == 1)
        {
            Screen.fullScreen = false;
        }
    }

    //Suppression de liste d'objets utilisés qui sont affiché Recap / Commentaire / Description
    public static void suppressionListeObjetsAffiches(List<GameObject> inListObjet)
    {
        for (int i = 0; i < inListObjet.Count; i++)
        {
            // Destroy is deferred to the end of the frame, so the objects still exist until then
            // even though the list is cleared at once.
            Destroy(inListObjet[i]);
        }

        inListObjet.Clear();
    }

    public static List<T> copieList<T>(List<T> inList)
    {
        // Shallow copy: the list itself is new, but reference-type elements are the same objects
        // as in the source.
        List<T> listReturn = new List<T>();
        for (int i = 0; i < inList.Count; i++)
        {
            listReturn.Add(inList[i]);
        }
        return listReturn;
    }
}
