/*
 * Drags the tile to be placed: while dragging, it follows the pointer, offset below it. On
 * release, QuestionAvantApres.relachementObjet handles any pending slot. Both are ignored in
 * review mode.
 */
using UnityEngine;

public class DragAndDropAvantApres : MonoBehaviour
{
	private Vector3 positionInitial;

	public Canvas canvas;
	public RectTransform rectTransformTuile;

	public QuestionAvantApres scriptAvantApres;

	private const float margeSecurite = 10;
	private static Vector3 espaceEntreTuileEtSouris;

	void Start()
	{
		positionInitial = transform.localPosition;

		// The offset is one tile height plus margeSecurite, scaled by the canvas to world units;
		// for example, height 100 at scale 0.5 gives -55. The field is static, so the last Start
		// to run sets it for every instance.
		espaceEntreTuileEtSouris = new Vector3 (0, -(rectTransformTuile.rect.height + margeSecurite)*canvas.transform.localScale.x, 0);
	}

	void Update()
	{
        
	}

    public void drag()
    {
        if (!Score.revoirLaQuestion)
        {
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPoint);
            transform.position = canvas.transform.TransformPoint(localPoint) + espaceEntreTuileEtSouris;
        }
    }

    public void finDeDrag(){
        if (!Score.revoirLaQuestion)
        {
            scriptAvantApres.relachementObjet();
        }
	}

	public void resetPosition(){
		transform.localPosition = positionInitial;
	}

}
