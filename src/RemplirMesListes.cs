/*
 * Builds sorted dropdown option lists for a named table. A coroutine fetches rows through
 * Mc_RecupListObjetUnitBDD, which leaves the reply in InfoMC.retourServer. It splits the reply on
 * '|', deserializes each JSON row into the matching InfoMC static, filters rows by IdOuCode and
 * formats them as "name (ID)". RemplirListe then stores the finished list in the InfoMC list field
 * for that table. Awake must have added the fetch component before listObjetUnity runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Attention toutes les classes de chaques tables doivent etre dans la librairie .

public class RemplirMesListes: MonoBehaviour
{

    /// <summary>
    /// Created in Awake on the same GameObject; listObjetUnity relies on it being set.
    /// </summary>
    private Mc_RecupListObjetUnitBDD recupListObjetUnity;

    void Awake()
    {
        recupListObjetUnity = gameObject.AddComponent<Mc_RecupListObjetUnitBDD>();
    }

    /// <summary>
    /// IdOuCode -1 keeps every row and 0 yields an empty list; any other value is a filter key
    /// whose meaning depends on the table. nomDelaTableIdOuCode says what that key refers to for
    /// villes and etablissements.
    /// </summary>
    public IEnumerator listObjetUnity(string nomDelaTable, int IdOuCode, string nomDelaTableIdOuCode = "")
    {
        // Waits for the request to finish; its result is read only from InfoMC.retourServer
        // afterwards.
        yield return recupListObjetUnity.RecupListObjetUnitBDD(nomDelaTable);

        // The reply is used only when "ID" starts at index 2, as in a reply beginning {"ID":.
        // Otherwise nothing is stored and the previous InfoMC list stays in place.
        if (InfoMC.retourServer.IndexOf("ID") == 2)
        {

            List<string> myList = new List<string>();
            // Start index for the "00" search below. For 75000, five digits give 3, so
            // IndexOf("00", 3) matches only when the last two digits are 00.
            int tailleCodeMoinsDeux = IdOuCode.ToString().Length - 2;

            // Placeholder entry; a list that ends with only this entry is cleared further down.
            myList.Add(InfoMC.veuillezchoisir);

            //Le retour serveur contient des objets JSON séparés par '|', on ajoute chaque élément retenu à la liste déroulante:
            foreach (string elmtDuRetourSQLServeur in InfoMC.retourServer.Split('|'))
            {

                // Rows for a table name with no case are skipped, so the list keeps only the
                // placeholder and ends up empty.
                switch (nomDelaTable)
                {
                    case "pays":

                        // Each row overwrites InfoMC.PAYS, so after the loop it holds the last row
                        // parsed. Pays entries are added only for IdOuCode -1.
                        InfoMC.PAYS = JsonUtility.FromJson<Pays>(elmtDuRetourSQLServeur);

                        if (IdOuCode == -1)
                        {
                            myList.Add(InfoMC.PAYS.nomPays + " (" + (InfoMC.PAYS.ID).ToString() + ")");
                        }

                        break;

                    case "region":

                        // With a specific code, only regions whose idPays equals IdOuCode are
                        // kept.
                        InfoMC.REGION = JsonUtility.FromJson<Region>(elmtDuRetourSQLServeur);

                        if (IdOuCode == -1)
                        {
                            myList.Add(InfoMC.REGION.nomRegion + " (" + (InfoMC.REGION.ID).ToString() + ")");

                        }

                        else if (InfoMC.REGION.idPays == IdOuCode)
                        {
                            myList.Add(InfoMC.REGION.nomRegion + " (" + (InfoMC.REGION.ID).ToString() + ")");
                        }
                        break;

                    case "departement":

                        InfoMC.DEPARTEMENT = JsonUtility.FromJson<Departement>(elmtDuRetourSQLServeur);

                        if (IdOuCode == -1)
                        {
                            myList.Add(InfoMC.DEPARTEMENT.nomDepartement + " (" + (InfoMC.DEPARTEMENT.ID).ToString() + ")");
                        }

                        else if (InfoMC.DEPARTEMENT.idRegion == IdOuCode)
                        {
                            myList.Add(InfoMC.DEPARTEMENT.nomDepartement + " (" + (InfoMC.DEPARTEMENT.ID).ToString() + ")");
                        }
                        break;

                    case "ville":

                        // Branches are tried in order: all rows, then department filter, then
                        // postal range, then exact ID. If the department ID doesn't match, the
                        // later branches still compare the ville ID with IdOuCode.
                        InfoMC.VILLE = JsonUtility.FromJson<Ville>(elmtDuRetourSQLServeur);

                        if (IdOuCode == -1)
                        {
                            myList.Add(InfoMC.VILLE.nomVille + " (" + (InfoMC.VILLE.ID).ToString() + ")");
                        }

                        else if (nomDelaTableIdOuCode == "departement" && InfoMC.VILLE.idDepartement == IdOuCode)
                        {
                            myList.Add(InfoMC.VILLE.nomVille + " (" + (InfoMC.VILLE.ID).ToString() + ")");
                        }

                        else if (IdOuCode.ToString().Length >= 5 && IdOuCode.ToString().IndexOf("00", tailleCodeMoinsDeux) >= 0 && (InfoMC.VILLE.ID >= IdOuCode && InfoMC.VILLE.ID < IdOuCode + 100))
                        {
                            myList.Add(InfoMC.VILLE.nomVille + " (" + (InfoMC.VILLE.ID).ToString() + ")");
                        }
                        else if (InfoMC.VILLE.ID == IdOuCode)
                        {
                            myList.Add(InfoMC.VILLE.nomVille + " (" + (InfoMC.VILLE.ID).ToString() + ")");
                        }

                        break;

                    case "etablissement":

                        InfoMC.ETABLISSEMENT = JsonUtility.FromJson<Etablissement>(elmtDuRetourSQLServeur);

                        if (IdOuCode == -1)
                        {
                            myList.Add(InfoMC.ETABLISSEMENT.raisonSocial + " (" + (InfoMC.ETABLISSEMENT.ID).ToString() + ")");
                        }

                        else if (nomDelaTableIdOuCode == "groupement")
                        {
                            if (InfoMC.ETABLISSEMENT.idGroupementJuridique == IdOuCode)
                            {
                                myList.Add(InfoMC.ETABLISSEMENT.raisonSocial + " (" + (InfoMC.ETABLISSEMENT.ID).ToString() + ")");
                            }
                        }

                        ///Recherche des etablissement par son code postal
                        else if (IdOuCode.ToString().Length >= 5 && IdOuCode.ToString().IndexOf("00", tailleCodeMoinsDeux) >= 0 && (InfoMC.ETABLISSEMENT.codePostal >= IdOuCode && InfoMC.ETABLISSEMENT.codePostal < IdOuCode + 100))
                        {
                            myList.Add(InfoMC.ETABLISSEMENT.raisonSocial + " (" + (InfoMC.ETABLISSEMENT.ID).ToString() + ")");
                        }
                        else if (InfoMC.ETABLISSEMENT.codePostal == IdOuCode)
                        {
                            myList.Add(InfoMC.ETABLISSEMENT.raisonSocial + " (" + (InfoMC.ETABLISSEMENT.ID).ToString() + ")");
                        }
                        break;

                    case "groupement":
                        InfoMC.GROUPEMENT = JsonUtility.FromJson<Groupement>(elmtDuRetourSQLServeur);

                        if (IdOuCode == -1)
                        {
                            myList.Add(InfoMC.GROUPEMENT.nom + " (" + (InfoMC.GROUPEMENT.ID).ToString() + ")");
                        }
                        else if (InfoMC.GROUPEMENT.idStatut == IdOuCode)
                        {
                            myList.Add(InfoMC.GROUPEMENT.nom + " (" + (InfoMC.GROUPEMENT.ID).ToString() + ")");
                        }
                        break;

                    case "type_etablissement":

                        InfoMC.TYPETABLISSEMENT = JsonUtility.FromJson<TypEtablissement>(elmtDuRetourSQLServeur);

                        // Only -1 adds rows here and for type_categorie; any other code leaves
                        // just the placeholder, which is then cleared.
                        if (IdOuCode == -1)
                        {
                            myList.Add(InfoMC.TYPETABLISSEMENT.typeEtablissement + " (" + (InfoMC.TYPETABLISSEMENT.ID).ToString() + ")");
                        }

                        break;

                    case "type_categorie":

                        InfoMC.TYPECATEGORIE = JsonUtility.FromJson<TypeCategorie>(elmtDuRetourSQLServeur);

                        if (IdOuCode == -1)
                        {
                            myList.Add(InfoMC.TYPECATEGORIE.typeCategorie + " (" + (InfoMC.TYPECATEGORIE.ID).ToString() + ")");
                        }

                        break;

                    case "utilisateur":

                        // Deserializing into Utilisateur.utilisateurActuel replaces the shared
                        // current user with each row, so after the loop it holds the last row in
                        // the reply.
                        Utilisateur.utilisateurActuel = JsonUtility.FromJson<Utilisateur>(elmtDuRetourSQLServeur);

                        if (IdOuCode == -1)
                        {
                            myList.Add(Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom + " (" + (Utilisateur.utilisateurActuel.ID).ToString() + ")");
                        }
                        else if (Utilisateur.utilisateurActuel.idEtablissement == IdOuCode)
                        {
                            myList.Add(Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom + " (" + (Utilisateur.utilisateurActuel.ID).ToString() + ")");
                        }

                        break;

                }

            }//Fin du foreach

            // Sorts on the full "name (ID)" text, so rows with the same name are ordered by their
            // ID text.
            myList.Sort();

            // An IdOuCode of 0, or a filter that matched no rows, produces an empty list rather
            // than one holding only the placeholder.
            if (IdOuCode == 0 || myList.Count == 1)
            {
                myList.Clear();
            }

            RemplirListe(myList, nomDelaTable); //APPELLE LA METHODE QUI VA REMPLIRLA LISTE
        }

    }//Fin de la coroutine listObjetUnity

    /// <summary>
    /// Assigns the list object itself to the InfoMC field chosen by table name; unknown names store
    /// nothing.
    /// </summary>
    public void RemplirListe(List<string> myList, string nomDelaTable)
    {

        switch (nomDelaTable)
        {
            case "pays":
                InfoMC.ListPays = myList; break;
            case "region":
                InfoMC.ListRegion = myList; break;
            case "departement":
                InfoMC.ListDepartement = myList; break;
            case "ville":
                InfoMC.ListVille = myList; break;
            case "etablissement":
                InfoMC.ListEtablissement = myList; break;
            case "groupement":
                InfoMC.ListGroupement = myList; break;
            case "type_etablissement":
                InfoMC.ListTypetablissement = myList; break;
            case "type_categorie":
                InfoMC.ListTypecategorie = myList; break;
            case "utilisateur":
                InfoMC.ListUtilisateur = myList; break;
        }

    }

}
