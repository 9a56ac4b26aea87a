using UnityEngine;

public class EndScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Application.Quit has no effect inside the editor.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
        Debug.Log("test");
    }
}
