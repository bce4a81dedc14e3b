/*
 * Rebuilds in-memory lists from files saved on the device and does nothing with files on WebGL.
 * recuperationDesAnimationsHorsLigneSurDevice refills
 * EspaceAnimationHorsLigne.listAnimationDejaTelechargee with one animation per folder and deletes
 * folders without a readable one. recuperationPartieGeneralSurDevice runs the form, module,
 * graphic-version and usage-type loaders in that order. Each loader clears its static list first
 * and does its file work synchronously.
 */
using System.Collections;
using UnityEngine;

public class ChargementEspaceHorsLigne : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public IEnumerator recuperationDesAnimationsHorsLigneSurDevice()
    {
        bool tempEncoreDuJeu;
        // Cleared on every platform, so on WebGL the list stays empty.
        EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Clear();
        if (!PlateformeUtilise.isWebGL())
        {
            // Directory.GetDirectories throws when the base folder does not exist, so it must be
            // present outside WebGL.
            string[] listeRepertoires = System.IO.Directory.GetDirectories(InfoGeneral.repertoireLauncher + EspaceAnimationHorsLigne.recupRepertoireEnsemblePJ());
            for (int i = 0; i < listeRepertoires.Length; i++)
            {
                tempEncoreDuJeu = false;
                // Only folders whose path contains "Animation" after a separator are examined;
                // both separators are checked so Windows paths match too.
                if (listeRepertoires[i].Contains("/Animation") || listeRepertoires[i].Contains("\\Animation"))
                {
                    string[] listeFichierDansRepertoire = System.IO.Directory.GetFiles(listeRepertoires[i]);
                    for (int j = 0; j < listeFichierDansRepertoire.Length; j++)
                    {
                        // A file qualifies when its path contains the folder path followed by a
                        // separator and "Animation".
                        if (listeFichierDansRepertoire[j].Contains(listeRepertoires[i] + "/Animation") || listeFichierDansRepertoire[j].Contains(listeRepertoires[i] + "\\Animation"))
                        {
                            // The first qualifying file that reads back as an animation is kept
                            // and the rest of the folder is ignored.
                            AnimationAutomate tempAnimation = fonctionGeneral.lireObjetFichierTexte<AnimationAutomate>(listeFichierDansRepertoire[j]);
                            if (tempAnimation != null)
                            {
                                EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Add(tempAnimation);
                                tempEncoreDuJeu = true;
                                break;
                            }


                        }
                    }
                }
                // Every folder without a readable animation file is deleted, including folders
                // whose names never matched the Animation test.
                if (!tempEncoreDuJeu)
                {
                    saveOnDisk.supprimerDossier(listeRepertoires[i], false);
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// The four loaders run one after another, and only outside WebGL.
    /// </summary>
    public IEnumerator recuperationPartieGeneralSurDevice()
    {
        if (!PlateformeUtilise.isWebGL())
        {
            yield return StartCoroutine(recuperationDesFormulairesHorsLigneSurDevice());
            yield return StartCoroutine(recuperationDesModulesHorsLigneSurDevice());
            yield return StartCoroutine(recuperationDesVersionsGraphiqueHorsLigneSurDevice());
            yield return StartCoroutine(recuperationDesTypesDusageHorsLigneSurDevice());
        }
    }

    IEnumerator recuperationDesFormulairesHorsLigneSurDevice()
    {
        // Cleared even when the folder is missing, which leaves the form list empty.
        FormulaireJeu.listPreCharge.Clear();
        if (System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleFormulaire"))
        {
            string[] listeFichierDansRepertoire = System.IO.Directory.GetFiles(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleFormulaire");
            for (int j = 0; j < listeFichierDansRepertoire.Length; j++)
            {
                FormulaireJeu tempFormulaireJeu = fonctionGeneral.lireObjetFichierTexte<FormulaireJeu>(listeFichierDansRepertoire[j]);
                if (tempFormulaireJeu != null)
                {
                    FormulaireJeu.listPreCharge.Add(tempFormulaireJeu);
                }
            }
        }
        yield break;
    }
    IEnumerator recuperationDesModulesHorsLigneSurDevice()
    {
        // Cleared even when the folder is missing, which leaves the module list empty.
        ModuleJeu.listPreCharge.Clear();
        if (System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleModule"))
        {
            string[] listeFichierDansRepertoire = System.IO.Directory.GetFiles(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleModule");
            for (int j = 0; j < listeFichierDansRepertoire.Length; j++)
            {
                ModuleJeu tempModuleJeu = fonctionGeneral.lireObjetFichierTexte<ModuleJeu>(listeFichierDansRepertoire[j]);
                if (tempModuleJeu != null)
                {
                    ModuleJeu.listPreCharge.Add(tempModuleJeu);
                }
            }
        }

        // Module icons come only from Resources here, with no download. A missing resource leaves
        // that icon absent from PieceJointeLocal.
        for (int i = 0; i < ModuleJeu.listPreCharge.Count; i++)
        {
            if (PieceJointeLocal.recupImageAvecNom(ModuleJeu.listPreCharge[i].lienIcone) == null)
            {
                Sprite tempSprite = Resources.Load<Sprite>("ImageModule/" + System.IO.Path.GetFileNameWithoutExtension(ModuleJeu.listPreCharge[i].lienIcone));

                // si on a pas d'erreur, on a récupérer la bonne img dans les ressources, alors on lenvoie sur l'appli local
                if (tempSprite != null)
                {
                    PieceJointeLocal.ajouterPieceJointe(ModuleJeu.listPreCharge[i].lienIcone, tempSprite, false);
                }
            }
        }
        yield break;
    }
    IEnumerator recuperationDesVersionsGraphiqueHorsLigneSurDevice()
    {
        VersionGraphique.listPreCharge.Clear();
        if (System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleVersionGraphique"))
        {
            string[] listeFichierDansRepertoire = System.IO.Directory.GetFiles(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleVersionGraphique");
            for (int j = 0; j < listeFichierDansRepertoire.Length; j++)
            {
                // Only files whose path holds the VersionGraphique folder and file prefix are
                // read; any other file is logged and skipped.
                if (listeFichierDansRepertoire[j].Contains("VersionGraphique/VersionGraphique") || listeFichierDansRepertoire[j].Contains("VersionGraphique\\VersionGraphique"))
                {
                    VersionGraphique tempVersionGraphique = fonctionGeneral.lireObjetFichierTexte<VersionGraphique>(listeFichierDansRepertoire[j]);
                    if (tempVersionGraphique != null)
                    {
                        VersionGraphique.listPreCharge.Add(tempVersionGraphique);
                    }
                }
                else
                {
                    FonctionDebug.Log(listeFichierDansRepertoire[j] + " ne contient pas /VersionGraphique");
                }
            }
        }
        yield break;
    }
    IEnumerator recuperationDesTypesDusageHorsLigneSurDevice()
    {
        // Cleared even when the folder is missing; this list is named listPrecharge, not
        // listPreCharge.
        TypeUsage.listPrecharge.Clear();
        if (System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleTypeUsage"))
        {
            string[] listeFichierDansRepertoire = System.IO.Directory.GetFiles(InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleTypeUsage");
            for (int j = 0; j < listeFichierDansRepertoire.Length; j++)
            {
                TypeUsage tempTypeUsage = fonctionGeneral.lireObjetFichierTexte<TypeUsage>(listeFichierDansRepertoire[j]);
                if (tempTypeUsage != null)
                {
                    TypeUsage.listPrecharge.Add(tempTypeUsage);
                }
            }
        }
        yield break;
    }
}
