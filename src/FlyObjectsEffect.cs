/*
 * Spawns bursts of coins, gems or experience that fly to their counters. A single instance is kept
 * in Instance. Start works out fallback targets at the screen's top edge. Each Show method first
 * refreshes its target from MainMenuHeader when one exists, then starts a coroutine that spawns up
 * to m_objMaxCount objects, m_spawnDelay apart. Each spawned object is handed to FlyableObject
 * with the shared speed and size curves.
 */
using System.Collections;
using UnityEngine;

public class FlyObjectsEffect : MonoBehaviour {

    public static FlyObjectsEffect Instance;

    [SerializeField] private FlyableObject m_coinEffectPrefab;
    [SerializeField] private FlyableObject m_gemEffectPrefab;
    [SerializeField] private FlyableObject m_expEffectPrefab;

    [SerializeField] private int m_objMaxCount;

    [SerializeField] private float m_spawnDelay;

    [SerializeField] private AnimationCurve m_speedMovement;
    [SerializeField] private AnimationCurve m_objSize;

    private GameObject[] m_effectObjects;

    private Coroutine m_moveObjectsRoutine;

    private Vector2 m_gemFieldPosition;    //Device specific
    private Vector2 m_goldFieldPosition;    //Device specific
    private Vector2 m_expFieldPosition;    //Device specific

    private void Awake()
    {
        // The first instance wins, and any later copy destroys its whole GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // These fallback targets are converted to world space through the main camera: gems at top
        // right, gold at top centre, experience at top left. They are used when no MainMenuHeader
        // exists.
        var rightUpCornerCoord = (Vector2) Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        var topCenterCoord = (Vector2) Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*0.5f, Screen.height));
        var topLeftCornerCoord = (Vector2) Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height));

        m_gemFieldPosition = rightUpCornerCoord;
        m_goldFieldPosition = topCenterCoord;
        m_expFieldPosition = topLeftCornerCoord;
    }

    private IEnumerator CreateEffectCoroutine(Vector2 startPoint, Vector2 endPoint, FlyableObject objEffectPrefab, int objCount)
    {
        // The event fires once per burst, even when objCount is zero or negative and nothing
        // spawns.
        EventManager.FlyObjectEvent.SafeInvoke();

        // For example, objCount 50 with m_objMaxCount 10 spawns 10 objects over about 10 spawn
        // delays.
        if (objCount > m_objMaxCount)
        {
            objCount = m_objMaxCount;
        }
        while (objCount > 0)
        {
            // Dropping z from the unit-sphere offset scatters each spawn within one unit of
            // startPoint in the plane.
            var obj = Instantiate(objEffectPrefab.gameObject, startPoint + (Vector2)Random.insideUnitSphere, Quaternion.identity);
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
            }
            // Parenting keeps the world position but can change the local scale, so the prefab's
            // scale is applied again. Parented objects are also destroyed along with this object.
            obj.transform.SetParent(transform);
            obj.transform.localScale = objEffectPrefab.transform.localScale;

            obj.GetComponent<FlyableObject>().MoveTo(endPoint, m_speedMovement, m_objSize);
            objCount--;
            yield return new WaitForSeconds(m_spawnDelay);
        }
    }

    public void ShowCoinsEffect(Vector2 startPoint, int objCount)
    {
        if (MainMenuHeader.instance != null)
        {
            // The header position overwrites the cached field, so it remains the target if the
            // header later disappears.
            m_goldFieldPosition = MainMenuHeader.instance.GetGoldFieldPosition();
        }
        
        StartCoroutine(CreateEffectCoroutine(startPoint, m_goldFieldPosition, m_coinEffectPrefab, objCount));
    }

    public void ShowGemsEffect(Vector2 startPoint, int objCount)
    {
        if (MainMenuHeader.instance != null)
        {
            m_gemFieldPosition = MainMenuHeader.instance.GetGemFieldPosition();
        }

        StartCoroutine(CreateEffectCoroutine(startPoint, m_gemFieldPosition, m_gemEffectPrefab, objCount));
    }

    public void ShowExpEffect(Vector2 startPoint, int objCount)
    {
        if (MainMenuHeader.instance != null)
        {
            m_expFieldPosition = MainMenuHeader.instance.GetExpFieldPosition();
        }

        StartCoroutine(CreateEffectCoroutine(startPoint, m_expFieldPosition, m_expEffectPrefab, objCount));
    }
}
