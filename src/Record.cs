/*
 * Keeps one game's best score and new-record flag in Data under keys prefixed with the game ID,
 * and posts the score online.
 */
using UnityEngine;

public class Record
{
	public Record(int gameID)
	{
		GameID = gameID;
	}

	public int GameID { get; private set; }

	public bool IsNewRecord
	{
		get { return Data.GetBool(GameID + "newRecord"); }
		set { Data.SetBool(value, GameID + "newRecord"); }
	}

	public int RecordValue
	{
		get { return Data.GetInt(GameID + "GameRecord"); }
		set
		{
			Data.SetInt(value, GameID + "GameRecord");
			// Any write, even an equal or lower value, raises the new-record flag.
			IsNewRecord = true;
		}
	}

	public void Submit(System.Action<WWW> OnSubmitCallBack)
	{
		// Listeners are notified before the server request starts.
		EventManager.PostRecordEvent.SafeInvoke(this);
		SingletonGameObject<ServerConnector>.Instance.StoreRecord(this, OnSubmitCallBack);
	}
}
