/*
 * Lists the achievements of one game in a pooled scrolling list, with completed ones first. The
 * slider asks for each visible element through ShowItemEvent, and OnShowItem fills it from the
 * sorted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DlgAchievements : DlgAbstract
{
	private void Start()
	{
		this.m_title.SetText(Localization.Get("lbl_achievements"));
	}

	public void OpenDlg(Game game, Action closeDlgCallback)
	{
		this.Init(game);
		this.m_closeDlgCallBack = closeDlgCallback;
		base.OpenDlg();
	}

	public override void CloseDlg()
	{
		// Init subscribes on every open, so unsubscribing here keeps a later open from adding a
		// second handler.
		this.m_sliderContoller.ShowItemEvent -= this.OnShowItem;
		this.m_closeDlgCallBack.SafeInvoke();
		base.CloseDlg();
	}

	public void Init(Game game)
	{
		this.m_achievementList = Balance.Instance.AchievementsDictionary[game.name];
		// Sorting by CurrentTaskIsDone descending puts true before false; OrderBy is stable, so
		// the balance order is kept within each group.
		this.m_achievementList = (from x in this.m_achievementList
		orderby x.CurrentTaskIsDone descending
		select x).ToList<Achievement>();
		if (this.m_achievementList == null)
		{
			return;
		}
		this.m_sliderContoller.ShowItemEvent += this.OnShowItem;
		this.m_sliderContoller.SetContentSize(this.m_achievementList.Count);
		this.m_sliderContoller.ResetContentPosition();
		this.m_sliderContoller.SetElementsToBegin();
	}

	public void OnShowItem(int itemIndex, RectTransform element)
	{
		element.GetComponent<AchievementUIElement>().InitData(this.m_achievementList[itemIndex]);
	}

	[SerializeField]
	private Text m_title;

	[SerializeField]
	private SliderPoolController m_sliderContoller;

	private List<Achievement> m_achievementList;

	private Action m_closeDlgCallBack;
}
