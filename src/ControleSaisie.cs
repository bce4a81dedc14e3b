using UnityEngine;
using System; //Permet d'utiliser DateTime, et d'utiliser Convert.ToInt32
using System.Text.RegularExpressions;//Pour pouvoir utiliser regex

using UnityEngine.EventSystems;
using UnityEngine.UI; //ctrl qui vérifie les saisies

/// <summary>
/// Checks one input field by a rule chosen from the field's GameObject name; fields registered
/// through init form the Tab order.
/// </summary>
public class ControleSaisie : MonoBehaviour {

    //Pour passer à la saisie suivante avec Tab
    EventSystem system;

    public InputField textSaisie;
    public Text labelErreur;
    public Text label;
    // Use this for initialization
    void Start () {
        system = EventSystem.current;


    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            tabulation();
        }
    }

    //Fonction pour initier les saisies
    public void init(string intext = "")
    {
        textSaisie.text = intext;
        labelErreur.text = "";
        // The list is shared; calling init again for the same field adds it a second time.
        InfoMC.listDeSaisie.Add(this); //Pour ajouter des scripts Objets
    }
   
   //Fonction avec en parametres une string qui est la saisie è controler
    public bool ControleLaSaisie(string autreSaisie = "")
    {
        // RAZ du message d'erreur
        labelErreur.text = "";

        // Récup de la string saisie 
        string message = textSaisie.text.Trim();

        // HYPOTHESE : je suis OK !!!
        bool retourControle = true;

        // Traitement de la saisie
        switch (textSaisie.name)
        {
            // The rule follows textSaisie.name, so renaming the field in the scene changes or
            // removes its check; a name not listed here always passes. Checks use the trimmed text
            // while the field keeps what was typed.
            case "nom":
            {
                if (!(Regex.IsMatch(message, @"^[a-zA-ZÀ-ÖØ-öø-ÿ ]{2,50}$")))
                {
                    labelErreur.text = "Saisie invalide.";
                    retourControle = false;
                }
                break;
            }

            // The "pasobligatoire" variants accept an empty field.
            case "nompasobligatoire":
                if (!(Regex.IsMatch(message, @"^[a-zA-ZÀ-ÖØ-öø-ÿ ]{0,50}$")))
                {
                    labelErreur.text = "Saisie invalide.";
                    retourControle = false;
                }
                break;
            case "email":
                if (!(Regex.IsMatch(message, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$")))
                {
                    labelErreur.text = "Veillez saisir une adresse email valide.";
                    retourControle = false;
                }
                break;

            case "emailpasobligatoire":
                if (!(Regex.IsMatch(message, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$")) && message != "")
                {
                    labelErreur.text = "Veillez saisir une adresse email valide.";
                    retourControle = false;
                }
                break;

            case "url":
                if (!(Regex.IsMatch(message, @"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?")))
                {
                    labelErreur.text = "Invalide! Voici un exemple: 'http://monsite.example'";
                    retourControle = false;
                }
                break;

            case "urlpasobligatoire":
                if (!(Regex.IsMatch(message, @"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?")) && message != "")
                {
                    labelErreur.text = "Invalide! Voici un exemple: 'http://monsite.example'";
                    retourControle = false;
                }
                break;

            case "telephone":
                if (!(Regex.IsMatch(message, @"^0[1-9]([-. ]?[0-9]{2}){4}$|^00[1-9]([-. ]?[0-9]{2}){4,}$|^\+[1-9]([-. ]?[0-9]{2}){4,}$")))
                {
                    labelErreur.text = "Veuillez respecter les standards internationaux.";
                    retourControle = false;
                }
                break;

            case "telephonepasobligatoire":
                if (!(Regex.IsMatch(message, @"^0[1-9]([-. ]?[0-9]{2}){4}$|^00[1-9]([-. ]?[0-9]{2}){4,}$|^\+[1-9]([-. ]?[0-9]{2}){4,}$")) && message!="")
                {
                    labelErreur.text = "Veuillez respecter les standards internationaux.";
                    retourControle = false;
                }
                break;

            case "motdepasse":
                if (!(Regex.IsMatch(message, @"^[a-zA-Z0-9!@#\$%\^&\*._-]{6,50}$")))
                {
                    labelErreur.text = "Contient moins de 6 caractères ou de caractère-s non autorisé-s.";
                    retourControle = false;
                }
                break;

            case "confirmermdp":
                // This side is trimmed, while autreSaisie is compared exactly as the caller passes
                // it.
                if (!(message == autreSaisie))
                {
                    labelErreur.text = "Vos deux mot de passe ne sont pas égaux";
                    retourControle = false;
                }
                break;

            case "date":
                retourControle = Controle_Date(message, retourControle);
                break;

            case "datepasobligatoire":
                if (message != "")
                {
                    retourControle = Controle_Date(message, retourControle);
                }
                break;

            case "numerique":

                if (!(Regex.IsMatch(message, @"^[0-9]{1,15}$")))
                {
                    labelErreur.text = "Caractères numérique obligatoire.";
                    retourControle = false;
                }
                break;

            case "numeriquepasobligatoire":
                if (!(Regex.IsMatch(message, @"^[0-9]{0,15}$")))
                {
                    labelErreur.text = "Caractères numérique obligatoire.";
                    retourControle = false;
                }
                else if (message == "")
                {
                    // An empty or spaces-only entry is replaced by "0" in the field.
                    textSaisie.text = "0";
                }
                break;

            case "euro":

                if (!(Regex.IsMatch(message, @"(\d{1,3}.?(\d{3}.?)*\d{3}(,\d{0,3})?|\d{1,3}(,\d{2})?)( \€|\€|)$")))
                {
                    labelErreur.text = "Saisie incorrect!.";
                    retourControle = false;
                }
                break;

            case "europasobligatoire":

                if (!(Regex.IsMatch(message, @"(\d{1,3}.?(\d{3}.?)*\d{3}(,\d{0,3})?|\d{1,3}(,\d{2})?)( \€|\€|)$")) && message != "")
                {
                    labelErreur.text = "Saisie incorrect!.";
                    retourControle = false;
                }
                else if(message == "")
                {
                    // Likewise an empty amount becomes "0,00 €" in the field.
                    textSaisie.text = "0,00 €";
                }
                break;


            case "obligatoire":
                if (message == "")
                {
                    labelErreur.text = "Veuillez remplir ce champ.";
                    retourControle = false;
                }
                break;

        }

        return retourControle;
    }

    

    /// <summary>
    /// Expects dd/mm/yyyy. Returns retour unchanged when the date is accepted, false otherwise,
    /// with the reason in labelErreur.
    /// </summary>
    public bool Controle_Date(string saisie, bool retour)
    {
        // Days 00 to 29 pass for any month, 30 outside February, 31 only in 31-day months; zero
        // parts and 29 February are sorted out below.
        if (Regex.IsMatch(saisie, @"^([0-2][0-9]/(0[0-9]|1[0-2])/[0-9]{4})|(3[0]/(0[1,3-9]|1[0-2])/[0-9]{4})|(3[1]/(0[1,3,5,7,8]|1[0,2])/[0-9]{4})$"))
        {
            string[] elmtDate = new string[] { };
            elmtDate = saisie.Split('/');//Coupe la châine dans un tableau par "/"

            // The pattern lets through day 00, month 00 and year 0000, so they are rejected here.
            if (elmtDate[0] != "00" && elmtDate[1] != "00" && elmtDate[2] != "0000")//Si aucun élément n'est nul sinon invalide
            {
                // Only non-leap years are checked: 29/02/2017 is rejected, 29/02/2016 accepted.
                if (DateTime.IsLeapYear(Convert.ToInt32(saisie.Split('/')[2])) == false)//Si l'année n'est pas bissextile
                {
                    if (Convert.ToInt32(saisie.Split('/')[1]) == 2) //Si le mois est février
                    {
                        if (Convert.ToInt32(saisie.Split('/')[0]) >= 29)//Le 29 n'existe pas cette année
                        {
                            labelErreur.text = @"Incorrect! Voici un exemple: 28/02/2017";
                            retour = false;
                        }
                    }
                }
            }
            else
            {
                labelErreur.text = @"Incorrect! Voici un exemple: 01/03/2017";
                retour = false;
            }

        }
        else
        {
            labelErreur.text = @"Incorrect! Voici un exemple: 10/03/2017";
            retour = false;
        }

        return retour;
    }





    ////// Permet de passé d'un input field à l'autre avec la touche tabulation (le comportement des input fild est défini ici alors que les boutons on déjà leur comportement via l'inspecteur - PB: Avec les boutons la touche taubulation inspecte les boutons par ordre dans lequel ils ont été créé dans inspector),Car si 1e prénom et le nom en pasobligatoire ils ('est à dire présalablement placé à '') et on appuit sur la touche taubulation on reste là ou bien casser en rajoutent dans la condition if: 
    public void tabulation()
    {
        // Moves focus from the focused registered field to the next active one. An empty list does
        // nothing.
        int nbAddition = 0;//Pour voir si l'addition correspond au nbr de saisie en tout si oui alors cela signifit que nous somme à la dernier position
        int taille = InfoMC.listDeSaisie.Count; //Pour être obtenir le nbr Total de saisie
        for (int index = 0; index < taille; index++)
        {
            nbAddition = index + 1;//On live l'index avec 1 puis dif il faut faire des soustracion pour comparer avec le nbr de taille

            if (InfoMC.listDeSaisie[index].textSaisie.isFocused && nbAddition < taille)
            {
                if (InfoMC.listDeSaisie[index + 1].gameObject.activeInHierarchy)//si le suivant est actif
                {
                    InfoMC.listDeSaisie[index + 1].textSaisie.ActivateInputField();
                    break;
                }
                else// Si au départ le premier text est desactivé et on appuy sur tab alors on remonte vers le début
                {
                    // If the next field is inactive, focus goes to the first active field that is
                    // not focused.
                    for (int index2 = 0; index2 < taille; index2++) // jusqu'à la fin
                    {

                        if (InfoMC.listDeSaisie[index2].gameObject.activeInHierarchy && !InfoMC.listDeSaisie[index2].textSaisie.isFocused) //si le suivant est actif
                        {
                            InfoMC.listDeSaisie[index2].textSaisie.ActivateInputField();
                            break;
                        }
                    }
                }
            }
            // Reached on the last index only when no break happened before: the last field is
            // focused or none is, so focus wraps to the first active field.
            if (nbAddition == taille)
            {
                for (int index2 = 0; index2 < taille; index2++)
                {
                    if (InfoMC.listDeSaisie[index2].gameObject.activeInHierarchy)
                    {
                        InfoMC.listDeSaisie[index2].textSaisie.ActivateInputField();
                        break;
                    }
                }
            }
        }
    }
}
