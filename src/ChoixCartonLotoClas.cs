/*
 * Lets the user assign numbered loto cards to resident names, and keeps the shared loto game state
 * in static fields. On Start the chooser clears its static lists and rebuilds one row per entry
 * already in infoLotoLotoClas.nameCarton. addRef checks each number against CartonLotoClas.listRef
 * before cloning a row, and clicValider writes each row's card grid and name back into the static
 * dictionaries. infoLotoLotoClas.checkVictory then scores every card in play against the drawn
 * balls and fills the win lists that QuestionLoto reads. reset clears the wins and the drawn balls
 * and refills balls 1 to 90.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChoixCartonLotoClas : MonoBehaviour {


    public GameObject templateRef;
    public InputField refToAdd;
    public InputField nomDuResident;


    /// <summary>
    /// Numbers already shown as rows, which addRef uses to reject duplicates; being static it
    /// outlives the scene, hence the Clear in Start.
    /// </summary>
    public static List<string> listNumeroDejaUtilisee = new List<string>();
    /// <summary>
    /// Every row created by addRef, in creation order; clicValider rebuilds the game state from
    /// these alone.
    /// </summary>
    public static List<AfficheurReferenceLotoClas> listAfficheurCarton = new List<AfficheurReferenceLotoClas>();

    /// <summary>
    /// Set by clicValider and cleared by infoLotoLotoClas.reset.
    /// </summary>
    public static bool participantDejaChoisi = false;

    public Text errorMessage;
    public RectTransform rectTransformScrollCartone;
    public GridLayoutGroup gridLayoutGroupCarton;

    public DialogueModaleLauncher dialog;

    void Awake()
    {
        // The template stays hidden; rows are active clones of it made in addRef.
        templateRef.SetActive(false);
        errorMessage.text = "";
    }
    // Start is called before the first frame update
    void Start()
    {
        listNumeroDejaUtilisee.Clear();
 
        listAfficheurCarton.Clear();
        FonctionDebug.Log("affichage de " + infoLotoLotoClas.nameCarton.Count + " cartons");
        // Rebuilds rows from names saved by an earlier clicValider; error is false, so an unknown
        // number is skipped without a message.
        foreach(KeyValuePair<int, string> carton in infoLotoLotoClas.nameCarton)
        {
            FonctionDebug.Log("ajout " + carton.Key  + "-" + carton.Value);
            addRef(carton.Key.ToString(), false, carton.Value);
            
        }
        
        // An empty drawn list means no ball has been drawn yet, so the hint dialog is shown; its
        // callback does nothing.
        if(infoLotoLotoClas.listBallDrawned.Count == 0)
        {
            //Afficher le dialogue l'invitation à choisir des cartons
            dialog.Open("Vous pouvez assigner les cartons numérotés à des résidents pour que les gagnants soient annoncés automatiquement.",
                delegate { return; });
        }
        
        gridLayoutGroupCarton.cellSize =  FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollCartone, gridLayoutGroupCarton,6,true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Accepts refToAdd only if it is a known card reference not yet used; the input field then
    /// suggests the next number, for example accepting "07" sets it to "8". A refused single digit
    /// from 1 to 9 is retried with a leading zero, so "7" becomes "07". When error is true, a
    /// message says why a number was refused.
    /// </summary>
    void addRef(string refToAdd, bool error, string inName = "")
    {
        if ((CartonLotoClas.listRef.Contains(refToAdd)) && !(listNumeroDejaUtilisee.Contains(refToAdd)))
        {
            listNumeroDejaUtilisee.Add(refToAdd);
            this.refToAdd.text = (int.Parse(refToAdd) + 1).ToString();
            errorMessage.text = "";
            GameObject newItem = Instantiate(templateRef, templateRef.transform.parent) as GameObject;
            newItem.SetActive(true);

            AfficheurReferenceLotoClas afficheur = newItem.GetComponent<AfficheurReferenceLotoClas>();
            afficheur.entreeNumero.text = refToAdd;
            afficheur.entreeNomResident.text = inName;

            listAfficheurCarton.Add(afficheur);

           

            // New rows go to the top of the list, above earlier ones.
            newItem.transform.SetAsFirstSibling();
            newItem.transform.localScale = new Vector3(1, 1, 1);

            

            newItem.SetActive(true);
        }
        else
        {
            if((refToAdd.Length == 1) && int.Parse(refToAdd) > 0 && int.Parse(refToAdd) < 10)
            {
                addRef("0" + refToAdd, error, inName);
                return;
            }

            // A refusal clears the input field even when no message follows.
            this.refToAdd.text = "";
            if (error)
            {
                if (!CartonLotoClas.listRef.Contains(refToAdd))
                {
                    errorMessage.text = "Ce carton n'existe pas.";
                    return;
                }
                else if (listNumeroDejaUtilisee.Contains(refToAdd))
                {
                    errorMessage.text = "Ce carton à déjà été ajouté";
                }
            }
        }
    }

    public void clicAjouterRef()
    {
        // Manual entry reports errors, unlike the rebuild in Start.
        addRef(refToAdd.text, true, nomDuResident.text);
    }

    public void clicValider()
    {
        
        CartonLotoClas cartonsHelper = new CartonLotoClas();

        
        // Both dictionaries are rebuilt from the current rows only.
        infoLotoLotoClas.listCartonEnJeu.Clear();
        infoLotoLotoClas.nameCarton.Clear();
        foreach (AfficheurReferenceLotoClas afficheur in listAfficheurCarton)
        {
            // The card grid is read by reflection from a CartonLotoClas field named carton_
            // followed by the row's number text. The text must therefore match a field name
            // exactly, for example "07" reads carton_07.
            infoLotoLotoClas.listCartonEnJeu.Add(int.Parse(afficheur.entreeNumero.text), (cartonsHelper.GetType().GetField("carton_" + afficheur.entreeNumero.text).GetValue(this) as int[,]));
            infoLotoLotoClas.nameCarton.Add(int.Parse(afficheur.entreeNumero.text),afficheur.entreeNomResident.text);
        }

        participantDejaChoisi = true;

        // Returns to the previous scene once the selection is stored.
        SceneControllerLauncher.loadPrevScene();
    }


}

/// <summary>
/// Static loto state shared across scenes: balls left and drawn, the ball pending from the current
/// question, the cards in play with their names, and the win lists and counts.
/// </summary>
public class infoLotoLotoClas
{
    public static List<int> listBallDrawned = new List<int>();
    public static List<int> listBall = new List<int>();
    /// <summary>
    /// -1 means no ball is pending; QuestionLoto moves a pending ball into listBallDrawned and sets
    /// this back to -1.
    /// </summary>
    public static int ballDrawn = -1;

    /// <summary>
    /// Card number mapped to its grid, which lineOk and checkVictory read as 3 rows of 9 cells; -1
    /// marks an empty cell.
    /// </summary>
    public static Dictionary<int, int[,]> listCartonEnJeu = new Dictionary<int, int[,]>();
    public static Dictionary<int, string> nameCarton = new Dictionary<int, string>();

    public static void reset()
    {
        ChoixCartonLotoClas.participantDejaChoisi = false;

        quineWinList.Clear();

        doubleQuineWinList.Clear();

        cartonPleinWinList.Clear();
        
        listBallDrawned.Clear();
        ballDrawn = -1;
        listBall.Clear();
        // Refills balls 1 to 90; the bound 91 is excluded.
        for (int i = 1; i < 91; i++)
        {
            listBall.Add(i);
        }
    }


    /// <summary>
    /// Caps per win type: once a type's count reaches its cap, checkVictory records no new win of
    /// that type.
    /// </summary>
    public static int nbMaxQuine = 99;
    public static int nbMaxDoubleQuine = 99;
    public static int nbMaxCarton = 99;

    public static int nbQuineWin = 0;
    public static List<int> quineWinList = new List<int>();

    public static int nbDoubleQuineWin = 0;
    public static List<int> doubleQuineWinList = new List<int>();


    public static int nbCartonWin = 0;
    public static List<int> cartonPleinWinList = new List<int>();

    /// <summary>
    /// A row is complete when every cell that is not -1 holds a drawn ball, so a row made only of
    /// -1 cells also counts as complete.
    /// </summary>
    private static bool lineOk(int[,] carton, int y)
    {
        for (int x = 0; x < 9; x++)
        {
            if (carton[y, x] == -1)
                continue;

            if (!listBallDrawned.Contains(carton[y, x]))
            {
                return false;
            }
        }

        return true;
    }

    public enum TYPE { QUINE, DOUBLE_QUINE, CARTON};

    /// <summary>
    /// Counts the complete rows of each card: 3 means carton plein, 2 a double quine and 1 a quine.
    /// The goto fall-through also records the lower wins, so a card reaching carton plein enters
    /// all three lists. newWin keeps only the highest new type per card, because lower cases skip
    /// keys that are already present. For example, a card that first reaches 2 rows gets
    /// DOUBLE_QUINE in newWin and is also added to quineWinList.
    /// </summary>
    public static Dictionary<int, TYPE> checkVictory()
    {
        Dictionary<int, TYPE> newWin = new Dictionary<int, TYPE>();

        FonctionDebug.Log("Nb cartons en jeu = " + listCartonEnJeu.Count.ToString());
        foreach (KeyValuePair<int, int[,]> item in listCartonEnJeu)
        {

            int cpt = 0;
            for (int i = 0; i < 3; i++)
            {
                if (lineOk(item.Value, i))
                {
                    cpt++;
                }
            }

            // A card with no complete row matches no case.
            switch (cpt)
            {
                case 3:
                    FonctionDebug.Log("Carton plein trouve !!!!");
                    if (!cartonPleinWinList.Contains(item.Key))
                    {
                        if(nbCartonWin < nbMaxCarton)
                        {
                            if (!(newWin.ContainsKey(item.Key)))
                            {
                                newWin.Add(item.Key, TYPE.CARTON);
                            }
                            cartonPleinWinList.Add(item.Key);
                        }
                        
                    }
                    goto case 2;
                case 2:
                    FonctionDebug.Log("Double Quine trouve !!!!");
                    if (!doubleQuineWinList.Contains(item.Key))
                    {
                        if (nbDoubleQuineWin < nbMaxDoubleQuine)
                        {
                            if (!(newWin.ContainsKey(item.Key)))
                            {
                                newWin.Add(item.Key, TYPE.DOUBLE_QUINE);
                            }
                            doubleQuineWinList.Add(item.Key);
                        }
                           
                    }

                    
                    goto case 1;
                case 1:
                    FonctionDebug.Log("Quine trouve !!!!");
                    if (!quineWinList.Contains(item.Key))
                    {
                        if (nbQuineWin < nbMaxQuine)
                        {
                            if (!(newWin.ContainsKey(item.Key)))
                            {
                                newWin.Add(item.Key, TYPE.QUINE);
                            }
                            quineWinList.Add(item.Key);
                        }
                           
                    }
                    break;
            }


        }
        // Counts rise only from newWin, once per card per call, and only after the loop. The caps
        // checked above therefore compare against wins from earlier calls.
        foreach (KeyValuePair<int, TYPE> item in newWin)
        {
            switch (item.Value)
            {
                case TYPE.QUINE:
                    nbQuineWin++;
                    break;
                case TYPE.DOUBLE_QUINE:
                    nbDoubleQuineWin++;
                    break;
                case TYPE.CARTON:
                    nbCartonWin++;
                    break;
            }

        }
        return newWin;

    }


    /// <summary>
    /// Returns the first question of the first available game step whose text block parses as the
    /// integer select, or null when none does.
    /// </summary>
    public static Question selectionQuestion(int select)
    {

        int cop = -1;
        foreach (Question question in EtapeJeu.listEtapeDeJeuDispo[0].listQuestion)
        {
            cop = -1;
            if ((int.TryParse(question.blocQuestion.texte, out cop)) && (cop == select))
            {
                return (question);
            }
        }
        return (null);

    }

    /// <summary>
    /// A classic loto is detected by the current sequence holding exactly 90 questions.
    /// </summary>
    public static bool checkLotoClassique()
    {
        return (AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count == 90);
    }
}
