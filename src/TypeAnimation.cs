using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Type d'animation (table type_animation), comme Pathologie : liensAnimation liste les ID des
/// animations rangées dans ce type (ex. 23 : animations du moment).
/// </summary>
[System.Serializable]
public class TypeAnimation
{
    public int ID;
    public string nom;
    public string description;
    public List<int> liensAnimation;
    public bool actif;
    public bool isPublic;

    public int version = 0;

    public int niveauUtilisateur = 0;
    public int niveauExperience = 0;

    public static List<TypeAnimation> listPreCharge = new List<TypeAnimation>();


    public TypeAnimation()
    {
        ID = -1;
        nom = "";
        description = "";
        liensAnimation = new List<int>();
        actif = true;
        isPublic = true;

        version = 0;
        niveauUtilisateur = 0;
        niveauExperience = 0;
    }

    public static void ajoutTypeAnimationPrecharge(TypeAnimation inTypeAnimation)
    {
        if (recupTypeAnimationPrecharge(inTypeAnimation.ID) == null) // pas deja present, alors on l'Ajoute
        {
            listPreCharge.Add(inTypeAnimation);
        }
    }

    public static TypeAnimation recupTypeAnimationPrecharge(int inIdTypeAnimation)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i].ID == inIdTypeAnimation)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }
}
