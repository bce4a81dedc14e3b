/*
 * Serializable record of a RemueMeninge: id, animation ids, moderation state, and current and next
 * versions. Static holders share the preloaded list, the working copy edited offline and the last
 * downloaded one between scenes. Static helpers read the working copy from a text file under the
 * launcher directory and create that directory tree outside WebGL. They also handle four fixed
 * animation ids, which can be added to id lists, tested for and turned into AnimationAutomate
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RemueMeninge 
{
    public int ID = -1;
    public List<int> listIdAnimation = new List<int>();
    /// <summary>
    /// New objects start in the project state; the constructor sets the same defaults again.
    /// </summary>
    public int etat_moderation = ETAT_MOD_PROJET;
    public VersionRemueMeninge versionActuel = new VersionRemueMeninge();
    public VersionRemueMeninge prochaineVersion = new VersionRemueMeninge();

    public static List<RemueMeninge>  listPreCharge   = new List<RemueMeninge>();
    public static RemueMeninge        remueMeningeHorsLigne = new RemueMeninge();
    public static RemueMeninge        remueMeningeDernierementTelecharge = new RemueMeninge();

    // constantes en interne
    public const int ETAT_MOD_NON_DEFINI = 0;
    public const int ETAT_MOD_PROJET = 1;
    public const int ETAT_MOD_ATTENTE_PREM_MODERATION = 2;
    public const int ETAT_MOD_ATTENTE_SECND_MODERATION = 3;
    public const int ETAT_MOD_PRET_A_PUBLIER = 4;
    public const int ETAT_MOD_ACTIF = 5;
    public const int ETAT_MOD_DESACTIVE = 6;
    public const int ETAT_MOD_ARCHIVE = 7;

    /// <summary>
    /// Labels indexed by the ETAT_MOD_ constants, 0 to 7, in the same order.
    /// </summary>
    public static string[] tableauEtatModeration = new string[] {"Non défini","Projet" ,"1er modération","2ieme modération",	"prêt à publier","actif",	"désactivé","archivé" };

    public RemueMeninge()
    {
        this.ID = -1;
        this.listIdAnimation = new List<int>();
        this.etat_moderation = RemueMeninge.ETAT_MOD_PROJET;
        this.versionActuel = new VersionRemueMeninge();
        this.prochaineVersion = new VersionRemueMeninge();
    }


    /// <summary>
    /// Any failure, including a missing file, falls back to a fresh RemueMeninge. Reading
    /// versionActuel.nom throws when the read gives a null object or one without versionActuel, so
    /// that case also goes to the fallback.
    /// </summary>
    public static void recupRemueMeningeHorsLigne()
    {
        try
        {
            RemueMeninge.remueMeningeHorsLigne = fonctionGeneral.lireObjetFichierTexte<RemueMeninge>((InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/remueMeningeHorsLigne.txt"));

            string locNom = RemueMeninge.remueMeningeHorsLigne.versionActuel.nom; 
        }
        catch (System.Exception)
        {
            RemueMeninge.remueMeningeHorsLigne = new RemueMeninge();
        }
    }

    public static void creationDossierRemueMeningeSiExistePas()
    {
        // Skipped on WebGL. Each folder is created only if missing, and the parent folder is
        // handled before its two subfolders.
        if(!PlateformeUtilise.isWebGL())
        {
            if (!System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne"))
            {
                System.IO.Directory.CreateDirectory(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne");
            }

            if (!System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/ensemblePJ"))
            {
                System.IO.Directory.CreateDirectory(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/ensemblePJ");
            }

            if (!System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/utilisations"))
            {
                System.IO.Directory.CreateDirectory(InfoGeneral.repertoireLauncher + "/repertoireRemueMenigne/utilisations");
            }
        }
    }

    /// <summary>
    /// Adds each of the four permanent ids only if absent, so repeated calls leave the list
    /// unchanged; for example, [353] becomes [353, -2, -3, 390].
    /// </summary>
    public static void ajouterIdAnimationRemueMeningeDansList(List<int> inListIdAnimation)
    {
        if (!inListIdAnimation.Contains(-2))
        {
            inListIdAnimation.Add(-2);
        }

        if (!inListIdAnimation.Contains(353))
        {
            inListIdAnimation.Add(353);
        }

        if (!inListIdAnimation.Contains(-3))
        {
            inListIdAnimation.Add(-3);
        }

        if (!inListIdAnimation.Contains(390))
        {
            inListIdAnimation.Add(390);
        }
    }

    /// <summary>
    /// Must stay in step with the ids added by ajouterIdAnimationRemueMeningeDansList and built by
    /// recupAnimationPermanteVsId.
    /// </summary>
    public static bool isIdAnimationPermanenteRemueMeninge(int inIdAnimation)
    {
        return  inIdAnimation == -2  ||
                inIdAnimation == 353 ||
                inIdAnimation == -3  ||
                inIdAnimation == 390;

    }

    /// <summary>
    /// Builds a new AnimationAutomate on every call, with its id, display name and moderation state
    /// 7. Any other id returns null, so callers must check the result.
    /// </summary>
    public static AnimationAutomate recupAnimationPermanteVsId(int inIdAnimation)
    {
        if(inIdAnimation == -2)
        {
            AnimationAutomate anim = new AnimationAutomate();
            anim.ID = -2;
            anim.nom = "Remue méninge : La bonne opération";
            anim.setEtatModeration(7);
            
            return anim;
        }else if(inIdAnimation == 353)
        {
            AnimationAutomate anim = new AnimationAutomate();
            anim.ID = 353;
            anim.nom = "Remue méninge : Le bon mot";
            anim.setEtatModeration(7);

            return anim;
        }else if (inIdAnimation == -3)
        {
            AnimationAutomate anim = new AnimationAutomate();
            anim.ID = -3;
            anim.nom = "Remue méninge : Le bon resultat";
            anim.setEtatModeration(7);

            return anim;
        }
        else if (inIdAnimation == 390)
        {
            AnimationAutomate anim = new AnimationAutomate();
            anim.ID = 390;
            anim.nom = "Remue méninge : Le mot le plus long";
            anim.setEtatModeration(7);

            return anim;
        }

        return null;
    }
}
