using UnityEngine;
using UnityEngine.UI;
using LukeWaffel.AndroidGallery;

public class DemoScript : MonoBehaviour
{
    [Header("Refrences")]
    public Image frame;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OpenGalleryButton()
    {
        Singleton<AndroidGallery>.Instance.OpenGallery(ImageLoaded);
    }
    public void ImageLoaded()
    {
        FonctionDebug.Log("The image has succesfully loaded!");
        frame.sprite = Singleton<AndroidGallery>.Instance.GetSprite();
    }

    public void Exit()
    {
        Application.Quit();
    }
}
