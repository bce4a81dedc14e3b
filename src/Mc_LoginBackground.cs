/*
 * Runs in the background of the login screen. It sets the folders where offline usage and
 * challenge results are recorded. On non-WebGL builds it checks for challenge results still to be
 * sent and asks the user to log in if any exist. It also starts loading update information.
 * recuperationMiseAjour keeps the first row of mise_a_jour in InfoMC.miseAjourTelechargee, or an
 * empty MiseAJour when the read fails; Mc_Login calls it again at login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Mc_LoginBackground : MonoBehaviour
{
    LectureBDD lireMiseAjour;
    public DialogueModaleLauncher dialog;
    RemonterUtilisationAnimationServeur remonterUtilisation;


    private void Start()
    {
        remonterUtilisation = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        ChargementEnJeu.repertoireEnregistrementStatHorsLigne = InfoGeneral.repertoireLauncher + "/repertoireAnimation";
        ChargementEnJeu.repertoireEnregistrementParticipationDefi = InfoGeneral.repertoireLauncher + "/repertoireDefi/utilisations";
        ChargementEnJeu.repertoireEnregistrementStatRemueMeninge = InfoGeneral.repertoireLauncher + "/repertoireAnimation";
        if (!PlateformeUtilise.isWebGL())
        {
            remonterUtilisation.verifDonneDefiAenvoyer();
        }



        if (RemonterUtilisationAnimationServeur.donneeDefiAremonter)
        {
            dialog.Open("Vous avez participé à un défi, vous devez vous connecter pour que votre score soit pris en compte.", () => { }, "Ok");
        }

        // Created before recuperationMiseAjour starts, since that coroutine, including Mc_Login's
        // call to it, reads through this component.
        lireMiseAjour = gameObject.AddComponent<LectureBDD>();
        StartCoroutine(recuperationMiseAjour());

    }


    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator recuperationMiseAjour()
    {
        yield return StartCoroutine(lireMiseAjour.lancerLecture("mise_a_jour", false));
        try
        {
            // Only the first row is kept. An empty result makes [0] throw, and the catch turns
            // that into an empty MiseAJour.
            InfoMC.miseAjourTelechargee = FonctionGeneral.recupListObjetApartirJson<MiseAJour>(lireMiseAjour.recupTableauJson())[0];
        }
        catch (Exception)
        {
            InfoMC.miseAjourTelechargee = new MiseAJour();

        }


    }


}


/// <summary>
/// Credentials payload built by Mc_Login; the no-argument constructor leaves all three strings
/// empty rather than null.
/// </summary>
public class Mc_ObjetLogin
{
    public string adresEmail;
    public string motDepasse;
    public string nouveauMotDePasse;

    public Mc_ObjetLogin()
    {
       
        adresEmail = "";
        motDepasse = "";
        nouveauMotDePasse = "";
    }

    public Mc_ObjetLogin(string Email, string Mdp, string nouveauMdp)
    {
        adresEmail = Email;
        motDepasse = Mdp;
        nouveauMotDePasse = nouveauMdp;
    }

}
