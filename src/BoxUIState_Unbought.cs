/// <summary>
/// Shows a box whose task pack has not been bought: only the unbought icon stays visible, a press
/// opens the shop's Tasks tab, and SetState subscribes to the new-timer-task event. When that event
/// names this box's pack key, the handler unsubscribes itself. It then moves the box to the get
/// state if the pack's timer has already ended, and otherwise to the timer state.
/// </summary>
public class BoxUIState_Unbought : IBoxUIState
{
	public BoxUIState_Unbought(BoxUI box)
	{
		this.m_box = box;
	}

	public void OnDisable()
	{
		EventManager.NewTimerTaskHasBeenAddedEvent -= this.OnTimerTaskHasBeenAdded;
	}

	public void OnBtnDown()
	{
		TabsController.instance.OpenShopTab("Tasks");
	}

	public void SetState()
	{
		this.m_box.m_lvlReqText.gameObject.SetActive(false);
		this.m_box.m_wifiIcon.gameObject.SetActive(false);
		this.m_box.m_openText.gameObject.SetActive(false);
		this.m_box.m_boughtIcon.gameObject.SetActive(false);
		this.m_box.m_timerText.gameObject.SetActive(false);
		this.m_box.m_tasksCountText.gameObject.SetActive(false);
		this.m_box.m_speedUpPriceText.gameObject.SetActive(false);
		this.m_box.m_hardLvlBar.gameObject.SetActive(false);
		this.m_box.m_unboughtIcon.gameObject.SetActive(true);
		EventManager.NewTimerTaskHasBeenAddedEvent += this.OnTimerTaskHasBeenAdded;
	}

	public void ToGetState()
	{
		this.m_box.SetState(this.m_box.m_getState);
	}

	public void ToTimerState()
	{
		this.m_box.SetState(this.m_box.m_timerState);
	}

	private void OnTimerTaskHasBeenAdded(string packKey)
	{
		if (this.m_box.m_packKey == packKey)
		{
			// Unsubscribing here matters because ToGetState and ToTimerState do not remove the
			// handler themselves.
			EventManager.NewTimerTaskHasBeenAddedEvent -= this.OnTimerTaskHasBeenAdded;
			if (this.m_box.TaskPack.IsTimerEnded)
			{
				this.ToGetState();
			}
			else
			{
				this.ToTimerState();
			}
		}
	}

	public void ToUnboughtState()
	{
	}

	public void UpdateState()
	{
	}

	public void ToLvlReqState()
	{
	}

	public void ToDisconnectState()
	{
	}

	private BoxUI m_box;

	private float m_timeDelay;
}
