/*
 * Drives a box widget while its task pack counts down. SetState shows the timer widgets and
 * subscribes to the speed-up event. UpdateState then polls and moves the box to the get state when
 * time runs out, or to the disconnect state when the server link is lost. Each exit path
 * unsubscribes the speed-up handler first, so a box that has left this state stops reacting to
 * speed-ups.
 */
using UnityEngine;

public class BoxUIState_Timer : IBoxUIState
{
	public BoxUIState_Timer(BoxUI box)
	{
		this.m_box = box;
	}

	public void OnDisable()
	{
		EventManager.TimerHasBeenSpeedUppedEvent -= this.OnTimerWasSpeedUp;
	}

	public void OnBtnDown()
	{
		EventManager.OpenDlgSpeedUpTimerTaskBtnDown.SafeInvoke(this.m_box.TaskPack);
	}

	public void SetState()
	{
		this.m_box.m_lvlReqText.gameObject.SetActive(false);
		this.m_box.m_wifiIcon.gameObject.SetActive(false);
		this.m_box.m_unboughtIcon.gameObject.SetActive(false);
		this.m_box.m_openText.gameObject.SetActive(false);
		this.m_box.m_boughtIcon.gameObject.SetActive(true);
		this.m_box.m_timerText.gameObject.SetActive(true);
		this.m_box.m_speedUpPriceText.gameObject.SetActive(true);
		this.m_box.m_hardLvlBar.gameObject.SetActive(true);
		this.m_box.m_tasksCountText.gameObject.SetActive(true);
		this.m_box.m_hardLvlBar.value = (float)this.m_box.TaskPack.hardLvl;
		this.m_box.m_tasksCountText.SetText("×" + this.m_box.TaskPack.tasksCount);
		this.m_box.IsTimerWasRestarted = true;
		EventManager.TimerHasBeenSpeedUppedEvent += this.OnTimerWasSpeedUp;
	}

	public void ToDisconnectState()
	{
		EventManager.TimerHasBeenSpeedUppedEvent -= this.OnTimerWasSpeedUp;
		this.m_box.SetState(this.m_box.m_disconnectState);
	}

	public void ToGetState()
	{
		EventManager.TimerHasBeenSpeedUppedEvent -= this.OnTimerWasSpeedUp;
		this.m_box.SetState(this.m_box.m_getState);
	}

	public void UpdateState()
	{
		// Limits the work to once per second; m_timeDelay starts at 0, so the first call after
		// entering the state runs at once.
		if (Time.time > this.m_timeDelay)
		{
			this.m_timeDelay = Time.time + 1f;
			if (AppTimer.IsConnectedToServer)
			{
				int timeLeft = this.m_box.TaskPack.GetTimeLeft();
				this.m_box.m_speedUpPriceText.SetText(this.m_box.TaskPack.GetSpeedUpPrice());
				// Below an hour the hours field is dropped: 125 seconds left takes the mm:ss
				// branch, while 4000 seconds takes HH:mm:ss.
				this.m_box.m_timerText.SetText((timeLeft < 3600) ? UnixTimeConverter.ConvertToDateTime(timeLeft).ToString("mm:ss") : UnixTimeConverter.ConvertToDateTime(timeLeft).ToString("HH:mm:ss"));
				if (timeLeft <= 0)
				{
					this.ToGetState();
					return;
				}
			}
			else
			{
				this.ToDisconnectState();
			}
		}
	}

	private void OnTimerWasSpeedUp(TaskPack pack)
	{
		// Matching is by pack name, so a speed-up for any pack with the same name ends this box's
		// timer.
		if (pack.name == this.m_box.TaskPack.name)
		{
			this.ToGetState();
		}
	}

	public void ToLvlReqState()
	{
	}

	public void ToTimerState()
	{
	}

	public void ToUnboughtState()
	{
	}

	private BoxUI m_box;

	private float m_timeDelay;
}
