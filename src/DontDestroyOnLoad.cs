using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps its object across scene loads.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
