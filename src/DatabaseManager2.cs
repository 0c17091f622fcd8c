/*
 * Loads every row of the matematika table from the persisted mtk.db into parallel lists, builds a
 * shuffled index order in id2, and then starts the question cycle on Generator. Columns 0 to 4
 * fill id, soal, jawaban1, jawaban2 and kunci at the same position, so one position selects a
 * whole row. UpdateScoreDB keeps the higher of a given score and the stored Level 1 hiscore.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using Mono.Data.SqliteClient;
using System.IO;

public class DatabaseManager2 : MonoBehaviour {

	public List<int> id;
	public List<int> id2;
	public List<string> soal;
	public List<string> kunci;
	public List<string> jawaban1;
	public List<string> jawaban2;
	public int n;
	private string conn;
	private string sqlQuery;
	private string filepath;
	private string newpath;
	private int tempScore;
	private int hiScore;
	private IDbConnection dbconn;
	private IDbCommand dbcmd;
	private IDataReader reader;
	// Use this for initialization
	void Start () {
		id = new List<int> ();
		id2 = new List<int> ();
		soal = new List<string> ();
		kunci = new List<string>();
		jawaban1 = new List<string> ();
		jawaban2 = new List<string> ();
		filepath = "jar:file://" + Application.dataPath + "!/assets/mtk.db";
		newpath = Application.persistentDataPath + "/mtk.db";

		// The same persistent file is shared with the hiscore reader, so the copy runs only when
		// it does not exist yet.
		if (!File.Exists (newpath)) {
			WWW load = new WWW (filepath);
			while (!load.isDone) {
			}

			File.WriteAllBytes (newpath, load.bytes);
		}
		conn = "URI=file:" + newpath;
		dbconn = new SqliteConnection (conn);
		dbconn.Open ();
		dbcmd = dbconn.CreateCommand ();
		sqlQuery = "SELECT * FROM matematika;";
		dbcmd.CommandText = sqlQuery;
		reader = dbcmd.ExecuteReader ();
		n = 0;
		while (reader.Read ()) {
			id.Add (reader.GetInt32 (0));
			soal.Add (reader.GetString (1));
			jawaban1.Add (reader.GetString (2));
			jawaban2.Add (reader.GetString (3));
			kunci.Add (reader.GetString (4));
			n++;
		}
		reader.Close ();
		reader = null;
		dbcmd.Dispose ();
		dbcmd = null;
		dbconn.Close ();
		dbconn = null;
		Debug.Log (n);
		// The shuffle must run before FirstQuestion, because question picking reads id2.
		randomize ();
		GameObject.Find ("Generator").GetComponent<Generator>().FirstQuestion();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateScoreDB(int score) {
		conn = "URI=file:" + newpath;
		dbconn = new SqliteConnection (conn);
		dbconn.Open ();
		dbcmd = dbconn.CreateCommand ();
		// The CASE writes back the larger value. With 40 passed and 55 stored, Score stays 55;
		// with 70 passed, it becomes 70.
		sqlQuery = "UPDATE hiscore SET Score = CASE WHEN " + score + " > (SELECT Score FROM hiscore WHERE Level = 1) THEN " + score + " ELSE (SELECT Score FROM hiscore WHERE Level = 1) END WHERE Level = 1;";
		dbcmd.CommandText = sqlQuery;
		dbcmd.ExecuteNonQuery();
		dbcmd.Dispose ();
		dbcmd = null;
		dbconn.Close ();
		dbconn = null;
	}

	public void randomize() {
		id2.Clear ();
		// id2 holds row positions 0 to n-1, not the values of the id column.
		for (int k = 0; k < n; k++) {
			id2.Add (k);
		}
		// Fisher–Yates shuffle: each step swaps position i with a random position from i to the
		// end, because integer Random.Range excludes its upper bound. For example, with n=3 a
		// first pick of 2 turns [0,1,2] into [2,1,0].
		for (int i = 0; i < id.Count; i++) {
			int temp = id2 [i];
			int randomIndex = Random.Range (i, id2.Count);
			id2 [i] = id2 [randomIndex];
			id2 [randomIndex] = temp;
			Debug.Log(id2[i]);
		}
	}
}
