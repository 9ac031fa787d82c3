using UnityEngine;

/// <summary>
/// Has no behaviour. Both methods are empty.
/// </summary>
public class ForestObstacle : MonoBehaviour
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
