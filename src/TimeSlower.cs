/*
 * While a Player-tagged collider is in this trigger, the TimeManager object's speed-up is halted
 * at scale 1; on exit it resumes from the saved TimeSpeed plus one increment.
 */
using UnityEngine;

public class TimeSlower : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GameObject.Find("TimeManager").GetComponent<TimeManager>().pause();
        }
    }
    

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GameObject.Find("TimeManager").GetComponent<TimeManager>().pause();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            GameObject.Find("TimeManager").GetComponent<TimeManager>().ChangeTime();
        }
    }
}
