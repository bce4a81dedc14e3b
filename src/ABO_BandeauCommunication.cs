/*
 * Communication banner that pages through a list of messages one at a time. For each message it
 * shows the title, the text with its image, the date, the position and an optional link button.
 * init picks the starting message: the first one when the user asked, otherwise the first whose ID
 * is not yet in the user's read list. Each shown message is added to that list and saved to disk
 * at once, so later automatic calls skip it. The next and previous handlers move
 * indexElementAffiche and hide the banner when they step past either end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ABO_BandeauCommunication : MonoBehaviour
{
    public GameObject ensembleVisible;
    public GameObject boutonAfficherCommunication;
    public Text titreElementCommunication;

    public AfficheurTexteEtImage descriptionElemementCommunication;
    public Text dateElement;
    public Text numeroElement;
    public GameObject boutonElementPrecedant;

    public Text texteUrl;
    public GameObject boutonURL;
    
    /// <summary>
    /// Inspector switch. When it is set and the list is not empty, init shows the button that lets
    /// the user reopen the communications.
    /// </summary>
    public bool afficherBoutonRevoirNotif;

    /// <summary>
    /// Index in localListElementCommunication of the message on screen. During init's search, -1
    /// means no unread message was found.
    /// </summary>
    int indexElementAffiche;

    List<ElementCommunication> localListElementCommunication;

    EnregistrementStatCommPelradex enregistrementStatCommPelradex;

    public DialogueModaleLauncher dialog;

    private void Awake()
    {
        ensembleVisible.SetActive(false);
        boutonAfficherCommunication.SetActive(false);

        // Added at runtime; clicURL runs its coroutine to record link clicks.
        enregistrementStatCommPelradex = gameObject.AddComponent<EnregistrementStatCommPelradex>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void clicVoirLesCommunicationsPelradex()
    {
        // Reopens from the shared list of active communications, starting at the first item
        // whether it was read or not.
        init(ElementCommunication.listElementCommunicationActif, true);
    }

    public void init(List<ElementCommunication> inListElementCommunication, bool inDemandeParUtilisateur)
    {
        

        localListElementCommunication = inListElementCommunication;

        // The list is stored even when it is empty. Then nothing is shown, and the banner stays
        // hidden from Awake.
        if (inListElementCommunication.Count > 0)
        {
            if (afficherBoutonRevoirNotif)
            {
                boutonAfficherCommunication.SetActive(true);
            }

            if (inDemandeParUtilisateur)
            {
                afficherElementCommunication(0);
            }
            else
            {
                // Stays -1 only if the loop finds no unread ID, since afficherElementCommunication
                // sets the index for the item it shows.
                indexElementAffiche = -1;
                for (int i = 0; i < localListElementCommunication.Count; i++)
                {
                    if (!(InfoEU.espaceUtilisateur.listIdCommunicationDejaLu.Contains(localListElementCommunication[i].ID)))
                    {
                        afficherElementCommunication(i);
                        break;
                    }
                }

                if (indexElementAffiche == -1)
                {
                    ensembleVisible.SetActive(false);
                }
            }



        }

    }

    public void afficherElementCommunication(int inIndexElementAffiche)
    {
        
        ensembleVisible.SetActive(true);

        indexElementAffiche = inIndexElementAffiche;
        
        // A null entry hides the banner instead of filling the fields.
        if(localListElementCommunication[indexElementAffiche] != null)
        {


            titreElementCommunication.text = localListElementCommunication[indexElementAffiche].nom;

            descriptionElemementCommunication.init(localListElementCommunication[indexElementAffiche].description, localListElementCommunication[indexElementAffiche].lienImage, "upload/Image/Notifications/", localListElementCommunication[indexElementAffiche].idImage);

            dateElement.text = localListElementCommunication[indexElementAffiche].dateApparation.recupDateTexte();
            // Shows a one-based position, e.g. index 2 in a list of 5 shows "3 / 5".
            numeroElement.text = (indexElementAffiche+1).ToString()+" / " + localListElementCommunication.Count.ToString();
            // Previous is hidden on the first item. Next stays visible, and clicElementSuivant
            // closes the banner when it runs past the last item.
            boutonElementPrecedant.SetActive(indexElementAffiche>0);

            // The link button shows only when both the URL and its label are non-empty.
            if(localListElementCommunication[indexElementAffiche].urlExterne != "" && localListElementCommunication[indexElementAffiche].nomURL != "")
            {
                texteUrl.text = localListElementCommunication[indexElementAffiche].nomURL;
                boutonURL.SetActive(true);
            }
            else
            {
                texteUrl.text = "";
                boutonURL.SetActive(false);
            }


            // espaceUtilisateur.txt is rewritten only when the ID is new, so viewing a read
            // message again causes no disk write.
            if (!(InfoEU.espaceUtilisateur.listIdCommunicationDejaLu.Contains(localListElementCommunication[indexElementAffiche].ID)))
            {
                InfoEU.espaceUtilisateur.listIdCommunicationDejaLu.Add(localListElementCommunication[indexElementAffiche].ID);
                saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/espaceUtilisateur.txt", JsonUtility.ToJson(InfoEU.espaceUtilisateur));

            }
        }
        else
        {
            ensembleVisible.SetActive(false);
        }


    }

    public void clicURL()
    {
        Application.OpenURL(localListElementCommunication[indexElementAffiche].urlExterne);

        dialog.OpenMessageOuvertureNavigateur();

        

        // Records the click after the browser has been opened and the notice dialog shown. The
        // coroutine runs on this component.
        StartCoroutine(enregistrementStatCommPelradex.enregistrementClicUrlCommunication(localListElementCommunication[indexElementAffiche]));

    }

    public void clicElementSuivant()
    {
        indexElementAffiche++;

        if(indexElementAffiche < localListElementCommunication.Count)
        {
            afficherElementCommunication(indexElementAffiche);
        }
        else
        {
            ensembleVisible.SetActive(false);
        }
    }

    public void clicElementPrecedant()
    {
        indexElementAffiche--;

        if (indexElementAffiche >= 0)
        {
            afficherElementCommunication(indexElementAffiche);
        }
        else
        {
            ensembleVisible.SetActive(false);
        }
    }
}
