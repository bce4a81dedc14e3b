using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitionScene : MonoBehaviour
{
    public Animator animationFinDeScene;

    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void allerVersScene(string inNomScene)
    {
        animationFinDeScene.enabled = true;
        StartCoroutine(lanceSceneApresXseconds(inNomScene));

    }

    /// <summary>
    /// The short delay lets the end-of-scene animation start before the scene is loaded.
    /// </summary>
    IEnumerator lanceSceneApresXseconds(string inNomScene)
    {
        yield return new WaitForSeconds(0.2f);
        
        SceneController.loadByName(inNomScene);
    }
}
