/*
 * Shows the online records for one game: opening sets the title and a loading message, empties the
 * pooled list, then submits the game's record request. On failure the loading text becomes an
 * error; on success the JSON response is parsed into record items and the pool is sized to them,
 * with OnShowItem filling each visible element from the list by index.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DlgRecords : DlgAbstract 
{

    [SerializeField]
    Text m_title;

    [SerializeField]                                
    Text m_loadingMessage;

    [SerializeField]
    SliderPoolController m_sliderPoolContoller;




    List<RecordItem> m_records;

    public Game Game { get; private set; }



    public void OpenDlg(Game game)
    {
        Game = game;

        m_title.text = Localization.GetWithFormat("dlg_records_title", game.GetNameTranslate());
        m_loadingMessage.gameObject.SetActive(true);
        m_loadingMessage.text = Localization.Get("lbl_loading");
        m_sliderPoolContoller.SetContentSize(0);
        base.OpenDlg();

        Game.GetGameRecord().Submit(OnGetRecordsDone);
    }

    private void OnDisable()
    {
        // Paired with the subscription in OnGetRecordsDone so a reopened dialog does not add a
        // second handler.
        m_sliderPoolContoller.ShowItemEvent -= OnShowItem;
    }

    void OnGetRecordsDone(WWW request)
    {
        if (!string.IsNullOrEmpty(request.error))
        {
            m_loadingMessage.SetText(Localization.Get("dlg_records_error"));
        }
        else
        {
            m_loadingMessage.gameObject.SetActive(false);

            m_records = JsonMapper.ToObject<List<RecordItem>>(request.text);

            if (m_records != null)
            {
                m_sliderPoolContoller.ShowItemEvent += OnShowItem;
                m_sliderPoolContoller.SetContentSize(m_records.Count);
                m_sliderPoolContoller.ResetContentPosition();
                m_sliderPoolContoller.SetElementsToBegin();
            }
        }
    }

    public void OnShowItem(int itemIndex, RectTransform element)
    {
        element.GetComponent<RecordUIItem>().InitData(m_records[itemIndex]);
    }

}
