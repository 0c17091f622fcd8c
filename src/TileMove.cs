using UnityEngine;

public class TileMove : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves left at 2 units per second, scaled by timeScale.
        transform.Translate(-Vector2.right * Time.deltaTime * 2f);
    }
}
