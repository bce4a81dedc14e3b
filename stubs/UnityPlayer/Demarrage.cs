// Stand-in of the Unity player's start: starts the server stand-in, points the application's
// address settings at it and loads the first scene, as the built player would.
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace UnityPlayer
{
    public static class Demarrage
    {
        public const string premiereScene = "Mc_Login";

        /// Starts Serveur on a free port of 127.0.0.1, seeded from fichierDonnees (default: the shipped donnees.json).
        public static Serveur.ServeurLocal Lancer(string fichierDonnees = null, bool chargerPremiereScene = true)
        {
            fichierDonnees = fichierDonnees ?? Path.Combine(AppContext.BaseDirectory, "donnees.json");
            Serveur.ServeurLocal serveur = Serveur.ServeurLocal.Demarrer(fichierDonnees);
            PointerVers(serveur.Adresse);
            if (chargerPremiereScene)
            {
                SceneManager.LoadScene(premiereScene);
                Lecteur.Frames(2);
            }
            return serveur;
        }

        /// Every address setting of the application goes to the server stand-in.
        public static void PointerVers(string adresse)
        {
            InfoGeneral.adresseServer = adresse;
            InfoGeneral.adresseOpenAI = adresse;
            InfoPelradexFamille.adressePelradexFamille = adresse;
            InfoPelradexFamille.adresseEspaceParents = adresse;
            PineconeOperations.adresseIndexImage = adresse + "pinecone/image-captions-index";
            PineconeOperations.adresseIndexQuestion = adresse + "pinecone/questions-index";
            PineconeOperations.adresseIndexImageTest = adresse + "pinecone/image-index";
            PineconeOperations.adresseIndexQuestionTest = adresse + "pinecone/question-index";
        }
    }
}
