/*
 * Requests an interstitial ad with index m_ADIndex at the one Unity lifecycle point chosen by
 * m_type. Each message method checks its own enum value, so only one of them fires a request. In
 * UPDATE mode a countdown repeats the request every m_ADTime seconds.
 */
using UnityEngine;
/// <summary>
/// 生命周期函数会显示广告
/// </summary>
public class LifeShowAD : MonoBehaviour {

    [SerializeField]
    public LifeType m_type;

    [SerializeField]
    public float m_ADTime;
    [SerializeField]
    public int m_ADIndex;

    private float CountTime;

    private void Awake()
    {
        // The countdown starts full in Awake, so in UPDATE mode the first request waits one whole
        // m_ADTime rather than firing on the first frame.
        CountTime = m_ADTime;
        if(m_type == LifeType.AWAKE)    
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, m_ADIndex);
    }
    private void OnEnable()
    {
        if(m_type == LifeType.ONENABLE)
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, m_ADIndex);
    }

    // Use this for initialization
    void Start () {
        if (m_type == LifeType.START)
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, m_ADIndex);
    }
	
	// Update is called once per frame
	void Update () {
        if (m_type == LifeType.UPDATE)
        {
            CountTime -= Time.deltaTime;
            if (CountTime <= 0)
            {
                SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, m_ADIndex);
                // The timer is reset rather than carried over, so leftover frame time is dropped.
                // With m_ADTime 0, a request fires every frame.
                CountTime = m_ADTime;
            }
        }
    }
    private void OnDisable()
    {
        if (m_type == LifeType.ONDISABLE)
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, m_ADIndex);
    }

    private void OnDestroy()
    {
        if (m_type == LifeType.ONDESTROY)
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, m_ADIndex);
    }
}
