/*
 * Builds the loto cards as static fields when the type is initialized, so all 99 exist before any
 * of them is read. Each card's number seeds its own generator. creerCarton works in two phases.
 * First it chooses which cells hold a number, redrawing the whole pattern until every column is
 * used. Then it draws distinct numbers within each column's range and writes them in ascending
 * order down the chosen cells. listRef holds the same count of two-digit labels, so label "07"
 * goes with carton_07.
 */
using System.Collections.Generic;

/// <summary>
/// Cartons du loto classique (90 boules) que l'on peut attribuer aux résidents : chaque carton
/// numéroté "01" à "99" est un champ statique carton_NN, lu par réflexion (ChoixCartonLotoClas),
/// de 3 lignes sur 9 colonnes, -1 pour une case vide.
/// Les cartons sont construits selon la règle du loto : 5 numéros par ligne, au moins un numéro par
/// colonne, la colonne 0 pour 1 à 9, la colonne c pour 10c à 10c+9 et la dernière pour 80 à 90,
/// rangés du plus petit au plus grand de haut en bas. Le tirage de chaque carton part de son
/// numéro, il est donc toujours le même.
/// </summary>
public class CartonLotoClas
{
    /// <summary>
    /// NB_LIGNE, NB_COLONNE and NB_NUMERO_PAR_LIGNE together give 15 numbers per card: 3 rows of 5.
    /// </summary>
    private const int NB_LIGNE = 3;
    private const int NB_COLONNE = 9;
    private const int NB_NUMERO_PAR_LIGNE = 5;
    /// <summary>
    /// NB_CARTON sizes only listRef; the carton_NN fields are declared one by one and must match
    /// it.
    /// </summary>
    private const int NB_CARTON = 99;

    /// <summary>
    /// listRef is initialized before the cards, but creerCarton does not depend on it.
    /// </summary>
    public static List<string> listRef = creerListRef();

    public static int[,] carton_01 = creerCarton(1);
    public static int[,] carton_02 = creerCarton(2);
    public static int[,] carton_03 = creerCarton(3);
    public static int[,] carton_04 = creerCarton(4);
    public static int[,] carton_05 = creerCarton(5);
    public static int[,] carton_06 = creerCarton(6);
    public static int[,] carton_07 = creerCarton(7);
    public static int[,] carton_08 = creerCarton(8);
    public static int[,] carton_09 = creerCarton(9);
    public static int[,] carton_10 = creerCarton(10);
    public static int[,] carton_11 = creerCarton(11);
    public static int[,] carton_12 = creerCarton(12);
    public static int[,] carton_13 = creerCarton(13);
    public static int[,] carton_14 = creerCarton(14);
    public static int[,] carton_15 = creerCarton(15);
    public static int[,] carton_16 = creerCarton(16);
    public static int[,] carton_17 = creerCarton(17);
    public static int[,] carton_18 = creerCarton(18);
    public static int[,] carton_19 = creerCarton(19);
    public static int[,] carton_20 = creerCarton(20);
    public static int[,] carton_21 = creerCarton(21);
    public static int[,] carton_22 = creerCarton(22);
    public static int[,] carton_23 = creerCarton(23);
    public static int[,] carton_24 = creerCarton(24);
    public static int[,] carton_25 = creerCarton(25);
    public static int[,] carton_26 = creerCarton(26);
    public static int[,] carton_27 = creerCarton(27);
    public static int[,] carton_28 = creerCarton(28);
    public static int[,] carton_29 = creerCarton(29);
    public static int[,] carton_30 = creerCarton(30);
    public static int[,] carton_31 = creerCarton(31);
    public static int[,] carton_32 = creerCarton(32);
    public static int[,] carton_33 = creerCarton(33);
    public static int[,] carton_34 = creerCarton(34);
    public static int[,] carton_35 = creerCarton(35);
    public static int[,] carton_36 = creerCarton(36);
    public static int[,] carton_37 = creerCarton(37);
    public static int[,] carton_38 = creerCarton(38);
    public static int[,] carton_39 = creerCarton(39);
    public static int[,] carton_40 = creerCarton(40);
    public static int[,] carton_41 = creerCarton(41);
    public static int[,] carton_42 = creerCarton(42);
    public static int[,] carton_43 = creerCarton(43);
    public static int[,] carton_44 = creerCarton(44);
    public static int[,] carton_45 = creerCarton(45);
    public static int[,] carton_46 = creerCarton(46);
    public static int[,] carton_47 = creerCarton(47);
    public static int[,] carton_48 = creerCarton(48);
    public static int[,] carton_49 = creerCarton(49);
    public static int[,] carton_50 = creerCarton(50);
    public static int[,] carton_51 = creerCarton(51);
    public static int[,] carton_52 = creerCarton(52);
    public static int[,] carton_53 = creerCarton(53);
    public static int[,] carton_54 = creerCarton(54);
    public static int[,] carton_55 = creerCarton(55);
    public static int[,] carton_56 = creerCarton(56);
    public static int[,] carton_57 = creerCarton(57);
    public static int[,] carton_58 = creerCarton(58);
    public static int[,] carton_59 = creerCarton(59);
    public static int[,] carton_60 = creerCarton(60);
    public static int[,] carton_61 = creerCarton(61);
    public static int[,] carton_62 = creerCarton(62);
    public static int[,] carton_63 = creerCarton(63);
    public static int[,] carton_64 = creerCarton(64);
    public static int[,] carton_65 = creerCarton(65);
    public static int[,] carton_66 = creerCarton(66);
    public static int[,] carton_67 = creerCarton(67);
    public static int[,] carton_68 = creerCarton(68);
    public static int[,] carton_69 = creerCarton(69);
    public static int[,] carton_70 = creerCarton(70);
    public static int[,] carton_71 = creerCarton(71);
    public static int[,] carton_72 = creerCarton(72);
    public static int[,] carton_73 = creerCarton(73);
    public static int[,] carton_74 = creerCarton(74);
    public static int[,] carton_75 = creerCarton(75);
    public static int[,] carton_76 = creerCarton(76);
    public static int[,] carton_77 = creerCarton(77);
    public static int[,] carton_78 = creerCarton(78);
    public static int[,] carton_79 = creerCarton(79);
    public static int[,] carton_80 = creerCarton(80);
    public static int[,] carton_81 = creerCarton(81);
    public static int[,] carton_82 = creerCarton(82);
    public static int[,] carton_83 = creerCarton(83);
    public static int[,] carton_84 = creerCarton(84);
    public static int[,] carton_85 = creerCarton(85);
    public static int[,] carton_86 = creerCarton(86);
    public static int[,] carton_87 = creerCarton(87);
    public static int[,] carton_88 = creerCarton(88);
    public static int[,] carton_89 = creerCarton(89);
    public static int[,] carton_90 = creerCarton(90);
    public static int[,] carton_91 = creerCarton(91);
    public static int[,] carton_92 = creerCarton(92);
    public static int[,] carton_93 = creerCarton(93);
    public static int[,] carton_94 = creerCarton(94);
    public static int[,] carton_95 = creerCarton(95);
    public static int[,] carton_96 = creerCarton(96);
    public static int[,] carton_97 = creerCarton(97);
    public static int[,] carton_98 = creerCarton(98);
    public static int[,] carton_99 = creerCarton(99);

