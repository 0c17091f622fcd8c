/*
 * Scrolls the object each frame at a tag-chosen speed in units per second; Time.deltaTime makes
 * the motion follow Time.timeScale, so it halts while paused.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.tag == "Arrow")
        {
            transform.Translate(-Vector2.right * Time.deltaTime * 0.5f);
        }

        else if (gameObject.tag == "Gate")
        {
            // Gate is the one tag that moves downward rather than left.
            transform.Translate(-Vector2.up * Time.deltaTime * 0.5f);
        }

        else if (gameObject.tag == "Far")
        {
            transform.Translate(-Vector2.right * Time.deltaTime * 0.02f);
        }

        else if (gameObject.tag == "Faraway")
        {
            transform.Translate(-Vector2.right * Time.deltaTime * 0.01f);
        }

        else if (gameObject.tag == "Near")
        {
            transform.Translate(-Vector2.right * Time.deltaTime * 0.35f);
        }

        else
        {
            // Any other tag, including Untagged, moves at 2 units per second.
            transform.Translate(-Vector2.right * Time.deltaTime * 2f);
        }
    }
}
