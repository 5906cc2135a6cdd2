/*
 * Lists one card per game in a scrolling tab. Init hooks the slider's scale callback, fills the
 * card pool, assigns games to the cards and resets the slider. The pool reuses cards already under
 * ScrollContent and instantiates the prefab only for the rest. Games are assigned in order: owned
 * first, then unowned games sorted by lvlReq, then unavailable ones. Adding a game reassigns the
 * cards and scrolls to the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TabGames : TabAbstract
{
    [SerializeField]
    private GameObject m_gameUIPrefab;

    [SerializeField]
    private ScollRectChildSizer m_childSizer;

    private List<GameUIElement> m_elementsPool = new List<GameUIElement>();
    private List<Game> m_gameList = new List<Game>();

    public List<GameUIElement> ElemetsPool
    {
        get { return m_elementsPool; }
    }

    private void OnEnable()
    {
        EventManager.GameHasBeenAddedEvent += OnGameHasBeenAdded;
    }

    private void OnDisable()
    {
        EventManager.GameHasBeenAddedEvent -= OnGameHasBeenAdded;
    }

    public override void Init()
    {
        // Removing before adding keeps repeated Init calls from attaching the handler more than
        // once.
        MyAutoSlider.OnValueChanged -= m_childSizer.ChangeContentChildsScale;
        MyAutoSlider.OnValueChanged += m_childSizer.ChangeContentChildsScale;

        CreateElements();
        InitCreatedElements();
        MyAutoSlider.ResetPosition();
    }

    private void CreateElements()
    {
        var wantedCount = SingletonGameObject<Balance>.Instance.GamesDictionary.Count +
            SingletonGameObject<Balance>.Instance.UnavailableGamesDictionary.Count;

        // The pool only grows. Once it holds enough cards, creation is skipped and later Inits
        // just reassign games.
        if (m_elementsPool.Count >= wantedCount)
            return;
        
        for (int i = 0; i < wantedCount; i++)
        {
            // Example: with 2 existing children and wantedCount 5, two cards are reused and three
            // are instantiated.
            var element = i < ScrollContent.childCount ? ScrollContent.GetChild(i).gameObject.GetComponent<GameUIElement>(): CreateElement();
            m_elementsPool.Add(element);
        }
    }

    private GameUIElement CreateElement()
    {
        GameObject go = Instantiate(m_gameUIPrefab, ScrollContent.transform, false);
        return go.GetComponent<GameUIElement>();
    }

    private void InitCreatedElements()
    {
        m_gameList.Clear();
        m_gameList.AddRange(User.ActiveGames);
        m_gameList.AddRange(SingletonGameObject<Balance>.Instance.GamesDictionary.Values.Where(x => !SingletonGameObject<User>.Instance.HasGame(x.id)).OrderBy(x => x.lvlReq));
        m_gameList.AddRange(SingletonGameObject<Balance>.Instance.UnavailableGamesDictionary.Values);

        for (int i = 0; i < m_elementsPool.Count; i++)
        {
            // Card i gets the game at list position i, so the list order above becomes the
            // on-screen order.
            m_elementsPool[i].Init(m_gameList[i]);
        }
    }

    private void OnGameHasBeenAdded(Game game)
    {
        InitCreatedElements();
        GoToGame(game);
    }

    public void GoToGame(Game game)
    {
        // Finds the first card showing this game's id and scrolls the slider to its RectTransform.
        MyAutoSlider.GoTo(m_elementsPool.FirstOrDefault(x => x.Game.id == game.id).GetComponent<RectTransform>());
    }

    public bool HasAnyEmptySlot()
    {
        // True when at least one card is in Buy state, which means an unowned game with id at most
        // 6 whose level requirement is met.
        return m_elementsPool.Any(x => x.State == GameUIElement.StateGameUI.Buy);
    }
}
