using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Rigidbody2D), typeof(EdgeCollider2D))]
public class CircleEdgeCollider2D : MonoBehaviour
{
    public float Radius = 320f;
    public int NumPoints = 32;

    EdgeCollider2D EdgeCollider;

    float CurrentRadius;

    void Awake()
    {
        CreateCircle();
    }

    // Use this for initialization
    void Start() { }
    
    void Update()
    {
        // Only redraw the Collider2D when the number of points or the Radius changes
        if (NumPoints != EdgeCollider.pointCount || CurrentRadius != Radius)
        {
            CreateCircle();
        }
    }

    void CreateCircle()
    {
        // One extra point repeats the first (angle 2π equals 0) so the edge closes into a full
        // loop.
        Vector2[] Points = new Vector2[NumPoints + 1];

        EdgeCollider = GetComponent<EdgeCollider2D>();
        for (int k = 0; k <= NumPoints; k++)
        {
            // Use a bit of trigonometry to create the x and y position of the edge based on the current angle
            float angle = 2 * Mathf.PI / NumPoints * k;
            // Sin for x and Cos for y start the circle at the top and run clockwise.
            Points[k] = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * Radius;
        }

        // Build the new edge using the newly created points
        EdgeCollider.points = Points;
        // Record the current Radius
        CurrentRadius = Radius;
    }
}
