/*
 * Copies the bundled mtk.db into persistent storage on first run and reads every Score row of
 * hiscore into a list. It then writes the first two values to the Score and Score2 text objects.
 */
using UnityEngine;
using Mono.Data.SqliteClient;
using System.IO;
using System.Data;
using System.Text;
using UnityEngine.UI;
using System.Collections.Generic;

public class DatabaseManager : MonoBehaviour {

	private string conn;
	public int n;
	private string newpath;
	private string filepath;
	private IDbConnection dbconn;
	private IDbCommand dbcmd;
	private IDataReader reader;
	private string sqlQuery;
	private StringBuilder builder;
	public List<int> score;

	void Start () {
		score = new List<int> ();
		filepath = "jar:file://" + Application.dataPath + "!/assets/mtk.db";
		newpath = Application.persistentDataPath + "/mtk.db";

		// The copy happens only when the persistent file is missing, so Level scores later written
		// there by UpdateScoreDB survive restarts.
		if (!File.Exists (newpath)) {
			WWW load = new WWW (filepath);
			while (!load.isDone) {
			}
			File.WriteAllBytes (newpath, load.bytes);
		}
		conn = "URI=file:" + newpath;
		dbconn = new SqliteConnection (conn);
		dbconn.Open();
		dbcmd = dbconn.CreateCommand ();
		sqlQuery = "SELECT Score FROM hiscore";
		dbcmd.CommandText = sqlQuery;
		reader = dbcmd.ExecuteReader ();
		n = 0;
		// n ends equal to score.Count, since both grow once per row read.
		while (reader.Read()) {
			score.Add (reader.GetInt32(0));
			n++;
		}
		reader.Close();
		reader = null;
		dbcmd.Dispose();
		dbcmd = null;
		dbconn.Close();
		dbconn = null;
		HiScorePost ();
	}

	public void HiScorePost() {
		// The query has no ORDER BY, so Score and Score2 show the first and second rows in the
		// order SQLite returns them.
		GameObject.Find ("Score").GetComponent<Text> ().text = score [0].ToString ();
		GameObject.Find ("Score2").GetComponent<Text> ().text = score[1].ToString ();
	}
}
