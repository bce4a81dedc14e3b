/*
 * Serializable rating and comment on one version of an animation; the constructor marks ID, note,
 * editor and animation as unset with -1 and leaves the comment active.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NoteCommentaire
{
    public int ID;
    public int note = -1;
    public DateFiltre dateCreation;
    public string commentaire;
    public string reponsePelradex = "";

    public int idEditeur;

    public int idAnimation;
    public int versionAnimation;


    public bool actif;

    public NoteCommentaire()
    {
        ID = -1;
        dateCreation = new DateFiltre();
        commentaire = "";
        note = -1;
        idEditeur = -1;
        idAnimation = -1;
        versionAnimation = 0;
        actif = true;
        reponsePelradex = "";
    }
}
