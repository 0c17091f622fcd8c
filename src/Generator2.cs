/*
 * Spawns an endless strip of floor and obstacle tiles, background pieces and question gates.
 * MakeTile, MakeBG and MakeQuestion each reschedule themselves through a coroutine, so after Start
 * and FirstQuestion the loops keep running. x advances only while the start tiles are laid; later
 * tiles all spawn at the same x, y, z. Question text and answers come from DatabaseManager3 in its
 * shuffled id2 order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Generator2 : MonoBehaviour {
	public float panjangTile;
	public float panjangBackground;
	public float x;
	public float y;
	public float z;
	public GameObject floor;
	public GameObject pipe;
	public GameObject hydrant;
	public GameObject fence;
	public GameObject BG1;
	public GameObject BG2;
	public GameObject BG3;
	public GameObject Question;
	public int pipePercentage;
	public int hydrantPercentage;
	public int fencePercentage;
	public float questionTimer;
	public float offset;
	private bool isQuestion;
	private bool isSpace;
	private int temp;
	private int index;
	private int index2;
	private int tempBefore;

	// Use this for initialization
	void Start () {
		index = 0;
		// Turns the percentages into cumulative thresholds for randomizeTile. For example, pipe
		// 20, hydrant 10 and fence 10 become 20, 30 and 40.
		hydrantPercentage += pipePercentage;
		fencePercentage += hydrantPercentage;
		MakeStartTile ();
		MakeStartBG ();
		MakeTile ();
		MakeBG ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MakeStartTile() {
		// q is a float, so the loop rounds it up. A tile length of 2 gives q=12.5, and k runs from
		// 0 to 12, laying 13 tiles.
		float q = (25 / panjangTile);
		for (int k = 0; k<q; k++) {
			Instantiate (floor, new Vector3 (x, y, z), Quaternion.identity);
			x += panjangTile;
		}
	}

	public void MakeStartBG() {
		Instantiate (BG1, new Vector3 (-4f, 0.2f, 0.2f), Quaternion.identity);
		Instantiate (BG1, new Vector3 (4.98f, 0.2f, 0.2f), Quaternion.identity);
	}

	public void FirstQuestion() {
		StartCoroutine (delay3 ());
	}
	public void MakeQuestion() {
		
		Instantiate (Question, new Vector3 (16f, -1.3f, -3f), Quaternion.identity);
		// index walks the shuffled id2, so index2 is the row position used for all four lists.
		index2 = GameObject.Find ("DatabaseManager").GetComponent<DatabaseManager3> ().id2 [index];
		Debug.Log (index2);
		GameObject.Find ("QuestionBox").GetComponent<TextMesh> ().text = GameObject.Find ("DatabaseManager").GetComponent<DatabaseManager3> ().soal [index2];
		GameObject.Find ("AnswerBox1").GetComponent<TextMesh> ().text = GameObject.Find ("DatabaseManager").GetComponent<DatabaseManager3> ().jawaban1 [index2];
		GameObject.Find("AnswerBox2").GetComponent<TextMesh>().text = GameObject.Find("DatabaseManager").GetComponent<DatabaseManager3>().jawaban2[index2];
		// The kunci value chooses which door loses its collider. Any value other than "01"
		// disables Door1.
		if (GameObject.Find("DatabaseManager").GetComponent<DatabaseManager3>().kunci[index2] == "01")
		{
			GameObject.Find("Door2").GetComponent<BoxCollider2D>().enabled = false;
		}
		else
		{
			GameObject.Find("Door1").GetComponent<BoxCollider2D>().enabled = false;
		}
		index++;
		// After the last row, index wraps to 0 and the order is reshuffled, so each question
		// appears once per pass.
		if (index == GameObject.Find ("DatabaseManager").GetComponent<DatabaseManager3> ().n) {
			index = 0;
			GameObject.Find ("DatabaseManager").GetComponent<DatabaseManager3> ().randomize ();
		}
		StartCoroutine (delay3 ());
	}

	public void MakeTile() {
		temp = randomizeTile ();
		// Branch order matters. During a question window only floor is placed. After an obstacle,
		// tempBefore is nonzero, which forces one floor and sets isSpace. isSpace then forces a
		// second floor and zeroes temp, so every obstacle is followed by at least two floors.
		if (isQuestion) {
			Instantiate (floor, new Vector3 (x, y, z), Quaternion.identity);
		}else if(isSpace){
			Instantiate (floor, new Vector3 (x, y, z), Quaternion.identity);
			isSpace = false;
			temp = 0;
		}else if(tempBefore != 0){
			Instantiate (floor, new Vector3 (x, y, z), Quaternion.identity);
			isSpace = true;
		}else if(temp == 0){
			Instantiate (floor, new Vector3 (x, y, z), Quaternion.identity);
		}else if(temp == 1){
			Instantiate (pipe, new Vector3 (x, y, z), Quaternion.identity);
		}else if(temp == 2){
			Instantiate (fence, new Vector3 (x, y, z), Quaternion.identity);
		}else if(temp == 3){
			Instantiate (hydrant, new Vector3 (x, y, z), Quaternion.identity);
		}
		tempBefore = temp;
		StartCoroutine(delay());
	}

	public void MakeBG() {
		// Integer Random.Range(0, 3) yields 0, 1 or 2, choosing BG1, BG2 or BG3 with equal chance.
		int temp = Random.Range (0, 3);
		if (temp == 0)
		{
			Instantiate (BG1, new Vector3 (13.96f, 0.2f, 0.5f), Quaternion.identity);

		}
		else if (temp == 1)
		{
			Instantiate (BG2, new Vector3 (13.96f, 0f, 0.5f), Quaternion.identity);
		}
		else
		{
			Instantiate (BG3, new Vector3 (13.96f, -0.6f, 0.5f), Quaternion.identity);
		}
		StartCoroutine (delay2 ());
	}



	IEnumerator delay() {
		// The spawn interval is tile length over 1.9. For example, a length of 3.8 gives one tile
		// every 2 seconds.
		yield return new  WaitForSeconds(panjangTile/1.9f);
		MakeTile ();
	}

	IEnumerator delay2() {
		yield return new WaitForSeconds (panjangBackground / 1.9f);
		MakeBG ();
	}

	/// <summary>
	/// isQuestion is true for the first offset seconds, so MakeTile lays plain floor then. The next
	/// question comes questionTimer seconds after the call; offset 2 and timer 10 give floor-only
	/// for 2 s and a question at 10 s.
	/// </summary>
	IEnumerator delay3() {
		isQuestion = true;
		yield return new WaitForSeconds(offset);
		isQuestion = false;
		yield return new WaitForSeconds(questionTimer - offset);
		MakeQuestion();
	}

	/// <summary>
	/// Builds a 100-slot table from the cumulative thresholds and picks one slot. With thresholds
	/// 20, 30 and 40, slots 0 to 19 give 1 (pipe), 20 to 29 give 3 (hydrant), 30 to 39 give 2
	/// (fence), and the other 60 give 0 (floor).
	/// </summary>
	public int randomizeTile() {
		List<int> chances = new List<int>();

		for (int k = 0; k < 100; k++) {
			if (k < pipePercentage) {
				chances.Add (1);
			} else if (k < hydrantPercentage) {
				chances.Add (3);
			} else if (k < fencePercentage) {
				chances.Add (2);
			} else {
				chances.Add (0);
			}
		}
		int randomIndex = Random.Range (0, 100);
		return chances [randomIndex];
	}
}
