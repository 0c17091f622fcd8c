/*
 * Awards one point per half second while the player lives; on death it shows the final score in
 * the HiScore text and sends it to the database manager once. Start finds its references by the
 * object names Score, GameOver, HiScore and DatabaseManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{

    public int score;
    public int hiScore;
    public float timer;
    private Text scoreBox;
    private Text hiScoreBox;
    private GameOverMenu gameOver;
    private DatabaseManager2 dbmanager;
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
        dbmanager = GameObject.Find("DatabaseManager").GetComponent<DatabaseManager2>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Timer resets to zero rather than subtracting 0.5, so overshoot past half a second is
        // dropped.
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
