/*
 * Raises Time.timeScale by increment every delayTime seconds through a delay and ChangeTime loop
 * until it passes maxTime; pause breaks the loop and resets the scale to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public float TimeSpeed;
    public float maxTime;
    public int delayTime;
    public float increment;

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = TimeSpeed;
        StartCoroutine(delay());

    }

    public void ChangeTime()
    {
        // Resumes from the saved TimeSpeed, not from the 1 that pause left.
        Time.timeScale = TimeSpeed;
        Time.timeScale += increment;
        TimeSpeed = Time.timeScale;
        StartCoroutine(delay());


    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(delayTime);

        if (Time.timeScale <= maxTime)
        {
            ChangeTime();
        }
    }
    public void pause()
    {
        StopAllCoroutines();
        Time.timeScale = 1;
    }
}
