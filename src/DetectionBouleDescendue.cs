using UnityEngine;
using UnityEngine.SceneManagement;

public class DetectionBouleDescendue : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any trigger or collision contact, whatever the collider, moves on to the question scene.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        SceneControllerLauncher.loadByName("QuestionLoto");
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        SceneControllerLauncher.loadByName("QuestionLoto");
    }
}
