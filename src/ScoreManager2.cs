/*
 * Adds a point every half second until GameOver reports isDead, then writes the final score to the
 * HiScore text and posts it once through the DatabaseManager3 component on the object named
 * DatabaseManager. The Score, GameOver and HiScore objects are also found by name in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager2 : MonoBehaviour
{

    public int score;
    public int hiScore;
    public float timer;
    private Text scoreBox;
    private Text hiScoreBox;
    private GameOverMenu gameOver;
    private DatabaseManager3 dbmanager;
    private bool isScoreStored;
    // Start is called before the first frame update
    void Start()
    {
        score = 0;
        hiScore = 0;
        timer = 0f;
        scoreBox = GameObject.Find("Score").GetComponent<Text>();
        gameOver = GameObject.Find("GameOver").GetComponent<GameOverMenu>();
        hiScoreBox = GameObject.Find("HiScore").GetComponent<Text>();
        dbmanager = GameObject.Find("DatabaseManager").GetComponent<DatabaseManager3>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // The timer keeps counting after death, but the isDead check stops further points.
        if (timer > 0.5 && !gameOver.isDead)
        {
            score++;
            timer = 0f;
            scoreBox.text = score.ToString();
        }
        else if(gameOver.isDead && !isScoreStored) {
            hiScorePost();
        }
    }

    void hiScorePost() {
        isScoreStored = true;
        hiScore = score;
        hiScoreBox.text = hiScore.ToString();
        dbmanager.UpdateScoreDB(hiScore);
    }
}
