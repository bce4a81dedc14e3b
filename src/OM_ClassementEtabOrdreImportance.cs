/*
 * Sorts a list of establishments by one chosen column, building a fresh list by insertion. The
 * filter code picks which field is compared. Static state remembers the last filter, so choosing
 * the same one again flips the direction. The comparison helpers read that shared direction flag,
 * so the flag is updated before sorting starts. The input list is not modified, and the returned
 * list holds the same establishment references.
 */
using System.Collections.Generic;
using UnityEngine;

public class OM_ClassementEtabOrdreImportance {
  /// <summary>
  /// Shared sort direction read by every comparison helper: true sorts ascending, false descending.
  /// It is public, so outside code can read or reset it.
  /// </summary>
  public static bool ordrCroissant = false;
  /// <summary>
  /// Code of the last filter used. Starting at -1 means the first sort on any column keeps the
  /// current direction.
  /// </summary>
  private static int filtreUtilise = -1;

  private const int filtreCP = 0;
  private const int filtreVille = 1;
  private const int filtreNomEtablissement = 2;
  private const int filtreDateDernierTelechargement = 3;
  private const int filtreSecteur = 4;
  private const int filtreNbTelechargementDerniermois = 5;
  private const int filtreFinEngagement = 6;
  private const int filtreRenouvellement = 7;
  /// <summary>
  /// Each input establishment is inserted before the first already-sorted entry it is not wrongly
  /// ordered against, or appended if there is none. Example, ascending by postal code with sorted
  /// [3,7] and 5 to insert: against 3 it is wrongly ordered (5&gt;3), against 7 it is not, so it
  /// goes at index 1, giving [3,5,7]. Equal keys stop the scan, so ties end up in reverse input
  /// order. The cost grows quadratically with list size.
  /// </summary>
  public static List<Etablissement> trierListEtablissementEnfonctionFiltre(int inFiltreSelectionne,
      List<Etablissement> inListEtablissement) {
    List<Etablissement> listEtabTriee = new List<Etablissement>();//liste vide
    // Selecting the same filter twice in a row toggles the order before sorting.
    if (inFiltreSelectionne == filtreUtilise) {
      ordrCroissant = !ordrCroissant;
    }
    filtreUtilise = inFiltreSelectionne;
    for (int i = 0; i < inListEtablissement.Count; i++) {//pour tout les établissements a rentré dans la liste
      bool etablissementAplacer = false;//Cet établissement n'a pas été placé
      for (int j = 0; j < listEtabTriee.Count && !etablissementAplacer; j++) {
        switch (inFiltreSelectionne) {
          case filtreCP:
            if (!codeEntierMalRange(inListEtablissement[i].codePostal, listEtabTriee[j].codePostal)) {
              listEtabTriee.Insert(j, inListEtablissement[i]);
              etablissementAplacer = true;
            }
            break;
          case filtreVille:
            if (!texteMalRange(inListEtablissement[i].ville, listEtabTriee[j].ville)) {
              listEtabTriee.Insert(j, inListEtablissement[i]);
              etablissementAplacer = true;
            }
            break;
          case filtreNomEtablissement:
            if (!texteMalRange(inListEtablissement[i].raisonSocial, listEtabTriee[j].raisonSocial)) {
              listEtabTriee.Insert(j, inListEtablissement[i]);
              etablissementAplacer = true;
            }
            break;
          case filtreDateDernierTelechargement:
            if (!codeEntierMalRange(inListEtablissement[i].dateDerniereUtiliation, listEtabTriee[j].dateDerniereUtiliation)) {
              listEtabTriee.Insert(j, inListEtablissement[i]);
              etablissementAplacer = true;
            }
            break;
          case filtreSecteur:
            if (!texteMalRange(inListEtablissement[i].secteur, listEtabTriee[j].secteur)) {
              listEtabTriee.Insert(j, inListEtablissement[i]);
              etablissementAplacer = true;
            }
            break;
          case filtreNbTelechargementDerniermois:
            if (!codeEntierMalRange(inListEtablissement[i].nbTelechargementDernierMois, listEtabTriee[j].nbTelechargementDernierMois)) {
              listEtabTriee.Insert(j, inListEtablissement[i]);
              etablissementAplacer = true;
            }
            break;
          case filtreFinEngagement:
            if (!dateMalRangee(inListEtablissement[i].facturation.dateFinEngagementPrecis, listEtabTriee[j].facturation.dateFinEngagementPrecis)) {
              listEtabTriee.Insert(j, inListEtablissement[i]);
              etablissementAplacer = true;
            }
            break;
          default:
            listEtabTriee.Clear();
            break;

        }
      }
      // Also reached for the first establishment: the sorted list is still empty, so the inner
      // loop does not run.
      if (!etablissementAplacer) {
        listEtabTriee.Add(inListEtablissement[i]);
      }
    }
    return listEtabTriee;
  }
  static private bool codeEntierMalRange(int inEntier1, int inEntier2) {
    return codeEntierMalRange((double)inEntier1, (double)inEntier2);
  }
  /// <summary>
  /// True when the first value must come after the second in the current direction. Equal values
  /// give false.
  /// </summary>
  static private bool codeEntierMalRange(double inEntier1, double inEntier2) {
    return (ordrCroissant && inEntier1 > inEntier2) || (!ordrCroissant && inEntier1 < inEntier2);
  }

  /// <summary>
  /// Compares the lowercase, accent-free forms of both strings. An empty value is compared as a
  /// single space.
  /// </summary>
  static private bool texteMalRange(string inStringEtab1, string inStringEtab2) {
    string string1 = FonctionGeneral.minusculeSansAccents(inStringEtab1);
    string string2 = FonctionGeneral.minusculeSansAccents(inStringEtab2);
    if (string1 == "") {
      string1 = " ";
    }
    if (string2 == "") {
      string2 = " ";
    }
    return (ordrCroissant && FonctionGeneral.superieurAlphabetique(string1, string2))
        || (!ordrCroissant && FonctionGeneral.superieurAlphabetique(string2, string1));
  }
  /// <summary>
  /// If either date is null this returns false, so the establishment is inserted at the current
  /// position instead of scanning further.
  /// </summary>
  static private bool dateMalRangee(DateFiltre inDate1, DateFiltre inDate2) {
    return inDate1 != null && inDate2 != null &&
      ((ordrCroissant && DateFiltre.date1StrictementPlusAncienne(inDate1, inDate2)) ||
       (!ordrCroissant && DateFiltre.date1StrictementPlusAncienne(inDate2, inDate1)));
  }
}
