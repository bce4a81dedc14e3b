/*
 * Loads one asset bundle at a time into localAssetBundle and serves prefabs, sprites and audio
 * clips from it. The loader tries three sources in order: a bundle of the same name already in
 * memory, a file in the given local folder, then a server download unless the session is offline.
 * Callers yield on a loading coroutine, check verifAssetBundleCharge, then use the recup methods,
 * and call unloadAssetBundle when done. Each load first clears the previous reference, so only the
 * last requested bundle can be reached.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class RecuperationAssetBundle : MonoBehaviour
{
    private AssetBundle localAssetBundle = null;
    private void Start()
    {
        
    }
    private void Update()
    {
        
    }
    //Mission 6 carburant: recupérer dynamiquement un asset bundle sur le serveur
    public IEnumerator telechargementRegleDuJeu(string inNomAssetBundle)
    {
        // Sets the local folder and server subfolder for rule bundles;
        // telechargementVersionGraphique does the same for graphic versions.
        yield return StartCoroutine(telechargementAssetBundle(inNomAssetBundle, InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleRegleDuJeu", "assetBundle3/RegleDuJeu/"));
    }
    //Mission 7 carburant: recupérer dynamiquement un asset bundle sur le serveur
    public IEnumerator telechargementVersionGraphique(string inNomAssetBundle)
    {
        yield return StartCoroutine(telechargementAssetBundle(inNomAssetBundle, InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleVersionGraphique", "assetBundle3/VersionGraphique/"));
    }

    public IEnumerator telechargementAssetBundle(string inNomAssetBundle, string inRepertoireHorsLigne, string inRepertoireServeur)
    {
        //Initialiser
        localAssetBundle = null;
        // Keeps only the last path segment of the name, so "dossier/regle" becomes "regle", while
        // a name ending in a slash yields "" and nothing is loaded.
        inNomAssetBundle = Path.GetFileName(inRepertoireHorsLigne + "/" + inNomAssetBundle);

        if (inNomAssetBundle != "")
        {
            //On charge d abord ce qu il y a en ressources
            AssetBundle[] arrayResources = Resources.FindObjectsOfTypeAll<AssetBundle>();
            string latestNomAssetBundle = Path.GetFileName(inNomAssetBundle);
            // Bundles already in memory are matched by name before any file or network access; if
            // several match, the last one wins.
            for (int i = 0; i < arrayResources.Length; i++)
            {
                FonctionDebug.Log(arrayResources[i].name + " / " + latestNomAssetBundle);
                if (latestNomAssetBundle == arrayResources[i].name)
                {
                    localAssetBundle = arrayResources[i];
                }
            }
            //Ensuite on essaye de charger sur le hors-ligne
            if (localAssetBundle == null)
            {
                // Both the disk file and the server file carry the suffix "windows" after the
                // bundle name.
                if (File.Exists(inRepertoireHorsLigne + "/" + inNomAssetBundle + "windows"))
                {
                    FonctionDebug.Log("Recuperation assetbundle sur DEVICE");
                    localAssetBundle = AssetBundle.LoadFromFile(inRepertoireHorsLigne + "/" + inNomAssetBundle + "windows");
                }
                //Ensuite on essaye de charger sur le online
                if (localAssetBundle == null && !InfoMC.sessionHorsLigne)
                {
                    FonctionDebug.Log("Recuperation assetbundle du jeu EN LIGNE");
                    // The URL is InfoGeneral.adresseServer plus the subfolder plus the suffixed
                    // name, and yielding here makes the caller wait until the download ends.
                    yield return StartCoroutine(getAssetBundleFromServeur(InfoGeneral.adresseServer + inRepertoireServeur, inNomAssetBundle + "windows"));
                }
            }
        }
    }

    //bool pour savoir si l'asset bundle a été chargé
    public bool verifAssetBundleCharge()
    {
        // True once any of the three sources has set the field; stays false after a failed
        // download.
        if (localAssetBundle != null)
        {
            return true;
        }
        return false;
    }
    //Permet de recuperer des objets dans un asset bundle
    public GameObject recupGameObjectFromAssetBundle(string inCheminPrefabDansAssetBundle)
    {
        GameObject objectResultatRecup = null;
        if (localAssetBundle != null)
        {
            // Returns null when no bundle is loaded or when the path is not in it, so callers must
            // check the result.
            if (localAssetBundle.Contains(inCheminPrefabDansAssetBundle))
            {
                objectResultatRecup = localAssetBundle.LoadAsset<GameObject>(inCheminPrefabDansAssetBundle);
            }
        }
        else
        {
            objectResultatRecup = null;
        }
        return objectResultatRecup;
    }
    //Permet de recuperer des Sprite dans un asset bundle
    public Sprite recupSpriteFromAssetBundle(string inCheminPrefabDansAssetBundle)
    {
        Sprite objectResultatRecup = null;
        if (localAssetBundle != null)
        {
            FonctionDebug.Log("recup sprite " + inCheminPrefabDansAssetBundle);
            // Same null rules as recupGameObjectFromAssetBundle, loading the asset as a Sprite.
            if (localAssetBundle.Contains(inCheminPrefabDansAssetBundle))
            {
                objectResultatRecup = localAssetBundle.LoadAsset<Sprite>(inCheminPrefabDansAssetBundle);
            }
        }
        else
        {
            objectResultatRecup = null;
        }
        return objectResultatRecup;
    }
    //Permet de recuperer des AudioClip dans un asset bundle
    public AudioClip recupAudioClipFromAssetBundle(string inCheminPrefabDansAssetBundle)
    {
        AudioClip objectResultatRecup = null;
        if (localAssetBundle != null)
        {
            FonctionDebug.Log("recup audioclip " + inCheminPrefabDansAssetBundle);
            if (localAssetBundle.Contains(inCheminPrefabDansAssetBundle))
            {
                objectResultatRecup = localAssetBundle.LoadAsset<AudioClip>(inCheminPrefabDansAssetBundle);
            }
        }
        else
        {
            objectResultatRecup = null;
        }
        return objectResultatRecup;
    }

    //Permet de recupérer en coroutine l'assetbundle
    private IEnumerator getAssetBundleFromServeur(string inRepertoireServeur, string inNomAssetBundle)
    {
        FonctionDebug.Log("Tentative recuperation assetbundle : "+ inRepertoireServeur+inNomAssetBundle);
        // The using block disposes the request once the bundle has been taken or the error logged.
        using (UnityWebRequest uwr = UnityWebRequestAssetBundle.GetAssetBundle(inRepertoireServeur + inNomAssetBundle))
        {
            // Wait for DL to be done
            yield return uwr.SendWebRequest();

            // On a network or HTTP error only the message is logged, and localAssetBundle stays
            // null.
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                FonctionDebug.Log(uwr.error);
            }
            else
            {
                // Get downloaded asset bundle
                localAssetBundle = DownloadHandlerAssetBundle.GetContent(uwr);
            }
        }
    }

    public void unloadAssetBundle()
    {
        if (localAssetBundle != null)
        {
            // Passing false frees the bundle's data but keeps alive any assets already loaded from
            // it.
            localAssetBundle.Unload(false);
        }
    }
}
