/*
 * Shows a bad-profile dialog on start and, when OK is pressed, asks the records server to clear
 * the user's profile. If the decrypted reply starts with "1", all local data is deleted and the
 * DownloadBalance scene is loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DldBadProfile : DlgAbstract
{
	private void Start()
	{
		this.OpenDlg();
	}

	public override void OpenDlg()
	{
		this.m_title.SetText(Localization.Get("dlg_badProfile_title"));
		this.m_message.SetText(Localization.Get("dlg_badProfile_message"));
		this.m_updateBtnText.SetText(Localization.Get("btn_ok"));
		this.m_shadow.SetActive(true);
		base.OpenDlg();
	}

	public void OnBtnOkDown()
	{
		// Keeps repeated presses from stacking requests while one is still waiting for its answer.
		if (this.m_coroutineWasStarted)
		{
			return;
		}
		this.m_coroutineWasStarted = true;
		base.StartCoroutine(this.SendClearProfile());
	}

	private IEnumerator SendClearProfile()
	{
		// The hash sent with the user id is SHA1 of the concatenation of SHA1 of the salt and SHA1
		// of the user id.
		string url = ServerConnector.RecordsUrl + "index.php?clearprofile&userid=" + User.ID + "&hash=" + SHA1Tool.SHA1(SHA1Tool.SHA1(this.m_salt) + SHA1Tool.SHA1(User.ID));
		Debug.Log(ServerConnector.RecordsUrl + "index.php?clearprofile&userid=" + User.ID);
		WWW request = new WWW(url);
		using (request)
		{
			yield return request;
			// Answered: OK may send the request again unless the profile is cleared.
			this.m_coroutineWasStarted = false;
			if (!string.IsNullOrEmpty(request.error))
			{
			}
			else if (OpenSSL.OpenSSLDecrypt(request.text, this.m_password).StartsWith("1"))
			{
				Data.DeleteAllData();
				this.CloseDlg();
				SceneLoader.LoadScene("DownloadBalance");
			}
		}
	}

	private bool m_coroutineWasStarted;

	[SerializeField]
	private Text m_title;

	[SerializeField]
	private Text m_message;

	[SerializeField]
	private Text m_updateBtnText;

	[SerializeField]
	private GameObject m_shadow;

	private string m_salt = "YOUR_SALT";

	private string m_password = "YOUR_PASSWORD";
}
