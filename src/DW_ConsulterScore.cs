/*
 * Admin score screen with three jobs. It shows the current challenge's ranking. It can lock the
 * challenge by marking it finished and writing it back to the "defi_pelradex" table. It can export
 * the last displayed ranking as CSV. The export goes through Update: the file dialog callback only
 * stores the chosen path, and the next Update starts the writing coroutine. The CSV reads
 * listParticipantDecroissant from the ranking component, so it reflects the last completed
 * display.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class DW_ConsulterScore : MonoBehaviour
{
    public DW_AfficherClassement afficherClassement;
    public DialogueModaleLauncher dialog;
    public PopupChargement popup;
    /// <summary>
    /// Empty means no export is pending.
    /// </summary>
    private string nouveauCheminExcel = "";
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The path is cleared right after the start, so each chosen path triggers one export.
        if(nouveauCheminExcel!="")
        {
            StartCoroutine(genererExcel(nouveauCheminExcel));
            nouveauCheminExcel = "";
        }
    }

    public void clicAfficherLesScores()
    {
        popup.Open();
        StartCoroutine(recupUtilisationEtAffichageScoreDefi());
        
    }

    IEnumerator recupUtilisationEtAffichageScoreDefi()
    {
        yield return 0;
        // Not awaited; this coroutine ends as soon as the ranking coroutine is started.
        StartCoroutine(afficherClassement.afficherClassement(DefiPelradex.defiEnCours));
    }

    public void clicFinaliserDefi()
    {
        dialog.Open("Etes-vous sûr de vouloir terminer / dérrouiller le défi ? Les établissements ne pourront plus participer au défi et leurs utilisations non remontrées seront perdues.", () => { StartCoroutine(finaliserDefi()); }, "Verrouiller", () => { }, "Annuler");
    }

    IEnumerator finaliserDefi()
    {
        popup.Open();
        yield return null;
        // The flag is set on the in-memory challenge before the write and stays set if the write
        // fails; a retry writes it again.
        DefiPelradex.defiEnCours.termine = true;
        yield return null;
        AjouterCaseBDD ajoutCaseBdd = this.gameObject.AddComponent<AjouterCaseBDD>();
        yield return null;
        // The whole challenge goes as JSON, along with its group, state, establishment and user
        // values as separate arguments.
        yield return StartCoroutine(ajoutCaseBdd.ecrireDansBDD("defi_pelradex", DefiPelradex.defiEnCours.ID, JsonUtility.ToJson(DefiPelradex.defiEnCours), DefiPelradex.defiEnCours.idGroupe, DefiPelradex.defiEnCours.actif, DefiPelradex.defiEnCours.enCoursDedition, DefiPelradex.defiEnCours.idEtablissement, DefiPelradex.defiEnCours.idUtilisateur));
        // Success is recognised only by these two exact server replies, for insert or update.
        if (ajoutCaseBdd.recupRetourPhp() == "Ajout reussi" || ajoutCaseBdd.recupRetourPhp() == "MAJ reussi!")
        {
            SceneControllerLauncher.loadByName("DW_ChoixDefiPelradex");
        } else
        {
            popup.ClosePanel();
            dialog.Open("Echec de l'enregistrement du défi...", () => { StartCoroutine(finaliserDefi()); }, "Réessayer", () => { }, "Abandonner");
        }
        
    }

    public void clicGenererExcel()
    {
        // The export runs only off Android; on Android the click does nothing.
        if(PlateformeUtilise.actuelle != (int)PlateformeUtilise.plateforme.UnityAndroid)
        {
            FileBrowser.SaveFilePanel("rapport_activite", "rapport_activite", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "rapport_activite", new string[] { "csv" }, null, (bool canceled, string filePath) =>
            {
                if (canceled)
                {
                    FonctionDebug.Log("[Open File] Canceled");
                    return;
                }
                // Stored for Update to pick up rather than starting the export here.
                nouveauCheminExcel = filePath;
                FonctionDebug.Log("[Open File] Selected file: " + filePath);
            });
        }
        
    }

    IEnumerator genererExcel(string inFilePath)
    {
        dialog.Open("Création excel en cours...");
        yield return null;
        List<string[]> localListResultat = new List<string[]>();
        // Header row; each row below fills the same six columns in this order.
        string[] localTexteTableauFinal = new string[] { "Position", "Secteur", "Nom participant", "Ville", "Score","Téléphone" };
        localListResultat.Add(localTexteTableauFinal);
        for(int p = 0; p < afficherClassement.listParticipantDecroissant.Count; p++)
        {
            Etablissement localEtablissement = Etablissement.recupEtablissementPrecharge(afficherClassement.listParticipantDecroissant[p].idEtablissement);
            Utilisateur localUtilisateur = null;
            // The contact comes from the establishment's first user ID; missing establishment or
            // user gives "...".
            if(localEtablissement != null && localEtablissement.listIdUtilisateur.Count > 0)
            {
                localUtilisateur = Utilisateur.recupUtilisateurPrecharge(localEtablissement.listIdUtilisateur[0]);
            }
            // The position is p+1, the same rank the ranking list shows.
            localTexteTableauFinal = new string[] { (p + 1).ToString(), "", afficherClassement.listParticipantDecroissant[p].nomParticipant, "", "", "" };
            if(localEtablissement != null)
            {
                localTexteTableauFinal[1] = localEtablissement.secteur;
                localTexteTableauFinal[3] = localEtablissement.ville;
                if(localUtilisateur != null)
                {
                    localTexteTableauFinal[5] = localUtilisateur.contact.email;
                } else
                {
                    localTexteTableauFinal[5] = "...";
                }
            } else
            {
                localTexteTableauFinal[1] = "...";
                localTexteTableauFinal[3] = "...";
                localTexteTableauFinal[5] = "...";
            }
            localTexteTableauFinal[4] = afficherClassement.listParticipantDecroissant[p].scoreTotal.ToString();
            localListResultat.Add(localTexteTableauFinal);
        }

        
        string[][] localTableauResultat = new string[localListResultat.Count][];
        for(int p = 0; p < localTableauResultat.Length; p++)
        {
            localTableauResultat[p] = localListResultat[p];
        }


        int length = localTableauResultat.GetLength(0);
        string delimiter = ",";

        StringBuilder sb = new StringBuilder();

        for (int index = 0; index < length; index++)
        {
            string[] localLigne = new string[localTableauResultat[index].Length];
            for (int c = 0; c < localLigne.Length; c++)
            {
                // Each field goes through CSV quoting before joining with commas.
                localLigne[c] = echapperChampCsv(localTableauResultat[index][c]);
            }
            sb.AppendLine(string.Join(delimiter, localLigne));
        }

        // File.CreateText overwrites an existing file; WriteLine then adds one extra line break
        // after the text.
        StreamWriter outStream = System.IO.File.CreateText(inFilePath);
        outStream.WriteLine(sb);
        outStream.Close();

        dialog.Open("Création excel terminé !", () => { });
    }

    /// <summary>
    /// A field is quoted only if it holds a comma, quote or line break, with inner quotes doubled.
    /// Example: Dupont, "A" becomes "Dupont, ""A""". Null and empty values are returned unchanged.
    /// </summary>
    private static string echapperChampCsv(string inChamp)
    {
        if (string.IsNullOrEmpty(inChamp) || inChamp.IndexOfAny(new char[] { ',', '"', '\n', '\r' }) < 0)
        {
            return inChamp;
        }
        return "\"" + inChamp.Replace("\"", "\"\"") + "\"";
    }
}
