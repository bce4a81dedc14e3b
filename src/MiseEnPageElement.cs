/*
 * Keeps a UI element's size, local position and rotation as serializable vectors and writes them
 * onto a RectTransform through modifRectTransfom; the copy constructor duplicates another layout
 * and falls back to the defaults when given null.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MiseEnPageElement
{
    public bool active;
    public Vector2 taille = new Vector2(0.0f, 1.0f);
    public Vector3 position = new Vector3(0.0f, 0.0f, 1.0f);
    public Vector3 rotation = new Vector3(0.0f, 0.0f, 1.0f);

    /// <summary>
    /// The constructor values replace the field initializers, so a new layout has size (0, 2) and a
    /// z of 2 in both position and rotation.
    /// </summary>
    public MiseEnPageElement()
    {
        FonctionDebug.Log("creation objet mise en page");
        active = false;
        taille = new Vector2(0.0f, 2.0f);
        position = new Vector3(0.0f, 0.0f, 2.0f);
        rotation = new Vector3(0.0f, 0.0f, 2.0f);
    }

    public MiseEnPageElement(MiseEnPageElement inMiseEnPageElement)
    {
        if (inMiseEnPageElement != null)
        {
            this.active = inMiseEnPageElement.active;
            this.taille = new Vector2(inMiseEnPageElement.taille.x, inMiseEnPageElement.taille.y);
            this.position = new Vector3(inMiseEnPageElement.position.x, inMiseEnPageElement.position.y, inMiseEnPageElement.position.z);
            this.rotation = new Vector3(inMiseEnPageElement.rotation.x, inMiseEnPageElement.rotation.y, inMiseEnPageElement.rotation.z);
        }
        else
        {
            active = false;
            taille = new Vector2(0.0f, 2.0f);
            position = new Vector3(0.0f, 0.0f, 2.0f);
            rotation = new Vector3(0.0f, 0.0f, 2.0f);
        }
    }

    /// <summary>
    /// rotation is applied as Euler angles in degrees; active is not read here.
    /// </summary>
    public void modifRectTransfom(RectTransform inRectTransform)
    {
        inRectTransform.sizeDelta = taille;
        inRectTransform.localPosition = position;
        inRectTransform.localEulerAngles = rotation;
    }
}
