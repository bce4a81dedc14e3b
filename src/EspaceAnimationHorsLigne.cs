/*
 * Tracks animations already downloaded for offline use in a static list shared by every caller,
 * and manages their folders on disk. recupRepertoireEnsemblePJ picks the subfolder from the
 * navigation mode, supprimerAnimationDejaTelechargee uses it to delete one animation's folder and
 * list entry, and voirLesAnimationsDejaTelechargees sets display flags before loading a catalogue
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using UnityEngine.SceneManagement;

public class EspaceAnimationHorsLigne : MonoBehaviour
{
    public const int LIMITE_ANIMATION_HORS_LIGNE = 10;

    public const int LIMITE_PLAYLIST_HORS_LIGNE = 6;

    /// <summary>
    /// Entries are matched only by ID; nothing here adds to the list.
    /// </summary>
    public static List<AnimationAutomate> listAnimationDejaTelechargee = new List<AnimationAutomate>();

    public static bool afficherAnimationDejaTelechargee = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static string recupRepertoireEnsemblePJ()
    {
        // Modes are tested in the order 3, 4, 2; the first match wins and any other mode gets the
        // animation folder.
        if (ModeApplication.isNavigation(3))
        {
            return "/repertoireDefi/ensemblePJ";
        }
        if (ModeApplication.isNavigation(4))
        {
            return "/repertoireRemueMenigne/ensemblePJ";
        }
        if (ModeApplication.isNavigation(2))
        {
            return "/repertoireJukeBox/ensemblePJjukebox";
        }
        return "/repertoireAnimation/ensemblePJanimation";
    }

    public static void supprimerAnimationDejaTelechargee(int inIdAnimation)
    {
        // On WebGL neither the folder nor the list is touched.
        if (!PlateformeUtilise.isWebGL())
        {
            // Example: ID 42 in the default mode gives the launcher directory plus
            // "/repertoireAnimation/ensemblePJanimation/Animation42".
            string vRepertoireAnimation = InfoGeneral.repertoireLauncher + EspaceAnimationHorsLigne.recupRepertoireEnsemblePJ() + "/Animation" + inIdAnimation;
            FonctionDebug.Log("suppression fichier : " + vRepertoireAnimation);
            if (Directory.Exists(vRepertoireAnimation))
            {
                // The recursive delete also removes the folder's contents; a missing folder is
                // skipped, but the list entry is still removed.
                Directory.Delete(vRepertoireAnimation, true);
            }
            for (int i = 0; i < listAnimationDejaTelechargee.Count; i++)
            {
                if (listAnimationDejaTelechargee[i].ID == inIdAnimation)
                {
                    listAnimationDejaTelechargee.RemoveAt(i);
                    // Only the first matching entry is removed, so a duplicate ID would stay in
                    // the list.
                    break;
                }
            }
        }
    }

    public static bool isAnimationDejaTelechargee(int inIdAnimation)
    {
        for (int i = 0; i < listAnimationDejaTelechargee.Count; i++)
        {
            if (listAnimationDejaTelechargee[i].ID == inIdAnimation)
            {
                return true;
            }
        }
        return false;
    }

    public static void voirLesAnimationsDejaTelechargees()
    {
        afficherAnimationDejaTelechargee = true;
        AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale = false;
        // Mode 2 opens the JB catalogue; every other mode opens the Ca catalogue.
        if (ModeApplication.isNavigation(2))
        {
            SceneControllerLauncher.loadByName("JB_Catalogue");
        }
        else
        {
            SceneControllerLauncher.loadByName("Ca_Catalogue");
        }
    }
}
