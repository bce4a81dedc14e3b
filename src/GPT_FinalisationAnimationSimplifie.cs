using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

public class GPT_FinalisationAnimationSimplifie : MonoBehaviour
{
    public GameObject ensembleVisible;
    public TMP_Dropdown choixMembreEquipePelradex;
    private ProjetAnimationSimplifiePourChatGPT localProjetAnimationSimplifie;
    private List<Utilisateur> listeMembreEquipePelradex = new List<Utilisateur>();
    private Utilisateur membrePelradexSelectionne;
    /// <summary>
    /// These ID and index lists are cleared before each run of finalisation.
    /// </summary>
    private List<int> listIDQuestionsPelradexCrees = new List<int>();
    private List<int> listPointerQuestionsSimplifiesTraitees = new List<int>();
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    AjoutModifQuestionBDD scriptionAjoutModifQuestion;
    PCA_EnregistrementAnimation enregistrementAnimation;

    // Start is called before the first frame update
    void Start()
    {
        ensembleVisible.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(ProjetAnimationSimplifiePourChatGPT inProjetAnimationSimplifiePourChatGPT)
    {
        ensembleVisible.SetActive(true);
        localProjetAnimationSimplifie = inProjetAnimationSimplifiePourChatGPT;
        // The dropdown options are listed in the same order as this list, so a dropdown index
        // selects the same member here.
        listeMembreEquipePelradex = Utilisateur.recupModerateurPelradex();
        // remplissage de la liste déroulante
        choixMembreEquipePelradex.ClearOptions();
        for (int n = 0; n < listeMembreEquipePelradex.Count; n++)
        {
            TMP_Dropdown.OptionData locaOptionData = new TMP_Dropdown.OptionData();
            locaOptionData.text = listeMembreEquipePelradex[n].contact.email;
            choixMembreEquipePelradex.options.Add(locaOptionData);
        }
    }

    public void clicValiderChoix()
    {
        // Relies on the dropdown index matching the member list. An empty list would fail here.
        membrePelradexSelectionne = listeMembreEquipePelradex[choixMembreEquipePelradex.value];
        listIDQuestionsPelradexCrees.Clear();
        listPointerQuestionsSimplifiesTraitees.Clear();
        dialog.Open("Le projet va être ajouté dans l'espace création de " + membrePelradexSelectionne.contact.email, () => { StartCoroutine(creationProjetAnimationPelradex()); }, "Confirmer",
        () => { }, "Annuler");
    }

    IEnumerator creationProjetAnimationPelradex()
    {
        yield break;
    }
}
