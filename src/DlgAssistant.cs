/*
 * Assistant dialog that fills a fixed set of view elements from AssistantData. It refreshes them
 * whenever gems or gold change while it is enabled. Opening hides the button that opens it, and
 * closing shows that button again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DlgAssistant : DlgAbstract
{
	private void Awake()
	{
		this.m_data = new AssistantData();
	}

	private void OnEnable()
	{
		EventManager.GemsHadBeenChangedOnEvent += this.OnAnyCurranceHasBeenChanged;
		EventManager.GoldHadBeenChangedOnEvent += this.OnAnyCurranceHasBeenChanged;
	}

	private void OnDisable()
	{
		EventManager.GemsHadBeenChangedOnEvent -= this.OnAnyCurranceHasBeenChanged;
		EventManager.GoldHadBeenChangedOnEvent -= this.OnAnyCurranceHasBeenChanged;
	}

	public override void OpenDlg()
	{
		this.Init();
		this.m_openDlgBtn.SetActive(false);
		base.OpenDlg();
	}

	public override void CloseDlg()
	{
		this.m_openDlgBtn.SetActive(true);
		// Closing handles the shared open-screen list itself instead of calling the base close.
		// With other screens still open, it only removes itself and hands the splash screen back.
		// As the last screen, it clears the list, marks no dialog open and raises
		// AllDlgsClosedEvent.
		if (DlgAbstract.m_activeScreens.Count > 1)
		{
			if (SplashScreen.instance != null)
			{
				SplashScreen.instance.ReverseParent();
				SplashScreen.instance.SetOvverideSorting(true);
			}
			DlgAbstract.m_activeScreens.Remove(this);
		}
		else
		{
			if (SplashScreen.instance != null)
			{
				SplashScreen.instance.ShadowOff();
			}
			DlgAbstract.m_activeScreens.Clear();
			DlgAbstract.IsAnyDlgOpen = false;
			EventManager.AllDlgsClosedEvent.SafeInvoke();
		}
		base.Animator.SetTrigger("Close");
		base.gameObject.SetActive(false);
	}

	public void Init()
	{
		this.SetViewElementsData(this.m_data.GetActualData());
	}

	private void SetViewElementsData(ArrayList data)
	{
		for (int i = 0; i < this.m_viewElements.Length; i++)
		{
			// Elements past the data count are hidden: with 5 elements and 3 entries, indices 3
			// and 4 are turned off.
			this.m_viewElements[i].gameObject.SetActive(i < data.Count);
			if (i < data.Count)
			{
				this.m_viewElements[i].Init(data[i]);
			}
		}
	}

	private void OnAnyCurranceHasBeenChanged(int gems)
	{
		this.Init();
	}

	[SerializeField]
	private Text m_title;

	[SerializeField]
	private AssistantUI[] m_viewElements;

	[SerializeField]
	private GameObject m_openDlgBtn;

	private AssistantData m_data;
}
