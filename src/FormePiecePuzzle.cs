using UnityEngine;

/// <summary>
/// Serializable lets Unity save these public fields and show them in the inspector.
/// </summary>
[System.Serializable]
public class FormePiecePuzzle
{
    public Sprite imageForme; // L'image de la forme du masque
    public int decalageX; // Décalage en X pour positionner l'image à l'intérieur of la forme
    public int decalageY; // Décalage en Y pour positionner l'image à l'intérieur of la forme
    public int agrandissementX; // Agrandissement en X
    public int agrandissementY; // Agrandissement en Y
    public float rotationPiece; // Rotation de la pièce
}
