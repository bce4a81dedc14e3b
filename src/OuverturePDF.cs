/*
 * Opens an animation's PDF: in an offline session from the local launcher folder for platform
 * codes 0 to 2, otherwise, when the internet check passes, through a dialog offering to open the
 * server copy or have it emailed.
 */
using UnityEngine;
using UnityEngine.Events;
using System;


using Debug = UnityEngine.Debug;

/// <summary>
/// Permet d'ouvrir les pdf des animations en local ou a travers le server
/// </summary>
public class OuverturePDF : MonoBehaviour
{
    public static void ouvrirPDFanimation(AnimationAutomate inAnimation, DialogueModaleLauncher inDialog)
    {
        // Only the first entry of listDocuments is used, so the animation needs at least one
        // document.
        ouvrirPDF("/repertoireGeneral/ensemblePDF", "DocumentAnimation/", inAnimation.nom, inAnimation.listDocuments[0], inDialog);
    }

    public static void ouvrirPDF(string inRepertoireDevice, string inRepertoireEnLigne, string inNomAnimation, string inNomDocument, DialogueModaleLauncher inDialog)
    {
        OuvirOuEnvoyerLien localOuvirOuEnvoyerLien;

        string lienPDFenLigne = InfoGeneral.adresseServer + inRepertoireEnLigne + inNomDocument;
        // The user's email goes into the static envoyerEmailBDD.emailClient before any check, even
        // when no document is named.
        envoyerEmailBDD.emailClient = InfoEU.espaceUtilisateur.utilisateurActuel.contact.email;

        //Ouverture du document ...
        if (inNomDocument != "")
        {
            FonctionDebug.Log("ouverture pdf : " + inNomDocument);


            if (InfoMC.sessionHorsLigne) {
                // The local path becomes a file URL with spaces written as %20; any other platform
                // code only gets the offline message.
                if (PlateformeUtilise.actuelle == 0 || PlateformeUtilise.actuelle == 1 || PlateformeUtilise.actuelle == 2) {
                    //sur ordinateur : ouverture du document
                    Application.OpenURL("file:///" + (InfoGeneral.repertoireLauncher + (inRepertoireDevice + "/" + inNomDocument)).Replace(" ", "%20"));
                } else {
                    inDialog.Open("Impossible d'accéder à cette fonctionnalité hors-ligne. ", delegate () { });
                }
                return;
            }

            if (InfoMC.sessionHorsLigne) {
                inDialog.Open("Impossible d'accéder à cette fonctionnalité hors-ligne. ", delegate () { });
                return;
            }
                        

            if (fonctionGeneral.CheckForInternetConnection() == true)
            {
                // A new OuvirOuEnvoyerLien component is added to the dialog's GameObject on each
                // call; Ouvrir passes an empty email and name, the mail button passes the user's
                // email and the animation name, and Annuler does nothing.
                localOuvirOuEnvoyerLien = inDialog.gameObject.AddComponent<OuvirOuEnvoyerLien>();
                inDialog.Open("Voulez vous ouvrir le document ou le recevoir sur votre email ?", delegate ()
                {
                    localOuvirOuEnvoyerLien.init(lienPDFenLigne, inDialog, "", "");

                }, "Ouvrir", delegate ()
                {
                    localOuvirOuEnvoyerLien.init(lienPDFenLigne, inDialog, envoyerEmailBDD.emailClient, inNomAnimation);
                    

                }, "Recevoir par mail", delegate ()
                {

                }, "Annuler", false);

                return;
            }

            // Reached when online and the connection check fails; an empty document name skips
            // every branch.
            inDialog.Open("Vous avez besoin de vous connecter à internet pour ouvrir le PDF.", delegate () { });
        }
    }
}
