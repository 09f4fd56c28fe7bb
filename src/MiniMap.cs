using UnityEngine;

public class MiniMap : MonoBehaviour
{
    [SerializeField]
    private GameObject m_iconPref;//мальенькая иконка рэгдолла

    [SerializeField]
    private GameObject m_recordLinePref;//прмой индикатор рекорда

    //объекты на миникарте
    private GameObject m_ragdollIcon;
    private GameObject m_leftRecord;
    private GameObject m_rightRecord;
    private GameObject m_topRecord;
    private GameObject m_mainBody;

    Color m_recColor = Color.yellow; //цвет линий рекорда

    Vector3 m_ragdollIconPos = new Vector3();


    // Use this for initialization
    void Start () {
        //устанавливаем минимап на экран
        transform.SetParent(GameObject.Find("Canvas").transform);
        transform.localScale = Vector3.one;
        // Fixed canvas offset; the minimap is pushed to the right edge of a canvas named "Canvas".
        transform.localPosition = new Vector3(760, 0, 1);
        // First sibling draws behind the other canvas children.
        transform.SetAsFirstSibling();

        //создаем рэгдолл на мини карте
        m_ragdollIcon = Instantiate(m_iconPref);
        m_ragdollIcon.transform.SetParent(transform);
        m_ragdollIcon.transform.localScale = Vector3.one;
        // World position here is replaced on the first Refresh by a local position of (0, -100).
        m_ragdollIcon.transform.position = new Vector3(0, -100, 0);

        //создаем баллистические прямые индикаторы рекорда
        m_leftRecord = Instantiate(m_recordLinePref);
        m_leftRecord.transform.SetParent(transform);
        m_leftRecord.transform.position = new Vector3(0, -50, 0);
        m_leftRecord.transform.eulerAngles = new Vector3(0, 0, 90);
        m_rightRecord = Instantiate(m_recordLinePref);
        m_rightRecord.transform.SetParent(transform);
        m_rightRecord.transform.position = new Vector3(0, 50, 0);
        m_rightRecord.transform.eulerAngles = new Vector3(0, 0, 90);
        m_topRecord = Instantiate(m_recordLinePref);
        m_topRecord.transform.SetParent(transform);
        m_topRecord.transform.position = Vector3.zero;
        //обноваляем мини карту
        Refresh();

    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateRagdoll();
        UpdateRecord();
	}

    //обновление позиции и поврента иконки рэгдолла
    void UpdateRagdoll()
    {
        if(Game.state != Game.PLAY_MODE)
            return;

        //запоминаем позицию рэгдолла
        if (m_mainBody == null)
            m_mainBody = Game.instance.GetRagdoll().mainBody.gameObject;

        m_ragdollIconPos.x = m_mainBody.transform.position.x;
        // Icon follows world coordinates one to one; the -100 offset matches the baseline used in
        // Refresh, and 4.2 lifts the icon onto it.
        m_ragdollIconPos.y = m_mainBody.transform.position.y - 100 + 4.2f;
        m_ragdollIconPos.z = 0;
        m_ragdollIcon.transform.localPosition = m_ragdollIconPos;

        //обновление угла иконки рэгдолла
        //в зависимости от вектора движения груза
        Vector3 forward = m_mainBody.GetComponent<Rigidbody2D>().velocity;
        // Below speed 1 the heading is unstable, so the last angle is kept.
        if (forward.magnitude > 1)
        {
            // Subtracts 90 because the icon art points up while Atan2 measures from the x axis.
            float angle = Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg - 90;

            m_ragdollIcon.transform.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    public void Refresh()
    {
        UpdateRecord();
        m_ragdollIcon.transform.localPosition = new Vector3(0, -100, 0);
    }

    /// <summary>
    /// Records are read every frame, so a new record moves the lines at once.
    /// </summary>
    void UpdateRecord()
    {
        //обновление позиции баллистических прямых индикаторов рекорда
        m_leftRecord.transform.localPosition = new Vector3(DestroyerModeRecords.leftRecord, -10);
        m_rightRecord.transform.localPosition = new Vector3(DestroyerModeRecords.rightRecord, -10);
        // Top line sits midway between the left and right records, at the height record shifted
        // down by 90.
        m_topRecord.transform.localPosition = new Vector3((DestroyerModeRecords.leftRecord + DestroyerModeRecords.rightRecord) / 2f, DestroyerModeRecords.topRecord - 90);
    }


}
