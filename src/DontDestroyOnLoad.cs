using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no logic; nothing here keeps the object across scene loads.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
