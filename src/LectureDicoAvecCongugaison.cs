/*
 * Loads word lists from JSON text assets in Resources, one asset per word length, into static
 * arrays indexed by length minus two. It also builds a second array that keeps only the words with
 * a definition. The loader is a coroutine that yields one frame after each length.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LectureDicoAvecCongugaison : MonoBehaviour
{
    /// <summary>
    /// There are nine slots, so word lengths 2 through 10 fit. Any other length indexes outside the
    /// array.
    /// </summary>
    public static List<WordBonMot>[] listMotVsNbChar = { new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>() };
    public static List<WordBonMot>[] listMotVsNbCharAvecDef = { new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>(), new List<WordBonMot>() };

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator remplirListQuestionAvecFichier(int inNbLettreMini, int inNbLettreMax)
    {
        string         path;
        path =        Application.dataPath + "/Extra/";

        for (int cptNbLettre = inNbLettreMini; cptNbLettre <= inNbLettreMax; cptNbLettre++)
        {
            CatBonMot monDico = loadCatFromResource("cat" + cptNbLettre + ".json");

            // The loaded list replaces the slot, but the list of defined words is only appended
            // to, never cleared. Loading the same length twice therefore adds its defined words
            // twice.
            listMotVsNbChar[cptNbLettre - 2] = monDico.entries;
            FonctionDebug.Log("load " + listMotVsNbChar[cptNbLettre - 2].Count + " mots de " + cptNbLettre + " lettres");

            for (int cptMot = 0; cptMot < listMotVsNbChar[cptNbLettre - 2].Count; cptMot++)
            {
                if (listMotVsNbChar[cptNbLettre - 2][cptMot].def != "")
                {
                    listMotVsNbCharAvecDef[cptNbLettre - 2].Add(listMotVsNbChar[cptNbLettre - 2][cptMot]);
                }
            }

            FonctionDebug.Log("load " + listMotVsNbCharAvecDef[cptNbLettre - 2].Count + " mots de " + cptNbLettre + " lettres avec definition");
            
            
            yield return null;
        }
    }

    private CatBonMot loadCatFromResource(string path)
    {
        // The ".json" suffix is removed because Resources.Load takes a path without an extension,
        // here under the DicoAvecConjug folder.
        CatBonMot personnage = JsonUtility.FromJson<CatBonMot>(Resources.Load<TextAsset>("DicoAvecConjug/" + path.Replace(".json", "")).text);

        return personnage;
    }
}
