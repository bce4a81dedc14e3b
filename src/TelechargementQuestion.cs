using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class TelechargementQuestion : MonoBehaviour
{

    AfficheurTelechargementAnimation afficheurTelechargement;
    public DialogueModaleLauncher dialog;
    public List<QuestionEnLigne> listQuestionsAnimation = new List<QuestionEnLigne>();

    // Tableaux de nom de dossiers
    public const string nomDossierTypeUsage = "/TypeUsage";
    public const string nomFichirExtensionGraphique = "/ExtensionGraphique";
    public const string nomFichierDonneeSon = "/DonneeSon";
    public const string nomFichierDonneeImage = "/DonneeImage";
    public const string nomFichierDonneeVideo = "/DonneeVideo";
    public const string nomFichierQuestion = "/Question";

    //Tableaux d'id qui permet de verifier ce qu'on a deja charge.
    //on a besoin que ce soit public static car il doit se vider lors du lancement On vide quand navigation depuis menu principal.
    public static List<int> listIdTypeUsageDejaCharge = new List<int>();
    public static List<int> listIdQuestionDejaCharge = new List<int>();
    public static List<int> listIdDonneeImageDejaCharge = new List<int>();
    public static List<int> listIdDonneeSonDejaCharge = new List<int>();
    public static List<int> listIdDonneeVideoDejaCharge = new List<int>();

    DownloadFileFromServer downloadFileFromServer;
    LectureListBDD lectureDonneeBibli;

    const int NB_TENTATIVE_MAX_CHARGEMENT_IMAGE = 3;

    //variable utilisé par IEnumerator
    QuestionEnLigne questionEnCoursTelechargement;

    /// <summary>
    /// FONCTION UNITY
    /// </summary>
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        //declenchement affichage progression question telechargement (pourcentage de telechargement image, son, etc...)
        if (downloadFileFromServer != null && downloadFileFromServer.www != null && !downloadFileFromServer.www.isDone && downloadFileFromServer.www.downloadProgress < 1)
        {
            afficheurTelechargement.majTelechargementMedia("Média " + ((int)(downloadFileFromServer.www.downloadProgress * 100)).ToString() + "%");
        }

    }

    /// <summary>
    /// Fonction principal de telechargement, on recupere phase et pedagogie à partir de id vers la ou on est rendu du telechargement (begin est int marquant l'avancement de la fonction).
    /// </summary>
    public IEnumerator telechargementQuestionsTypeUsageDeAnimation(AnimationAutomate inAnimationEnCoursDeTelechargement, AfficheurTelechargementAnimation inAfficheurTelechargementAnimation)
    {
        // on vide les erreurs.
        ErreurChargementQuestion.reset();
        afficheurTelechargement = inAfficheurTelechargementAnimation;

        yield return null;
        afficheurTelechargement.majProgressionTelechargement();

        // creation downloadfileServeur
        if (this.downloadFileFromServer == null)
        {
            this.downloadFileFromServer = this.gameObject.AddComponent<DownloadFileFromServer>();
        }

        // telechargement liste des id de questions a charger

        List<int> localListIdQuestionACharger = new List<int>();
        // - on parcourt toutes les sequences
        for (int indexS = 0; indexS < inAnimationEnCoursDeTelechargement.listSequences.Count; indexS++)
        {
            // - on telecharge l'image de fond de sequence si elle existe
            if (inAnimationEnCoursDeTelechargement.listSequences[indexS].idImageBibli != -1)
            {
                yield return StartCoroutine(this.telechargementDonneeImage(inAnimationEnCoursDeTelechargement.listSequences[indexS].idImageBibli));
            }
            else if (inAnimationEnCoursDeTelechargement.listSequences[indexS].lienImage != "")
            {
                yield return StartCoroutine(this.downloadFileFromServer.imageFromServerToDevice("upload/Image/AnimationAuto/", TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement), inAnimationEnCoursDeTelechargement.listSequences[indexS].lienImage));
            }

            // - on parcourt les questions de chaque sequences
            for (int indexQ = 0; indexQ < inAnimationEnCoursDeTelechargement.listSequences[indexS].listQuestions.Count; indexQ++)
            {
                // - on verifie que la question n'est pas deja dans la liste a charger
                if (!localListIdQuestionACharger.Contains(inAnimationEnCoursDeTelechargement.listSequences[indexS].listQuestions[indexQ]))
                {
                    localListIdQuestionACharger.Add(inAnimationEnCoursDeTelechargement.listSequences[indexS].listQuestions[indexQ]);
                }
                else
                {
                    Debug.Log("Question " + inAnimationEnCoursDeTelechargement.listSequences[indexS].listQuestions[indexQ].ToString() + " deja dans question a charger...");
                }
            }
        }

        afficheurTelechargement.majProgressionTelechargement();

        yield return null;

        // chargement liste des questions en ligne.

        LectureListBDD lectureListQuestion = this.gameObject.AddComponent<LectureListBDD>();

        // chargement dans la bdd des questions à charger.
        yield return StartCoroutine(lectureListQuestion.lancerLecture("questions", FonctionGeneral.convertirListIntEnListString(localListIdQuestionACharger), false, ""));

        yield return null;

        // affichage et enregistrement des questions sur l'appareil. utilise les json qu'on vient de recuperer
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Question en ligne", lectureListQuestion.recupTableauJson(), listQuestionsAnimation, null, null))
        {
            ErreurChargementQuestion.ajouterErreur(null, "Problème de recuperation de la liste de question...");
            yield break;
        }

        FonctionDebug.Log(listQuestionsAnimation.Count.ToString() + " questions chargés depuis BDD");
        if (listQuestionsAnimation.Count < localListIdQuestionACharger.Count)
        {
            // si on a pas recupere la meme quantite de question, c'est qu'il y a un probleme -> on affiche les questions non charges
            List<int> listIdQuestionsManquantes = new List<int>();
            for (int indexQ = 0; indexQ < localListIdQuestionACharger.Count; indexQ++)
            {
                if (QuestionEnLigne.recupQuestionDansListVsID(localListIdQuestionACharger[indexQ], listQuestionsAnimation) == null)
                {
                    listIdQuestionsManquantes.Add(localListIdQuestionACharger[indexQ]);
                }
            }
            for (int index = 0; index < listIdQuestionsManquantes.Count; index++)
            {
                FonctionDebug.Log("question " + listIdQuestionsManquantes[index].ToString() + " non chargée");
            }

        }

        afficheurTelechargement.majProgressionTelechargement();


        // Telechargement des PJ des question et des assetbundle complementaire de chaque type usage
        yield return StartCoroutine(this.telechargementListeQuestionAnimationAvecPJ());

    }

    /// <summary>
    /// Fonction qui telecharge toutes le questions en ligne de la liste des questions, ainsi que leurs pieces jointes.
    /// </summary>
    /// <returns></returns>

    IEnumerator telechargementListeQuestionAnimationAvecPJ()
    {
        for (int index = 0; index < listQuestionsAnimation.Count; index++)
        {
            FonctionDebug.Log("Telechargement question : " + listQuestionsAnimation[index].recupQuestionTexte());

            yield return StartCoroutine(telechargementPJEtTypeUsage(listQuestionsAnimation[index]));
            afficheurTelechargement.majProgressionTelechargement();
            yield return null;
        }
    }
    /// <summary>
    /// telechargement d'une question en ligne et de ses pieces jointes (index, texte, reponse, video, audio) non encore telecharge, et de la regle
    //  du jeu associe specifie dans le typeUsage
    // ** pieces jointes : index - texte,  reponses - texte, video, audio
    // * pas de choix des documents à charger, on charge toujours toutes les pieces jointes de reponse car on ne connait pas les reponses à l'avance
    /// </summary>
    /// <param name="inQuestionEnLigne"></param>
    /// <returns></returns>
    IEnumerator telechargementPJEtTypeUsage(QuestionEnLigne inQuestionEnLigne)
    {
        //Question non null et pas encore chargée
        if (inQuestionEnLigne != null && !listIdQuestionDejaCharge.Contains(inQuestionEnLigne.ID))
        {
            FonctionDebug.Log("Debut chargement question " + inQuestionEnLigne.ID.ToString());

            // on commence par recuperer l'extension graphic si la question en ressort une
            if (inQuestionEnLigne.ID_extensionGraphique != -1)
            {
                yield return StartCoroutine(telechargementExtensionGraphique(inQuestionEnLigne));
            }

            // on regarde si on a pas deja charge le type usage de la question
            if (inQuestionEnLigne.listTypeUsage != null && inQuestionEnLigne.listTypeUsage.Count > 0 && inQuestionEnLigne.listTypeUsage[0] != -1 && !listIdTypeUsageDejaCharge.Contains(inQuestionEnLigne.listTypeUsage[0]))
            {
                //ATTENTION : inQuestionEnLigne.listTypeUsage[0] est important vu qu'il on doit avoir au pire une valeur -1, si on a un tableau vide, il y aura un bug.
                yield return StartCoroutine(this.telechargementMAJtypeUsage(inQuestionEnLigne));
            }

            // on envoi les bout pour recuperer chaque piece jointes, et on remplace l'url par l'emplacement de la PJ sur l'appareil.
            yield return StartCoroutine(this.telechargementPiecesJointesQuestion(inQuestionEnLigne));

            yield return null;

            // à condition que la Question n'a pas d'erreur de telechargement de PJ
            if (!ErreurChargementQuestion.isErreurSurQuestion(inQuestionEnLigne))
            {
                //on JSONnise la question
                //on l'enregistre
                if (saveOnDisk.saveJson(TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement) + "//Question" + inQuestionEnLigne.ID.ToString() , JsonUtility.ToJson(inQuestionEnLigne)))
                {
                    //on l'inscrit dans les questions chargées.
                    listIdQuestionDejaCharge.Add(inQuestionEnLigne.ID);
                }
                else
                {
                    ErreurChargementQuestion.ajouterErreur(inQuestionEnLigne, "Problème enregistrement de la question sur device...");
                }
            }
            yield return null;
        }
        else if(inQuestionEnLigne != null)
        {
            FonctionDebug.Log("Question " + inQuestionEnLigne.ID.ToString() + " déjà chargée.");
        }

    }
    IEnumerator telechargementExtensionGraphique(QuestionEnLigne inQuestionEnLigne)
    {
        int inIdExtensionGraphique = inQuestionEnLigne.ID_extensionGraphique;
        {
            ExtensionGraphiqueQuestion localExtensionGraphique = ExtensionGraphiqueQuestion.recupinExtensionGraphiqueQuestionPrecharge(inIdExtensionGraphique);

            if (localExtensionGraphique == null)
            {
                LectureListBDD lectureExtensionGraphique = this.gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureExtensionGraphique.lancerLecture("extension_graphique", inIdExtensionGraphique.ToString(), false, ""));
                try
                {

                    List<ExtensionGraphiqueQuestion> tempList;
                    tempList = FonctionGeneral.recupListObjetApartirJson<ExtensionGraphiqueQuestion>(lectureExtensionGraphique.recupTableauJson());

                    localExtensionGraphique = tempList[0];
                    int tempId = localExtensionGraphique.ID;
                    FonctionDebug.Log("Recup extension graphique = " + tempId.ToString());
                }
                catch (System.Exception e)
                {
                    localExtensionGraphique = null;
                    FonctionDebug.Log(e.ToString());
                }
            }
            if (localExtensionGraphique != null)
            {

                string tempCheminEnregistrementExtensionGraphique = TelechargementAnimation.recupNomDossierAnimationEnCoursTelechargement() + nomFichirExtensionGraphique + inIdExtensionGraphique.ToString();

                //on rentre l'extension graphique transformée en json dans le fichier JSON
                yield return null;
                if (!saveOnDisk.saveJson(tempCheminEnregistrementExtensionGraphique, JsonUtility.ToJson(localExtensionGraphique)))
                {
                    ErreurChargementQuestion.ajouterErreur(inQuestionEnLigne, "Problème d'enregistrement de l'extension graphique " + inIdExtensionGraphique.ToString() + "...");
                    yield break;
                }
                yield return StartCoroutine(this.afficheurTelechargement.telechargementAnimation.telechargementVersionGraphique(localExtensionGraphique.idVersionGraphique));
                if (this.afficheurTelechargement.telechargementAnimation.tempErrorMessage != "")
                {
                    ErreurChargementQuestion.ajouterErreur(inQuestionEnLigne, "Problème d'enregistrement de version graphique : " + afficheurTelechargement.telechargementAnimation.tempErrorMessage);
                    yield break;
                }
                yield return null;
            }
            else
            {
                ErreurChargementQuestion.ajouterErreur(inQuestionEnLigne, "Problème de recuperation extension graphique " + inIdExtensionGraphique.ToString() + ".");

                yield break;
            }

        }
    }
    IEnumerator telechargementMAJtypeUsage(QuestionEnLigne inQuestionEnLigne)
    {
        int inIdTypeUsage = inQuestionEnLigne.listTypeUsage[0];
        {
            TypeUsage localTypeUsage = TypeUsage.recupTypeUsageAvecId(inIdTypeUsage, TypeUsage.listPrecharge);
            if (localTypeUsage == null)
            {
                LectureListBDD lectureTypeUsage = this.gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureTypeUsage.lancerLecture("type_usage", inIdTypeUsage.ToString(), false, ""));
                try
                {
                    List<TypeUsage> tempList;
                    tempList = FonctionGeneral.recupListObjetApartirJson<TypeUsage>(lectureTypeUsage.recupTableauJson());
                    localTypeUsage = tempList[0];

                    string tempId = localTypeUsage.nom;
                    FonctionDebug.Log("Type usage recup = " + tempId);
                }
                catch (System.Exception e)
                {
                    localTypeUsage = null;
                    FonctionDebug.Log(e.ToString());
                }
            }
            if (localTypeUsage != null)
            {

                string tempCheminEnregistrementTypeUsage = InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleTypeUsage/TypeUsage" + inIdTypeUsage.ToString();


                //on rentre le type usage transformé en json dans le fichier JSON
                yield return null;
                if (!saveOnDisk.saveJson(tempCheminEnregistrementTypeUsage, JsonUtility.ToJson(localTypeUsage)))
                {
                    ErreurChargementQuestion.ajouterErreur(inQuestionEnLigne, "Problème d'enregistrement du type d'usage " + inIdTypeUsage.ToString() + ".");
                    yield break;
                }

                if (localTypeUsage.listAssetBundleComplementaire.Count > 0 && localTypeUsage.listAssetBundleComplementaire[0] != "")
                {
                    yield return StartCoroutine(this.downloadFileFromServer.assetBundleFromServerToDevice("assetBundle3/VersionGraphique/", InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleVersionGraphique", localTypeUsage.listAssetBundleComplementaire[0]));
                    if (this.downloadFileFromServer.problemeDetecte != "")
                    {
                        FonctionDebug.Log(this.downloadFileFromServer.problemeDetecte + " sur chargement assetbundle " + localTypeUsage.listAssetBundleComplementaire[0]);
                        ErreurChargementQuestion.ajouterErreur(inQuestionEnLigne, "Problème téléchargement assetbundle " + localTypeUsage.listAssetBundleComplementaire[0] + ".");
                        yield break;
                    }
                }

                //on inscrit l'id du type usage dans la liste des types usage charges
                listIdTypeUsageDejaCharge.Add(inIdTypeUsage);

                yield return null;
                // on telecharge l'assetbundle de la regle.
                if (localTypeUsage.nomRegleJeu != "" && !TelechargementAnimation.listRegleDuJeuDejaCharge.Contains(localTypeUsage.nomRegleJeu))
                {
                    yield return StartCoroutine(this.downloadFileFromServer.assetBundleFromServerToDevice("assetBundle3/RegleDuJeu/", InfoGeneral.repertoireLauncher + "/repertoireGeneral/ensembleRegleDuJeu", localTypeUsage.nomRegleJeu));
                    TelechargementAnimation.listRegleDuJeuDejaCharge.Add(localTypeUsage.nomRegleJeu);
                }
                yield return null;
            }
            else
            {
                ErreurChargementQuestion.ajouterErreur(inQuestionEnLigne, "Problème de recuperation du type d'usage " + inIdTypeUsage.ToString() + ".");
            }

        }
    }

    /// <summary>
    /// Fonction pour effectuer le telechargement des pieces jointes des questions.
    /// </summary>
    /// <param name="inQuestion"></param>
    /// <returns></returns>
    IEnumerator telechargementPiecesJointesQuestion(QuestionEnLigne inQuestion)
    {
        //on stocke la question en cours de traitement pour l'envoyer en parametre à chaque IEnumerator de telechargement de bloc. pour toujours savoir 
        //à quelle question on se réfere
        questionEnCoursTelechargement = inQuestion;


        yield return StartCoroutine(this.telechargementPiecesJointesListeDataBloc(inQuestion.question));
        yield return StartCoroutine(this.telechargementPiecesJointesListeDataBloc(inQuestion.reponses));
        yield return StartCoroutine(this.telechargementPiecesJointesListeDataBloc(inQuestion.indices));
        yield return StartCoroutine(this.telechargementPiecesJointesListeDataBloc(inQuestion.astuce));

    }
    IEnumerator telechargementPiecesJointesListeDataBloc(List<DataBlock> inListDataBloc)
    {
        if (inListDataBloc != null && inListDataBloc.Count > 0)
        {
            for (int index = 0; index < inListDataBloc.Count; index++)
            {
                yield return null;
                if (inListDataBloc[index] != null) yield return StartCoroutine(this.telechargementPiecesJointesBloc(inListDataBloc[index]));
                yield return null;
            }
        }


    }
    IEnumerator telechargementPiecesJointesBloc(DataBlock inBloc)
    {
        // onverifie le lien et l'id de l'image bibliotheque
        if (inBloc.idDonneeImage != -1)
        {
            // si id image !=-1 -> on verifie que l'image n'est pas déjà chargee
            if (!listIdDonneeImageDejaCharge.Contains(inBloc.idDonneeImage))
            {
                yield return StartCoroutine(this.telechargementDonneeImage(inBloc.idDonneeImage));
            }
        }
        else if (inBloc.cheminImage != "")
        {
            yield return StartCoroutine(this.downloadFileFromServer.imageFromServerToDevice("upload/Image/Question/", TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement), inBloc.cheminImage));
            if (this.downloadFileFromServer.problemeDetecte != "")
            {
                ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème récupération image upload/Image/Question/" + inBloc.cheminImage);
            }
        }

        // on verifie le lien et l'id du son bibliotheque : si id son !=-1 et son pas déjà chargé
        if (inBloc.idDonneeSon != -1 && !listIdDonneeSonDejaCharge.Contains(inBloc.idDonneeSon))
        {
            //verif si le son est pas deja en mémoire.
            DonneeSon tempDonneeSon;
            tempDonneeSon = DonneeSon.recupDonneeSonPrecharge(inBloc.idDonneeSon);
            if (tempDonneeSon == null)
            {
                //si on l'a pas recuperer, on le telecharge depuis la bdd
                if (lectureDonneeBibli == null) lectureDonneeBibli = this.gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureDonneeBibli.lancerLecture("bibliotheque_son", inBloc.idDonneeSon.ToString(), false, ""));
                try
                {
                    tempDonneeSon = JsonUtility.FromJson<DonneeSon>(lectureDonneeBibli.recupTableauJson()[0]);
                    FonctionDebug.Log("Chargement son bibli ok : " + tempDonneeSon.nom);
                }
                catch (System.Exception)
                {
                    tempDonneeSon = null;
                }
            }
            if (tempDonneeSon != null)
            {
                yield return StartCoroutine(this.downloadFileFromServer.fileFromServerToDevice("upload/Sons/BibliothequeSon/", TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement), tempDonneeSon.nomServeur));
                yield return null;
                if (this.downloadFileFromServer.problemeDetecte != "")
                {
                    ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème téléchargement son bibliotheque " + tempDonneeSon.nom);
                }
                else
                {
                    if (!saveOnDisk.saveJson(TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement) + "//DonneeSon" + inBloc.idDonneeSon.ToString(), JsonUtility.ToJson(tempDonneeSon)))
                    {
                        ErreurChargementQuestion.ajouterErreur(questionEnCoursTelechargement, "Problème d'enregistrement de donnee son " + inBloc.idDonneeSon.ToString() + ".");
                    }
                    else
                    {
                        listIdDonneeSonDejaCharge.Add(inBloc.idDonneeSon);
                    }
                    yield return null;
                }
            }
            else
            {
                ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème récupération son bibliotheque " + inBloc.idDonneeSon.ToString());
            }
        }
        else if (inBloc.cheminSon != "")
        {
            yield return StartCoroutine(this.downloadFileFromServer.fileFromServerToDevice("upload/Sons/Question/", TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement), inBloc.cheminSon));
            yield return null;
            if (this.downloadFileFromServer.problemeDetecte != "")
            {
                ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème récupération son " + inBloc.cheminSon);
            }
        }

        // on verifie l'id de la video bibliotheque
        if (inBloc.idDonneeVideo != -1)
        {
            // si id video !=-1 -> on verifie que la video n'est pas déjà chargee
            if (!listIdDonneeVideoDejaCharge.Contains(inBloc.idDonneeVideo))
            {
                //verif si la video est pas deja en mémoire.
                DonneeVideo tempDonneeVideo;
                tempDonneeVideo = DonneeVideo.recupDonneeVideoPrecharge(inBloc.idDonneeVideo);
                ExtraitVideo localExtraitVideo = null;

                if (tempDonneeVideo == null)
                {
                    //si on l'a pas recuperer, on le telecharge depuis la bdd
                    if (lectureDonneeBibli == null) lectureDonneeBibli = this.gameObject.AddComponent<LectureListBDD>();
                    yield return StartCoroutine(lectureDonneeBibli.lancerLecture("bibliotheque_video", inBloc.idDonneeVideo.ToString(), false, ""));
                    try
                    {
                        tempDonneeVideo = JsonUtility.FromJson<DonneeVideo>(lectureDonneeBibli.recupTableauJson()[0]);
                        FonctionDebug.Log("Chargement son bibli ok : " + tempDonneeVideo.legende);
                    }
                    catch (System.Exception)
                    {
                        tempDonneeVideo = null;
                    }
                }
                if (tempDonneeVideo != null && tempDonneeVideo.listExtrait.Count > 0 && tempDonneeVideo.listExtrait[0] != null)
                {
                    localExtraitVideo = tempDonneeVideo.listExtrait[0];
                }
                if (localExtraitVideo != null)
                {
                    if (localExtraitVideo.idBibliImage != -1)
                    {
                        yield return StartCoroutine(this.telechargementDonneeImage(localExtraitVideo.idBibliImage));

                    }
                    else if (localExtraitVideo.lienServeurApercu != "")
                    {
                        yield return StartCoroutine(this.downloadFileFromServer.imageFromServerToDevice("upload/Video/ImagePreview/", TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement), localExtraitVideo.lienServeurApercu));
                        yield return null;
                        if (this.downloadFileFromServer.problemeDetecte != "")
                        {
                            ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème téléchargement preview vidéo bibliotheque " + tempDonneeVideo.legende);
                        }
                    }

                    yield return null;
                    yield return StartCoroutine(this.downloadFileFromServer.fileFromServerToDevice("upload/Video/BibliothequeVideo/", TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement), localExtraitVideo.lienServeurVideo));
                    yield return null;
                    if (this.downloadFileFromServer.problemeDetecte != "")
                    {
                        ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème téléchargement vidéo bibliotheque " + tempDonneeVideo.legende);
                    }
                    else
                    {
                        if (!saveOnDisk.saveJson(TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement) + "//DonneeVideo" + inBloc.idDonneeVideo.ToString(), JsonUtility.ToJson(tempDonneeVideo)))
                        {
                            ErreurChargementQuestion.ajouterErreur(questionEnCoursTelechargement, "Problème d'enregistrement de donnee video " + inBloc.idDonneeVideo.ToString() + ".");
                        }
                        else
                        {
                            listIdDonneeVideoDejaCharge.Add(inBloc.idDonneeVideo);
                        }
                        yield return null;
                    }
                }
                else
                {
                    ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème récupération video bibliotheque " + inBloc.idDonneeVideo.ToString());
                }
            }
        }
    }
    IEnumerator telechargementDonneeImage(int inIdDonneeImage)
    {
        //verif si l'image est pas deja en mémoire.
        DonneeImage tempDonneeImage;
        tempDonneeImage = DonneeImage.recupDonneeImagePrecharge(inIdDonneeImage);
        if (tempDonneeImage == null)
        {
            //si on l'a pas recuperer, on le telecharge depuis la bdd
            if (lectureDonneeBibli == null) lectureDonneeBibli = this.gameObject.AddComponent<LectureListBDD>();
            yield return StartCoroutine(lectureDonneeBibli.lancerLecture("bibliotheque_image", inIdDonneeImage.ToString(), false, ""));
            try
            {
                tempDonneeImage = JsonUtility.FromJson<DonneeImage>(lectureDonneeBibli.recupTableauJson()[0]);
                FonctionDebug.Log("Chargement image bibli ok : " + tempDonneeImage.legende);
            }
            catch (System.Exception)
            {
                tempDonneeImage = null;
            }
        }
        if (tempDonneeImage != null)
        {
            yield return StartCoroutine(this.downloadFileFromServer.imageFromServerToDevice("upload/Image/BibliothequeImage/", TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement), tempDonneeImage.nomServeur));
            if (this.downloadFileFromServer.problemeDetecte != "")
            {
                ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème téléchargement image bibliotheque " + tempDonneeImage.legende);
                yield break;
            }
            string tempCheminEnregistrementDonneeImage = TelechargementAnimation.recupNomDossierEnregistrement(TelechargementAnimation.animationEnCoursDeTelechargement) + "//DonneeImage" + inIdDonneeImage.ToString();

            yield return null;
            if (!saveOnDisk.saveJson(tempCheminEnregistrementDonneeImage, JsonUtility.ToJson(tempDonneeImage)))
            {
                ErreurChargementQuestion.ajouterErreur(questionEnCoursTelechargement, "Problème d'enregistrement de donnee image " + inIdDonneeImage.ToString() + ".");
                yield break;
            }
            listIdDonneeImageDejaCharge.Add(inIdDonneeImage);
            yield return null;
        }
        else
        {
            ErreurChargementQuestion.ajouterErreur(this.questionEnCoursTelechargement, "Problème récupération image bibliotheque " + inIdDonneeImage.ToString());
        }
    }

    public static void resetDonneesDeChargement()
    {
        listIdTypeUsageDejaCharge.Clear();
        listIdQuestionDejaCharge.Clear();
        listIdDonneeImageDejaCharge.Clear();
        listIdDonneeSonDejaCharge.Clear();
        listIdDonneeVideoDejaCharge.Clear();
        ErreurChargementQuestion.reset();
    }
}
