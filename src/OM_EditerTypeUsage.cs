/*
 * Edits the shared InfoOM.typeUsageEnEdition, set beforehand by the usage type choice screen. When
 * the scene starts, majTypeUsage copies that object into the four block editors, input fields,
 * toggles and asset bundle list. envoyerTypeUsage reads everything back into the same object,
 * writes it as JSON with a few separate columns to the type_usage table, and returns to the choice
 * scene after the write. Cancelling returns without touching the object, since fields are copied
 * back only on send.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_EditerTypeUsage : MonoBehaviour
{
    public Text affichageIdBDD;
    private AjouterCaseBDD ajouterCaseBDD;

    public OM_EditeurBlocUsage blocQuestion;
    public OM_EditeurBlocUsage blocAstuce;
    public OM_EditeurBlocUsage blocReponse;
    public OM_EditeurBlocUsage blocIndice;

    public InputField nomTypeUsage;
    public InputField nbMinTheme;
    public InputField nbMaxTheme;
    /// <summary>
    /// The toggle at index i stands for difficulty value i + 1.
    /// </summary>
    public Toggle[] difficultePossible;
    public Toggle publicObligatoire;
    public Toggle publicPossible;
    public Toggle dateObligatoire;
    public Toggle datePossible;

    public Toggle actif;
    public Toggle isPublic;
    public InputField version;
    public Toggle isAvecScore;

    public InputField entreesceneAppliALancer;
    public InputField entreeRegleAppliALancer;
    public GA_AffichageListString affichageListAssetBundleComplementaire;


    void Awake()
    {
        ajouterCaseBDD = gameObject.AddComponent<AjouterCaseBDD>();
    }

    void Start()
    {
        majTypeUsage();
    }

    void Update()
    {
    }


    public void majTypeUsage()
    {
        // Shows the record ID, for example -1 for a type duplicated on the choice screen.
        affichageIdBDD.text = InfoOM.typeUsageEnEdition.ID.ToString();

        blocQuestion.majBlocUsage(InfoOM.typeUsageEnEdition.blocQuestion);
        blocAstuce.majBlocUsage(InfoOM.typeUsageEnEdition.blocAstuce);
        blocReponse.majBlocUsage(InfoOM.typeUsageEnEdition.blocReponse);
        blocIndice.majBlocUsage(InfoOM.typeUsageEnEdition.blocIndice);

        nomTypeUsage.text = InfoOM.typeUsageEnEdition.nom;
        nbMinTheme.text = InfoOM.typeUsageEnEdition.nbMinTheme.ToString();
        nbMaxTheme.text = InfoOM.typeUsageEnEdition.nbMaxTheme.ToString();
        // Turns on exactly the toggles whose difficulty is in the list. With [2, 3] and four
        // toggles, toggles 1 and 2 are on and 0 and 3 are off; values outside 1 to Length have no
        // toggle and are not shown.
        for (int i = 0; i < difficultePossible.Length; i++)
        {
            if (InfoOM.typeUsageEnEdition.difficultePossible.Contains((i + 1)))
            {
                difficultePossible[i].isOn = true;
            }
            else
            {
                difficultePossible[i].isOn = false;
            }
        }

        publicObligatoire.isOn = InfoOM.typeUsageEnEdition.publicObligatoire;
        publicPossible.isOn = InfoOM.typeUsageEnEdition.publicPossible;
        dateObligatoire.isOn = InfoOM.typeUsageEnEdition.dateObligatoire;
        datePossible.isOn = InfoOM.typeUsageEnEdition.datePossible;

        actif.isOn = InfoOM.typeUsageEnEdition.actif;
        isPublic.isOn = InfoOM.typeUsageEnEdition.isPublic;
        version.text = InfoOM.typeUsageEnEdition.version.ToString();
        isAvecScore.isOn = InfoOM.typeUsageEnEdition.avecScore;

        entreesceneAppliALancer.text = InfoOM.typeUsageEnEdition.sceneAppliALancer;
        entreeRegleAppliALancer.text = InfoOM.typeUsageEnEdition.nomRegleJeu;
        affichageListAssetBundleComplementaire.init(InfoOM.typeUsageEnEdition.listAssetBundleComplementaire);
    }

    private void recupererTypeUsage()
    {
        // The order of assignments matters on bad input. Blocks and name are written before the
        // integer fields, so a non-numeric nbMinTheme, nbMaxTheme or version makes int.Parse throw
        // with the shared object partly updated and nothing sent.
        InfoOM.typeUsageEnEdition.blocQuestion = blocQuestion.recupBloc();
        InfoOM.typeUsageEnEdition.blocAstuce = blocAstuce.recupBloc();
        InfoOM.typeUsageEnEdition.blocReponse = blocReponse.recupBloc();
        InfoOM.typeUsageEnEdition.blocIndice = blocIndice.recupBloc();


        InfoOM.typeUsageEnEdition.nom = nomTypeUsage.text;
        InfoOM.typeUsageEnEdition.nbMinTheme = int.Parse(nbMinTheme.text);
        InfoOM.typeUsageEnEdition.nbMaxTheme = int.Parse(nbMaxTheme.text);
        // Rebuilt from scratch so the list holds each checked difficulty once, in ascending order.
        InfoOM.typeUsageEnEdition.difficultePossible.Clear();
        for (int i = 0; i < difficultePossible.Length; i++)
        {
            if (difficultePossible[i].isOn)
            {
                InfoOM.typeUsageEnEdition.difficultePossible.Add(i + 1);
            }
        }
        InfoOM.typeUsageEnEdition.publicObligatoire = publicObligatoire.isOn;
        InfoOM.typeUsageEnEdition.publicPossible = publicPossible.isOn;
        InfoOM.typeUsageEnEdition.dateObligatoire = dateObligatoire.isOn;
        InfoOM.typeUsageEnEdition.datePossible = datePossible.isOn;

        InfoOM.typeUsageEnEdition.actif = actif.isOn;
        InfoOM.typeUsageEnEdition.isPublic = isPublic.isOn;
        InfoOM.typeUsageEnEdition.avecScore = isAvecScore.isOn;
        InfoOM.typeUsageEnEdition.version = int.Parse(version.text);

        InfoOM.typeUsageEnEdition.sceneAppliALancer = entreesceneAppliALancer.text;
        InfoOM.typeUsageEnEdition.nomRegleJeu = entreeRegleAppliALancer.text;
        InfoOM.typeUsageEnEdition.listAssetBundleComplementaire =  affichageListAssetBundleComplementaire.recupListStringAffiche();
    }

    public void envoyerTypeUsage()
    {
        recupererTypeUsage();

        FonctionDebug.Log("envoi type usage");
        StartCoroutine(envoyerDansBDDetRetourEditeur());
    }

    IEnumerator envoyerDansBDDetRetourEditeur()
    {
        // The whole type is sent as JSON; niveauUtilisateur and niveauExperience are not edited
        // here and go out unchanged.
        yield return StartCoroutine(ajouterCaseBDD.ecrireDansBDD(
            "type_usage",
            InfoOM.typeUsageEnEdition.ID,
            JsonUtility.ToJson(InfoOM.typeUsageEnEdition),
            InfoOM.typeUsageEnEdition.version,
            InfoOM.typeUsageEnEdition.actif,
            InfoOM.typeUsageEnEdition.isPublic,
            InfoOM.typeUsageEnEdition.niveauUtilisateur,
            InfoOM.typeUsageEnEdition.niveauExperience));

        // Loaded only after the write coroutine ends, whatever its outcome.
        SceneControllerLauncher.loadByName("OM_ChoixTypeUsage");
    }

    public void clicAnnulerCreation()
    {
        SceneControllerLauncher.loadByName("OM_ChoixTypeUsage");
    }
}
