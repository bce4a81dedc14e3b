using UnityEngine;
using UnityEngine.UI;

public class BA_AfficheTheme : MonoBehaviour
{
    public Text afficheTheme;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(string inTheme)
    {
        afficheTheme.text = inTheme;
    }

    public void clicSupprimerTheme()
    {
        Destroy(gameObject);
    }
}