    private static List<string> creerListRef()
    {
        List<string> list = new List<string>();
        for (int i = 1; i <= NB_CARTON; i++)
        {
            // The "00" format pads to two digits: 1 becomes "01" and 99 stays "99".
            list.Add(i.ToString("00"));
        }
        return list;
    }

    private static int[,] creerCarton(int inNumeroCarton)
    {
        // Seeding with the card number makes the same card number give the same draw on every run
        // of the same runtime.
        System.Random tirage = new System.Random(inNumeroCarton);
        bool[,] caseRemplie = new bool[NB_LIGNE, NB_COLONNE];

        // chaque ligne prend 5 colonnes au hasard, jusqu'à ce qu'aucune colonne ne reste vide
        bool colonneVide = true;
        // Each pass redraws all three rows from scratch, so a rejected pattern leaves nothing
        // behind.
        while (colonneVide)
        {
            caseRemplie = new bool[NB_LIGNE, NB_COLONNE];
            for (int y = 0; y < NB_LIGNE; y++)
            {
                int nbRempli = 0;
                // Draws that land on a column already taken in this row are skipped, so each row
                // ends with exactly 5 different columns out of 9.
                while (nbRempli < NB_NUMERO_PAR_LIGNE)
                {
                    int x = tirage.Next(NB_COLONNE);
                    if (!caseRemplie[y, x])
                    {
                        caseRemplie[y, x] = true;
                        nbRempli++;
                    }
                }
            }
            colonneVide = false;
            for (int x = 0; x < NB_COLONNE; x++)
            {
                // A column empty in all three rows rejects the pattern. With 15 cells spread over
                // 9 columns, this usually passes within a few tries.
                if (!caseRemplie[0, x] && !caseRemplie[1, x] && !caseRemplie[2, x])
                {
                    colonneVide = true;
                }
            }
        }

        int[,] carton = new int[NB_LIGNE, NB_COLONNE];
        for (int x = 0; x < NB_COLONNE; x++)
        {
            // Column 0 runs 1..9, column 3 runs 30..39 and column 8 runs 80..90. The last column
            // has 11 possible numbers; the others have at most 10.
            int premier = x == 0 ? 1 : x * 10;
            int dernier = x == NB_COLONNE - 1 ? 90 : x * 10 + 9;

            // nbCase is between 1 and 3 here, never more than the size of the range, so the draw
            // loop below can always finish.
            int nbCase = 0;
            for (int y = 0; y < NB_LIGNE; y++)
            {
                if (caseRemplie[y, x])
                {
                    nbCase++;
                }
            }

            List<int> numeros = new List<int>();
            while (numeros.Count < nbCase)
            {
                // Next excludes its upper bound, so the +1 makes dernier drawable; for column 8
                // the call is Next(80, 91).
                int numero = tirage.Next(premier, dernier + 1);
                if (!numeros.Contains(numero))
                {
                    numeros.Add(numero);
                }
            }
            // Sorting before filling puts the numbers in ascending order from top to bottom. For
            // example, column 4 filled in rows 0 and 2 with draws 47 then 42 becomes 42 in row 0
            // and 47 in row 2.
            numeros.Sort();

            int indexNumero = 0;
            for (int y = 0; y < NB_LIGNE; y++)
            {
                if (caseRemplie[y, x])
                {
                    carton[y, x] = numeros[indexNumero];
                    indexNumero++;
                }
                else
                {
                    // Empty cells hold -1, which cannot be confused with a drawn number since all
                    // numbers are 1 or more.
                    carton[y, x] = -1;
                }
            }
        }
        return carton;
    }
}
