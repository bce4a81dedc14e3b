/*
 * In-memory cache of attachment sprites keyed by name, shared through a static list.
 * ajouterPieceJointe stores an entry only when the platform is not WebGL, unless forced, and only
 * if the name is absent, so the first sprite stored under a name is kept. recupImageAvecNom scans
 * the list in order and returns the first matching sprite or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class PieceJointeLocal
{
    public string nom;
    public Sprite image;
    //STATIC
    public static List<PieceJointeLocal> listPieceJointe = new List<PieceJointeLocal>();
    public static List<PieceJointeLocal> listPieceJointeTemporaire = new List<PieceJointeLocal>();

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public PieceJointeLocal()
    {
        nom = "";
        image = null;
    }

    public PieceJointeLocal(string inNom, Sprite inImage)
    {
        nom = inNom;
        image = inImage;
    }


    public static void ajouterPieceJointe(string inNom, Sprite inImage, bool inForcerEnregistrement = false)
    {
        if (inForcerEnregistrement || !PlateformeUtilise.isWebGL())
        {
            if (PieceJointeLocal.recupImageAvecNom(inNom) == null)
            {
                listPieceJointe.Add(new PieceJointeLocal(inNom, inImage));
            }
        }
    }

    public static Sprite recupImageAvecNom(string inNom)
    {
        for (int i = 0; i < listPieceJointe.Count; i++)
        {
            if (PieceJointeLocal.listPieceJointe[i].nom == inNom)
            {
                return listPieceJointe[i].image;
            }
        }
        return null;
    }
}
