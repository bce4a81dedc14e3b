/*
 * Shows one conference slide's data block through one of two displayers, one with sound and one
 * without, depending on whether the block has sound. init must run first: it stores the block, the
 * sound player and the dialog launcher that the click handlers use later. With sound, it waits for
 * the block to load, shows the sound bar and shows the karaoke button only for karaoke sound data.
 * Without sound, it only starts the load. The click handlers then play the sound and mark this
 * slide as selected among the entries of QuestionConference's shared list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AfficheurDiapoConference : MonoBehaviour
{

    public AfficheurBlocImageSon afficheurBlocAvecSon;
    public AfficheurBlocImageSon afficheurBlocSansSon;
    public GameObject barreSon;
    public GameObject boutonKaraoke;
    public GameObject sonSelectionne;


    DataBlock localDataBloc;
    DiffuseurSonAppli diffuseurSon;
    DialogueModaleLauncher dialog;

    // Use this for initialization
    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator init(DataBlock inDataBloc, DiffuseurSonAppli inDiffuseurSon, DialogueModaleLauncher inDialog)
    {

        localDataBloc = inDataBloc;
        diffuseurSon = inDiffuseurSon;
        dialog = inDialog;

        // The sound branch waits for its load to finish, but the silent branch only starts its
        // coroutine, so init can return before a silent block has finished loading.
        if (inDataBloc.sonDispo() == true)
        {
            yield return StartCoroutine(afficheurBlocAvecSon.chargeBlocCoroutine(inDataBloc, inDiffuseurSon, false, false, true, lancerChargementURLsystematiquement: true));
            afficheurBlocSansSon.gameObject.SetActive(false);

            barreSon.SetActive(true);

            // If no preloaded sound data is found, the result is null and the karaoke button stays
            // hidden.
            DonneeSon donneeSon = DonneeSon.recupDonneeSonPrecharge(inDataBloc.idDonneeSon);
            if (donneeSon != null && donneeSon.isKaraoke())
            {
                boutonKaraoke.SetActive(true);
            }
            else
            {
                boutonKaraoke.SetActive(false);
            }

        }
        else
        {
            StartCoroutine(afficheurBlocSansSon.chargeBlocCoroutine(inDataBloc, inDiffuseurSon, false, false, false, lancerChargementURLsystematiquement: true));
            afficheurBlocAvecSon.gameObject.SetActive(false);

            barreSon.SetActive(false);
        }

        sonSelectionne.SetActive(false);


        // Cleared on every init so that a karaoke launch requested for an earlier slide does not
        // start automatically here.
        diffuseurSon.lancerKaraokeAutomatique = false;
    }


    public void clicLancerSonNormal()
    {

        noterLeSonCommeSelectionne();

        afficheurBlocAvecSon.selectionDuSon(true);
    }

    public void clicLancerSonKaraoke()
    {
        // For clients other than JukeBox clients, the sound is not started and only the dialog
        // opens. This path does not call noterLeSonCommeSelectionne, unlike the normal launch.
        if (AccesAppli.estClientJukeBox())
        {
            diffuseurSon.lancerKaraokeAutomatique = true;
            afficheurBlocAvecSon.selectionDuSon(true);
        } else
        {
            dialog.Open("Cette fonctionnalité est uniquement accessible aux clients du JukeBox de Pelradex.", () => {

            });
        }
    }

    public void noterLeSonCommeSelectionne()
    {
        // Clears the selected flag on every entry of the static list shared by the scene, then
        // sets it only on this slide, so at most one flag is visible after the call.
        for (int i = 0; i < QuestionConference.listAfficheurDiapoConference.Count; i++)
        {
            QuestionConference.listAfficheurDiapoConference[i].sonSelectionne.SetActive(false);
        }

        sonSelectionne.SetActive(true);
    }

}
