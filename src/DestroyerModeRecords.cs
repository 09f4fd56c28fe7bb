/*
 * Measures one run of a ragdoll body against saved best records and shows both in the scene and in
 * a results panel. Start loads the records from GameSave and builds record lines and
 * current-position lines, each with a text label, all hidden at first. StartPlay then shows the
 * record lines. Each LateUpdate works in a fixed order: distance, current-position lines, record
 * lines with achievements, rotation, averaged speed, flight time, and finally the panel once the
 * body has come to rest. New bests overwrite the record fields at once and are written back
 * through SaveRecords when the panel is filled, on Reset, and on an inspector-triggered reset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DestroyerModeRecords : MonoBehaviour {

	/// <summary>
	/// Achievement thresholds in displayed meters. Raw world offsets are multiplied by SCALER
	/// before the comparison, so 50 needs about 57.1 world units past the start edge and 350 needs
	/// 400.
	/// </summary>
	private const int ACH_DIST_RECORD = 50;
	private const int ACH_DIST_RECORD_2 = 350;

	[SerializeField]
	private GameObject m_recordGUIPref;

	[SerializeField]
	private GameObject m_recordLinePref;

	[SerializeField]
	private GameObject m_currentPosLinePref;

	[SerializeField]
	private GameObject m_textPref;

	/// <summary>
	/// Inspector toggle. When it is set, the next LateUpdate resets all best records to the start
	/// edges, saves them and clears the toggle.
	/// </summary>
	[SerializeField]
	private bool m_resetRecords;

	private static DestroyerModeRecords m_instance = null;

	/// <summary>
	/// Edges of the starting area in world units. Records and displayed distances are measured
	/// upward from y = 3.4 and outward from x = ±8.9, and the current-position lines appear only
	/// once the body passes these edges.
	/// </summary>
	private static Vector2 m_startRecPoint = new Vector2 (8.9f, 3.4f);

	/// <summary>
	/// Converts world units to the meters shown in text and used for achievements; for example, 8
	/// world units display as 7.0.
	/// </summary>
	public const float SCALER = 0.875f;

	private Vector3 m_currentPos = new Vector3 ();
	private Vector3 m_prevPos = new Vector3 ();

	private GameObject m_recordGUI = null;

	/// <summary>
	/// Best values. Top, left and right hold absolute world coordinates, not offsets; left is a
	/// negative x and counts as better when it is smaller.
	/// </summary>
	private float m_topRecord;
	private float m_leftRecord;
	private float m_rightRecord;
	private float m_distanceTraveledRecord;
	private int m_clockwiseRecord;
	private int m_counterClockwiseRecord;
	private float m_maxSpeedRecord;
	private float m_flightTimeRecord;

	/// <summary>
	/// Values of the current run, reset by Reset. The positional ones start at the start edges, so
	/// a run that never leaves the starting area reads 0.0.
	/// </summary>
	private float m_currentTop;
	private float m_currentLeft;
	private float m_currentRight;
	private float m_currentDistanceTraveled;
	private float m_currentClockwise;
	private float m_currentCounterClockwise;
	private float m_currentMaxSpeed;
	private float m_currentflightTime;

	/// <summary>
	/// Set when the current run beat the matching record. They decide which panel rows are
	/// highlighted and which opening sound plays, and Reset clears them.
	/// </summary>
	private bool m_isTopRecord;
	private bool m_isLeftRecord;
	private bool m_isRightRecord;
	private bool m_isDistanceTraveledRecord;
	private bool m_isClockwiseRecord;
	private bool m_isCounterClockwiseRecord;
	private bool m_isMaxSpeedRecord;
	private bool m_isFlightTimeRecord;

	private GameObject m_topLine;
	private GameObject m_rightLine;
	private GameObject m_leftLine;

	private GameObject m_currTopLine;
	private GameObject m_currRightLine;
	private GameObject m_currLeftLine;

	private TextMesh m_topText;
	private TextMesh m_leftText;
	private TextMesh m_rightText;

	private TextMesh m_currTopText;
	private TextMesh m_currLeftText;
	private TextMesh m_currRightText;

	private GameObject m_distanceLine;

	private GameObject m_directionCurrentPosLine;
	private float m_prevAngle;
	private float m_clockwise;
	private float m_counterClockwise;

	private bool m_isFlight = true;

	private GameObject m_body = null;
	private Rigidbody2D m_bodyRigidbody = null;

	private Game m_game = null;

	private Color m_recordColor = new Color( 1f, 1f, 0f );

	private const float VAL_POS_X = -2.9f;

	private Transform m_cameraTransform;

	/// <summary>
	/// Seconds the body has been at rest. The panel opens after more than m_timeToCreateRecordGUI
	/// of continuous rest. m_recordGUIWasDeleted stops it from reopening after it is closed, until
	/// Reset clears the flag.
	/// </summary>
	private float m_currentTimeToCreateRecordGUI = 0f;
	private float m_timeToCreateRecordGUI = 3f;
	private bool m_recordGUIWasDeleted = false;

	#region speed record
	/// <summary>
	/// Speed is averaged over this many samples, so a single frame's velocity spike cannot set the
	/// maximum.
	/// </summary>
	private const int COUNT_FRAMES_AVERAGE_SPEED = 3;
	private int _frameCounter = 0;
	private float _averageMaxSpeed = 0f;
	#endregion

	/// <summary>
	/// Loads the saved records, then raises top and right to at least the start edge and lowers
	/// left to at most its negative. A fresh save therefore puts the record lines at the edges of
	/// the starting area rather than at 0.
	/// </summary>
	private void Start(){
		m_game = Game.instance;
		m_instance = this;

		m_topRecord = GameSave.gameData.m_topRecord;
		m_rightRecord = GameSave.gameData.m_rightRecord;
		m_leftRecord = GameSave.gameData.m_leftRecord;
		m_clockwiseRecord = GameSave.gameData.m_clockwiseRecord;
		m_counterClockwiseRecord = GameSave.gameData.m_counterClockwiseRecord;
		m_distanceTraveledRecord = GameSave.gameData.m_distanceTraveledRecord;
		m_maxSpeedRecord = GameSave.gameData.m_maxSpeedRecord;
		m_flightTimeRecord = GameSave.gameData.m_flightTimeRecord;

		m_currentTop = m_startRecPoint.y;
		m_currentLeft = -m_startRecPoint.x;
		m_currentRight = m_startRecPoint.x;

		if(m_topRecord < m_currentTop){
			m_topRecord = m_currentTop;
		}
		if(m_leftRecord > m_currentLeft){
			m_leftRecord = m_currentLeft;
		}
		if(m_rightRecord < m_currentRight){
			m_rightRecord = m_currentRight;
		}

		//top Record

		m_topLine = Instantiate(m_recordLinePref);
		m_topLine.transform.position = new Vector3(0, m_topRecord, 0);
		m_topLine.transform.SetParent(transform);
		m_topLine.GetComponent<SpriteRenderer>().color = m_recordColor;
		// Every line starts inactive. StartPlay shows the record lines, and UpdateCurrentPos shows
		// each current line while the body is past its edge.
		m_topLine.SetActive(false);

		GameObject topText = Instantiate(m_textPref);
		topText.transform.SetParent(m_topLine.transform);
		topText.transform.localPosition = new Vector3(-8.8f, -0.35f, 0);
		m_topText = topText.GetComponent<TextMesh>();
		// Labels show the distance from the start edge, not the world coordinate.
		m_topText.text = RecordToString(m_topRecord - m_startRecPoint.y);
		m_topText.color = m_recordColor;

		//right Record

		m_rightLine = Instantiate(m_recordLinePref);
		m_rightLine.transform.position = new Vector3(m_rightRecord, 0, 0);
		// The top line is unrotated and marks a y value; the side lines are turned -90 degrees so
		// they stand upright and mark an x value.
		m_rightLine.transform.eulerAngles = new Vector3(0, 0, -90);
		m_rightLine.transform.SetParent(transform);
		m_rightLine.GetComponent<SpriteRenderer>().color = m_recordColor;
		m_rightLine.SetActive(false);

		GameObject rightText = Instantiate(m_textPref);
		rightText.transform.SetParent(m_rightLine.transform);
		rightText.transform.localPosition = new Vector3(VAL_POS_X, 0.1f, 0);
		m_rightText = rightText.GetComponent<TextMesh>();
		m_rightText.text = RecordToString(m_rightRecord - m_startRecPoint.x);
		m_rightText.color = m_recordColor;

		//left Record

		m_leftLine = Instantiate(m_recordLinePref);
		m_leftLine.transform.position = new Vector3(m_leftRecord, 0, 0);
		m_leftLine.transform.eulerAngles = new Vector3(0, 0, -90);
		m_leftLine.transform.SetParent(transform);
		m_leftLine.GetComponent<SpriteRenderer>().color = m_recordColor;
		m_leftLine.SetActive(false);

		GameObject leftText = Instantiate(m_textPref);
		leftText.transform.SetParent(m_leftLine.transform);
		leftText.transform.localPosition = new Vector3(VAL_POS_X, -0.1f, 0);
		m_leftText = leftText.GetComponent<TextMesh>();
		// The offset past the left edge is negative, but RecordToString takes the absolute value,
		// so the label still reads positive.
		m_leftText.text = RecordToString(m_leftRecord + m_startRecPoint.x);
		// LowerRight places the text to the left of its anchor point.
		m_leftText.anchor = TextAnchor.LowerRight;
		m_leftText.color = m_recordColor;

		//current top Pos

		m_currTopLine = Instantiate(m_recordLinePref);
		// Current lines keep the prefab's color, while record lines are tinted with m_recordColor.
		m_currTopLine.name = "currentTopPos";
		m_currTopLine.transform.position = new Vector3(0, m_topRecord, 0);
		m_currTopLine.transform.SetParent(transform);
		m_currTopLine.SetActive(false);

		GameObject currTopText = Instantiate(m_textPref);
		currTopText.transform.SetParent(m_currTopLine.transform);
		currTopText.transform.localPosition = new Vector3(-8.8f, -0.35f, 0);
		// The current labels are left empty here; UpdateCurrentPos writes them each frame while
		// their line is active.
		m_currTopText = currTopText.GetComponent<TextMesh>();

		//current right Pos

		m_currRightLine = Instantiate(m_recordLinePref);
		m_currRightLine.name = "currentRightPos";
		m_currRightLine.transform.position = new Vector3(m_rightRecord, 0, 0);
		m_currRightLine.transform.eulerAngles = new Vector3(0, 0, -90);
		m_currRightLine.transform.SetParent(transform);
		m_currRightLine.SetActive(false);

		GameObject currRightText = Instantiate(m_textPref);
		currRightText.transform.SetParent(m_currRightLine.transform);
		currRightText.transform.localPosition = new Vector3(VAL_POS_X, 0.1f, 0);
		m_currRightText = currRightText.GetComponent<TextMesh>();

		//current left Pos

		m_currLeftLine = Instantiate(m_recordLinePref);
		m_currLeftLine.name = "currentLeftPos";
		m_currLeftLine.transform.position = new Vector3(m_leftRecord, 0, 0);
		m_currLeftLine.transform.eulerAngles = new Vector3(0, 0, -90);
		m_currLeftLine.transform.SetParent(transform);
		m_currLeftLine.SetActive(false);

		GameObject currLeftText = Instantiate(m_textPref);
		currLeftText.transform.SetParent(m_currLeftLine.transform);
		currLeftText.transform.localPosition = new Vector3(VAL_POS_X, -0.1f, 0);
		m_currLeftText = currLeftText.GetComponent<TextMesh>();
		m_currLeftText.anchor = TextAnchor.LowerRight;

		m_cameraTransform = MainCamera.instance.transform.GetComponent<Camera>().transform;
	}

	/// <summary>
	/// Order matters. UpdateDist must run before UpdateRecordsLines, which overwrites m_prevPos
	/// with this frame's position; reversed, every step would measure zero. UpdateRecordsLines also
	/// hides a current line that UpdateCurrentPos just showed when a new record is set. Body lookup
	/// happens in UpdateRecordsLines, so right after Reset the body is only found, not measured.
	/// </summary>
	private void LateUpdate(){
		UpdateResetRecords();
		UpdateDist();
		UpdateCurrentPos();
		UpdateRecordsLines();
		UpdateAngle();
		UpdateMaxSpeed();
		UpdateFlightTime();

		UpdateRecordGUI();
	}
		
	/// <summary>
	/// Runs only in PLAY_MODE and only until the panel has been closed once. The body's speed must
	/// stay at or below 0.1 for more than m_timeToCreateRecordGUI, about 180 calm frames at 60 fps.
	/// Any faster frame, or resting on spikes or a stake, restarts the count from zero.
	/// </summary>
	private void UpdateRecordGUI(){
		if(!m_recordGUIWasDeleted && Game.state == Game.PLAY_MODE){
			if(m_bodyRigidbody.velocity.magnitude <= 0.1f && m_recordGUI == null){
				m_currentTimeToCreateRecordGUI += Time.deltaTime;

				if(m_game.GetRagdoll().IsOnSpikes() || m_game.GetRagdoll().isOnStake){
					m_currentTimeToCreateRecordGUI = 0f;
				}

				if(m_currentTimeToCreateRecordGUI > m_timeToCreateRecordGUI){
					CreateRecordGUI();
					m_currentTimeToCreateRecordGUI = 0f;
				}
			} else {
				m_currentTimeToCreateRecordGUI = 0f;
			}
		}
	}

	/// <summary>
	/// The deleted flag keeps UpdateRecordGUI from reopening the panel for the rest of the run;
	/// Reset clears it again. Clearing the desert first-start flag lets SetLineAsRecord highlight
	/// records in later panels.
	/// </summary>
	public void DestroyRecordGUI(){
		Destroy(m_recordGUI);
		m_recordGUI = null;
		m_recordGUIWasDeleted = true;
		Localization.Instance.OnChangeLang -= TextUpdate;
		UISounds.PlayGuiButton();
		GameSave.SetDesertFirstStart(false);
	}

	/// <summary>
	/// Places the panel under the scene object named "Canvas" at sibling index 1. FillRecordGUI
	/// writes the values and saves the records before TextUpdate localizes the labels.
	/// </summary>
	private void CreateRecordGUI(){
		m_recordGUI = Instantiate(m_recordGUIPref);
		m_recordGUI.transform.SetParent(GameObject.Find("Canvas").transform);
		m_recordGUI.transform.localPosition = new Vector3(0f, -24, 0);
		m_recordGUI.transform.localScale = Vector3.one;

		m_recordGUI.transform.FindChild("exitButton").GetComponent<Button>().onClick.AddListener(DestroyRecordGUI);

		m_recordGUI.transform.SetSiblingIndex(1);

		FillRecordGUI();
		// The handler is added every time a panel is created; DestroyRecordGUI removes it with the
		// panel, and OnDestroy with an open one.
		Localization.Instance.OnChangeLang += TextUpdate;
		TextUpdate();

		// The opening sound depends on whether any of the eight record flags is set for this run.
		if(hasAnyRecord()){
			UISounds.OpenDestroyRecords();
		} else {
			UISounds.OpenDestroyRecordsNoRecord();
		}
	}

	private bool hasAnyRecord(){
		return m_isTopRecord || m_isLeftRecord || m_isRightRecord || m_isDistanceTraveledRecord || m_isClockwiseRecord || m_isCounterClockwiseRecord || m_isMaxSpeedRecord || m_isFlightTimeRecord;
	}

	/// <summary>
	/// Saves first, so the shown and persisted bests match. Each row has a localized label (left),
	/// the best value (right), the current value (center) and an isRecord marker. The marker is
	/// hidden unless this run set that record, in which case SetLineAsRecord handles the row.
	/// Rotation and speed appear as whole numbers, and the current flight time is rounded to one
	/// decimal.
	/// </summary>
	private void FillRecordGUI(){

		SaveRecords();
		Transform stat = m_recordGUI.transform.FindChild("stat");

		stat.FindChild("height").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("heightRecord", Language.NULL);
		// Positional values are offsets from the start edge; for example, a top record of 11.4
		// shows (11.4 - 3.4) * 0.875 = 7.0 m.
		stat.FindChild("height").FindChild("right").GetComponentInChildren<Text>().text = RecordToString(m_topRecord - m_startRecPoint.y) + " m";
		stat.FindChild("height").FindChild("center").GetComponentInChildren<Text>().text = RecordToString(m_currentTop - m_startRecPoint.y) + " m";
		if(m_isTopRecord){
			SetLineAsRecord("height");
		} else {
			stat.FindChild("height").FindChild("isRecord").gameObject.SetActive(false);
		}

		stat.FindChild("left").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("leftRecord", Language.NULL);
		stat.FindChild("left").FindChild("right").GetComponentInChildren<Text>().text = RecordToString(m_leftRecord + m_startRecPoint.x) + " m";
		stat.FindChild("left").FindChild("center").GetComponentInChildren<Text>().text = RecordToString(m_currentLeft + m_startRecPoint.x) + " m";
		if(m_isLeftRecord){
			SetLineAsRecord("left");
		} else {
			stat.FindChild("left").FindChild("isRecord").gameObject.SetActive(false);
		}

		stat.FindChild("right").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("rightRecord", Language.NULL);
		stat.FindChild("right").FindChild("right").GetComponentInChildren<Text>().text = RecordToString(m_rightRecord - m_startRecPoint.x) + " m";
		stat.FindChild("right").FindChild("center").GetComponentInChildren<Text>().text = RecordToString(m_currentRight - m_startRecPoint.x) + " m";
		if(m_isRightRecord){
			SetLineAsRecord("right");
		} else {
			stat.FindChild("right").FindChild("isRecord").gameObject.SetActive(false);
		}

		stat.FindChild("totalDist").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("totalDist", Language.NULL);
		stat.FindChild("totalDist").FindChild("right").GetComponentInChildren<Text>().text = RecordToString(m_distanceTraveledRecord) + " m";
		stat.FindChild("totalDist").FindChild("center").GetComponentInChildren<Text>().text = RecordToString(m_currentDistanceTraveled) + " m";
		if(m_isDistanceTraveledRecord){
			SetLineAsRecord("totalDist");
		} else {
			stat.FindChild("totalDist").FindChild("isRecord").gameObject.SetActive(false);
		}

		stat.FindChild("clockwise").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("clockwise", Language.NULL);
		stat.FindChild("clockwise").FindChild("right").GetComponentInChildren<Text>().text = m_clockwiseRecord + "°";
		stat.FindChild("clockwise").FindChild("center").GetComponentInChildren<Text>().text = Mathf.RoundToInt(m_currentClockwise) + "°";
		if(m_isClockwiseRecord){
			SetLineAsRecord("clockwise");
		} else {
			stat.FindChild("clockwise").FindChild("isRecord").gameObject.SetActive(false);
		}

		stat.FindChild("counterClockwise").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("counterClockwise", Language.NULL);
		stat.FindChild("counterClockwise").FindChild("right").GetComponentInChildren<Text>().text = m_counterClockwiseRecord + "°";
		stat.FindChild("counterClockwise").FindChild("center").GetComponentInChildren<Text>().text = Mathf.RoundToInt(m_currentCounterClockwise) + "°";
		if(m_isCounterClockwiseRecord){
			SetLineAsRecord("counterClockwise");
		} else {
			stat.FindChild("counterClockwise").FindChild("isRecord").gameObject.SetActive(false);
		}

		stat.FindChild("maxSpeed").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("maxSpeed", Language.NULL);
		stat.FindChild("maxSpeed").FindChild("right").GetComponentInChildren<Text>().text = m_maxSpeedRecord + " m/s";
		// m_currentMaxSpeed already holds a whole number from UpdateMaxSpeed, so it prints without
		// decimals.
		stat.FindChild("maxSpeed").FindChild("center").GetComponentInChildren<Text>().text = m_currentMaxSpeed + " m/s";
		if(m_isMaxSpeedRecord){
			SetLineAsRecord("maxSpeed");
		} else {
			stat.FindChild("maxSpeed").FindChild("isRecord").gameObject.SetActive(false);
		}

		stat.FindChild("flightTime").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("flightTime", Language.NULL);
		stat.FindChild("flightTime").FindChild("right").GetComponentInChildren<Text>().text = m_flightTimeRecord + " s";
		// The current time is rounded only for display; the record was already rounded when it was
		// set.
		stat.FindChild("flightTime").FindChild("center").GetComponentInChildren<Text>().text = ((float)System.Math.Round(m_currentflightTime, 1)) + " s";
		if(m_isFlightTimeRecord){
			SetLineAsRecord("flightTime");
		} else {
			stat.FindChild("flightTime").FindChild("isRecord").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Highlights one row by its child name: shows its marker and line and tints its three texts
	/// and marker with the record color. Does nothing while the desert first-start flag is set,
	/// which UpdateResetRecords sets and DestroyRecordGUI clears.
	/// </summary>
	private void SetLineAsRecord(string _name){
		if(GameSave.IsDesertFirstStart()){
			return;
		}
		Transform stat = m_recordGUI.transform.FindChild("stat");
		stat.FindChild(_name).FindChild("isRecord").gameObject.SetActive(true);
		stat.FindChild(_name).FindChild("isRecord").gameObject.GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);
		stat.FindChild(_name).FindChild("line").gameObject.SetActive(true);
		stat.FindChild(_name).FindChild("left").GetComponentInChildren<Text>().color = m_recordColor;
		stat.FindChild(_name).FindChild("right").GetComponentInChildren<Text>().color = m_recordColor;
		stat.FindChild(_name).FindChild("center").GetComponentInChildren<Text>().color = m_recordColor;
		stat.FindChild(_name).FindChild("isRecord").GetComponent<Text>().color = m_recordColor;
	}

	/// <summary>
	/// Adds frame time while isFlight is true; Reset sets it back to true. The record is stored
	/// rounded to one decimal, but the comparison uses the unrounded time. For example, a current
	/// time of 4.26 against a record of 4.2 sets the record to 4.3.
	/// </summary>
	private void UpdateFlightTime(){
		if(Game.state != Game.PLAY_MODE){
			return;
		}
		if(isFlight){
			m_currentflightTime += Time.deltaTime;
			if(m_currentflightTime > m_flightTimeRecord){
				m_isFlightTimeRecord = true;
				m_flightTimeRecord = (float)System.Math.Round(m_currentflightTime, 1);
			}
		}
	}

	/// <summary>
	/// Each frame sends the scaled speed divided by 100 to the wind volume. For the maximum, three
	/// calls add their speeds and the fourth averages them and resets, without adding its own
	/// sample. For example, 30, 33 and 36 average to 33; if that beats the current maximum it is
	/// stored rounded, and it becomes the record when it also beats the record.
	/// </summary>
	private void UpdateMaxSpeed(){
		if(Game.state != Game.PLAY_MODE){
			return;
		}
		
		float currentVelocity = m_bodyRigidbody.velocity.magnitude;
        currentVelocity *= SCALER;
		
		// wind sound
		DesertSounds.SetTargetWindVolume(currentVelocity  / 100f);
		
		if(_frameCounter < COUNT_FRAMES_AVERAGE_SPEED){
			_averageMaxSpeed += currentVelocity;
			_frameCounter ++;
		} else {
			currentVelocity = _averageMaxSpeed / COUNT_FRAMES_AVERAGE_SPEED;
			_averageMaxSpeed = 0f;
			_frameCounter = 0;

			if(currentVelocity > m_currentMaxSpeed){
				m_currentMaxSpeed = Mathf.RoundToInt(currentVelocity);
				if(m_currentMaxSpeed > m_maxSpeedRecord){
					m_isMaxSpeedRecord = true;
					m_maxSpeedRecord = m_currentMaxSpeed;
				}
			}
		}
	}

	/// <summary>
	/// Accumulates rotation from the change in euler z between frames: a drop counts as clockwise,
	/// a rise as counter-clockwise. A change of 100 degrees or more is ignored, which skips the
	/// jump when z wraps between 0 and 360. From 350 to 5 the drop is 345, so that frame adds
	/// nothing in either direction. Records are rounded to whole degrees, while current totals stay
	/// fractional.
	/// </summary>
	private void UpdateAngle(){
		if(Game.state != Game.PLAY_MODE){
			return;
		}
		if(m_prevAngle >= m_body.transform.eulerAngles.z){
			if(m_prevAngle - m_body.transform.eulerAngles.z < 100){
				m_currentClockwise += m_prevAngle - m_body.transform.eulerAngles.z;
				if(m_currentClockwise > m_clockwiseRecord){
					m_isClockwiseRecord = true;
					m_clockwiseRecord = Mathf.RoundToInt(m_currentClockwise);
				}
			}
		} else {
			if(m_body.transform.eulerAngles.z - m_prevAngle < 100){
				m_currentCounterClockwise += m_body.transform.eulerAngles.z - m_prevAngle;
				if(m_currentCounterClockwise > m_counterClockwiseRecord){
					m_isCounterClockwiseRecord = true;
					m_counterClockwiseRecord = Mathf.RoundToInt(m_currentCounterClockwise);
				}
			}
		}
		m_prevAngle = m_body.transform.eulerAngles.z;
	}

	/// <summary>
	/// Shows each current-position line only while the body is past the matching start edge. The
	/// top line follows the camera's x at the body's height, and the side lines follow the camera's
	/// y at the body's x. The furthest reach is tracked only while a line is active, which is
	/// enough because the current values start at the edges.
	/// </summary>
	private void UpdateCurrentPos(){
		if(m_body != null){
			Vector3 bodyPos = m_body.transform.position;

			if(bodyPos.y > m_startRecPoint.y){
				if(!m_currTopLine.activeSelf){
					m_currTopLine.SetActive(true);
				}
			} else {
				if(m_currTopLine.activeSelf){
					m_currTopLine.SetActive(false);
				}
			}

			if(bodyPos.x > m_startRecPoint.x){
				if(!m_currRightLine.activeSelf){
					m_currRightLine.SetActive(true);
				}
			} else {
				if(m_currRightLine.activeSelf){
					m_currRightLine.SetActive(false);
				}
			}

			if(bodyPos.x < -m_startRecPoint.x){
				if(!m_currLeftLine.activeSelf){
					m_currLeftLine.SetActive(true);
				}
			} else {
				if(m_currLeftLine.activeSelf){
					m_currLeftLine.SetActive(false);
				}
			}

			#region set Position/correct y//
			if(m_currTopLine.activeSelf){
				m_currTopLine.transform.position = new Vector3(m_cameraTransform.transform.position.x, bodyPos.y, bodyPos.z);
				m_currTopText.text = RecordToString(bodyPos.y - m_startRecPoint.y);
				if(bodyPos.y > m_currentTop){
					m_currentTop = bodyPos.y;
				}
			}

			if(m_currRightLine.activeSelf){
				// bodyPos is a local copy, so setting y to the camera's height moves the side
				// lines without touching the body; the right and left checks only read x.
				bodyPos.y = m_cameraTransform.transform.position.y;
				m_currRightLine.transform.position = bodyPos;
				m_currRightText.text = RecordToString(bodyPos.x - m_startRecPoint.x);
				if(bodyPos.x > m_currentRight){
					m_currentRight = bodyPos.x;
				}
			}

			if(m_currLeftLine.activeSelf){
				bodyPos.y = m_cameraTransform.transform.position.y;
				m_currLeftLine.transform.position = bodyPos;
				// Adding 8.9 gives the negative offset past the left edge, which RecordToString
				// shows as positive.
				m_currLeftText.text = RecordToString(bodyPos.x + m_startRecPoint.x);
				if(bodyPos.x < m_currentLeft){
					m_currentLeft = bodyPos.x;
				}
			}
			#endregion
		}
	}

	/// <summary>
	/// Adds the straight-line step from the previous position to this frame's position to the run's
	/// distance. UpdateRecordsLines advances m_prevPos later in the same LateUpdate. A zero
	/// m_prevPos, as after Reset, counts as no previous position: it is seeded with the current
	/// one, so the first step adds nothing.
	/// </summary>
	public void UpdateDist(){
		if(m_body == null){
			return;
		}

		if(m_prevPos.magnitude == 0){
			m_prevPos = m_body.transform.position;
		}
		Vector3 bodyPos = m_body.transform.position;
		Vector3 dist = (bodyPos - m_prevPos);
		m_currentDistanceTraveled += dist.magnitude;
		// The distance record is stored in world units; RecordToString scales it only for display.
		if(m_currentDistanceTraveled > m_distanceTraveledRecord){
			m_isDistanceTraveledRecord = true;
			m_distanceTraveledRecord = m_currentDistanceTraveled;
		}
	}

	/// <summary>
	/// While no body is known, this looks one up from the game's ragdoll and seeds the angle, so
	/// the first UpdateAngle sees no rotation. Once there is a body, a position beyond a record
	/// moves that record, updates its label, may request an achievement, and hides the matching
	/// current line because the record line now marks the same place. Record lines are pinned to
	/// the camera on their free axis so they stay on screen.
	/// </summary>
	private void UpdateRecordsLines(){
		if(m_body == null){
			if(m_game.GetRagdoll() != null){
				m_body = m_game.GetRagdoll().mainBody.gameObject;
				m_bodyRigidbody = m_body.GetComponent<Rigidbody2D>();
				m_prevAngle = m_body.transform.eulerAngles.z;
			}

		} else {
			m_currentPos = m_body.transform.position;

			#region top record
			//set topRecord Line
			if(m_currentPos.y > m_topRecord){
				m_isTopRecord = true;
				m_topRecord = m_currentPos.y;
				float recScaly = (m_topRecord - m_startRecPoint.y);

				m_topText.text = RecordToString(m_topRecord - m_startRecPoint.y);

				if(m_currTopLine.activeSelf){
					m_currTopLine.SetActive(false);
				}

				// recScaly is still in world units, so it is scaled here. For example, a top
				// record of 63.4 gives 60 * 0.875 = 52.5 > 50, so A_Top is requested; A_Moon needs
				// a height beyond 403.4.
				if(recScaly * SCALER > ACH_DIST_RECORD && !GameSave.IsSteamAchievementOpened(GameSave.A_Top) && !topSent){
					topSent = true;
					GameSave.OpenSteamAchievement(GameSave.A_Top, 0u, 0u, true);
				}
				if(recScaly * SCALER > ACH_DIST_RECORD_2 && !GameSave.IsSteamAchievementOpened(GameSave.A_Moon) && !moonSent){
					moonSent = true;
					GameSave.OpenSteamAchievement(GameSave.A_Moon, 0u, 0u, true);
				}

			}
			m_topLine.transform.position = new Vector3(m_cameraTransform.position.x, m_topRecord, 0);
			#endregion

			#region right record
			//set rightRecord Line
			if(m_currentPos.x > m_rightRecord){
				m_isRightRecord = true;
				m_rightRecord = m_currentPos.x;
				float recScalx = (m_rightRecord - m_startRecPoint.x) * SCALER;

				m_rightText.text = RecordToString(m_rightRecord - m_startRecPoint.x);

				if(m_currRightLine.activeSelf){
					m_currRightLine.SetActive(false);
				}
				if(recScalx > ACH_DIST_RECORD && !GameSave.IsSteamAchievementOpened(GameSave.A_Right) && !rightSent){
					rightSent = true;
					GameSave.OpenSteamAchievement(GameSave.A_Right, 0u, 0u, true);
				}
			}
			m_rightLine.transform.position = new Vector3(m_rightRecord, m_cameraTransform.position.y, 0);
			#endregion

			#region left record
			//set leftRecord Line
			if(m_currentPos.x < m_leftRecord){
				m_isLeftRecord = true;
				m_leftRecord = m_currentPos.x;
				float recScalx = (m_leftRecord + m_startRecPoint.x) * SCALER;

				m_leftText.text = RecordToString(m_leftRecord + m_startRecPoint.x);

				if(m_currLeftLine.activeSelf){
					m_currLeftLine.SetActive(false);
				}
				// The left offset is negative, so its absolute value is compared with the
				// threshold.
				if(Mathf.Abs(recScalx) > ACH_DIST_RECORD && !GameSave.IsSteamAchievementOpened(GameSave.A_Left)
					&& !leftSent){
					leftSent = true;
					GameSave.OpenSteamAchievement(GameSave.A_Left, 0u, 0u, true);
				}
			}
			m_leftLine.transform.position = new Vector3(m_leftRecord, m_cameraTransform.position.y, 0);
			#endregion  

			// Stored for the next frame's UpdateDist; while a body exists, this is the only place
			// m_prevPos advances.
			m_prevPos = m_currentPos;
		}
	}
	/// <summary>
	/// Per-instance latches, so each achievement is requested at most once during this component's
	/// lifetime, whatever IsSteamAchievementOpened reports.
	/// </summary>
	bool rightSent = false, leftSent = false, topSent = false, moonSent = false;
	/// <summary>
	/// Live records as absolute world coordinates, read through instance, which Start sets.
	/// </summary>
	public static float topRecord{
		get{
			return instance.m_topRecord;
		}
	}
	public static float rightRecord{
		get{
			return instance.m_rightRecord;
		}
	}
	public static float leftRecord{
		get{
			return instance.m_leftRecord;
		}
	}

	/// <summary>
	/// Reads saved data rather than live fields, so it reflects the last SaveRecords. It returns
	/// the largest of the three positional offsets in meters; for example, a saved top of 11.4,
	/// right of 8.9 and left of -20.9 give max(8, 0, 12) * 0.875 = 10.5.
	/// </summary>
	public static float maxDistRecord{
		get{
			return Mathf.Max((GameSave.gameData.m_topRecord - m_startRecPoint.y), (GameSave.gameData.m_rightRecord - m_startRecPoint.x), Mathf.Abs(GameSave.gameData.m_leftRecord + m_startRecPoint.x)) * SCALER;
		}
	}

	/// <summary>
	/// Names the direction with the strictly largest saved offset. A tie for the largest, such as
	/// all three records still at the start edges, returns an empty string.
	/// </summary>
	public static string maxDistType{
		get{
			float topDist = (GameSave.gameData.m_topRecord - m_startRecPoint.y) * SCALER;
			float leftDist = Mathf.Abs(GameSave.gameData.m_leftRecord + m_startRecPoint.x) * SCALER;
			float rightDist = (GameSave.gameData.m_rightRecord - m_startRecPoint.x) * SCALER;
			if(topDist > leftDist && topDist > rightDist){
				return "top";
			} else if(leftDist > topDist && leftDist > rightDist){
				return "left";
			} else if(rightDist > topDist && rightDist > leftDist){
				return "right";
			} else {
				return string.Empty;
			}
		}
	}

	public static DestroyerModeRecords instance{
		get{
			return m_instance;
		}
	}

	public static Vector2 recordStartPos{
		get{
			return m_startRecPoint;
		}
	}

	/// <summary>
	/// Scales the absolute value to meters, rounds it to one decimal and formats it with the
	/// invariant culture, so the separator is a dot. Whole numbers get ".0" appended so every value
	/// shows one decimal. For example, -8 becomes 7 and the text "7.0", while 4 becomes 3.5 and
	/// "3.5".
	/// </summary>
	private static string RecordToString(float _record){
		string ret = string.Empty;

		double val = System.Math.Round(Mathf.Abs(_record) * SCALER, 1);
		ret = val.ToString(System.Globalization.CultureInfo.InvariantCulture);
		double val_ = val - (int)val;

		if(val_ == 0){
			ret += ".0"; 
		}
		return ret;
	}

	/// <summary>
	/// UpdateFlightTime counts time only while this is true.
	/// </summary>
	public bool isFlight{get{return m_isFlight;} set{m_isFlight = value;}}

	/// <summary>
	/// Resets the best records, not just the run. Positional records return to the start edges and
	/// the rest to zero, and all record flags are cleared. The desert first-start flag is set so
	/// the next panel highlights nothing, and the result is saved at once.
	/// </summary>
	private void UpdateResetRecords(){
		if(m_resetRecords){
			m_clockwise = 0f;
			m_counterClockwise = 0f;
			m_prevPos.Set(0, 0, 0);
			m_currentPos.Set(0, 0, 0);
			m_resetRecords = false;
			m_topRecord = m_startRecPoint.y;
			m_rightRecord = m_startRecPoint.x;
			m_leftRecord = -m_startRecPoint.x;
			m_counterClockwiseRecord = 0;
			m_clockwiseRecord = 0;
			m_distanceTraveledRecord = 0;
			m_flightTimeRecord = 0f;
			m_maxSpeedRecord = 0;

			m_isTopRecord = false;
			m_isLeftRecord = false;
			m_isRightRecord = false;
			m_isDistanceTraveledRecord = false;
			m_isClockwiseRecord = false;
			m_isCounterClockwiseRecord = false;
			m_isMaxSpeedRecord = false;
			m_isFlightTimeRecord = false;
			GameSave.SetDesertFirstStart(true);
			SaveRecords();
		}
	}

	void OnDestroy(){
		Localization.Instance.OnChangeLang -= TextUpdate;
	}

	#region UPDATE TEXT
	/// <summary>
	/// Refreshes only the localized labels of the open panel; values stay as FillRecordGUI wrote
	/// them. It needs m_recordGUI, which exists while this handler is subscribed.
	/// </summary>
	private void TextUpdate(){
		Transform stat = m_recordGUI.transform.FindChild("stat");
		stat.FindChild("height").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("heightRecord", Language.NULL);
		stat.FindChild("left").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("leftRecord", Language.NULL);
		stat.FindChild("right").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("rightRecord", Language.NULL);
		stat.FindChild("totalDist").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("totalDist", Language.NULL);
		stat.FindChild("clockwise").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("clockwise", Language.NULL);
		stat.FindChild("counterClockwise").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("counterClockwise", Language.NULL);
		stat.FindChild("maxSpeed").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("maxSpeed", Language.NULL);
		stat.FindChild("flightTime").FindChild("left").GetComponentInChildren<Text>().text = Localization.GetText("flightTime", Language.NULL);

		stat.FindChild("height").FindChild("isRecord").GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);
		stat.FindChild("left").FindChild("isRecord").GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);
		stat.FindChild("right").FindChild("isRecord").GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);
		stat.FindChild("totalDist").FindChild("isRecord").GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);
		stat.FindChild("clockwise").FindChild("isRecord").GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);
		stat.FindChild("counterClockwise").FindChild("isRecord").GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);
		stat.FindChild("maxSpeed").FindChild("isRecord").GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);
		stat.FindChild("flightTime").FindChild("isRecord").GetComponent<Text>().text = Localization.GetText("newRecord", Language.NULL);

		m_recordGUI.transform.Find("statText").GetComponent<Text>().text = Localization.GetText("statistics", Language.NULL);
		stat.Find("bestText").GetComponent<Text>().text = Localization.GetText("best", Language.NULL);
		stat.Find("currentText").GetComponent<Text>().text = Localization.GetText("current", Language.NULL);
	}
	#endregion
	/// <summary>
	/// Prepares a new run. It hides all lines and drops the body, so UpdateRecordsLines looks it up
	/// again. It closes the panel; DestroyRecordGUI also sets the deleted flag, so the flag is
	/// cleared right after to allow a new panel. Current values and record flags are reset, while
	/// best records are kept and saved.
	/// </summary>
	public void Reset(){
		m_prevPos.Set(0, 0, 0);
		m_currentPos.Set(0, 0, 0);

		m_currLeftLine.SetActive(false);
		m_currRightLine.SetActive(false);
		m_currTopLine.SetActive(false);
		m_topLine.SetActive(false);
		m_leftLine.SetActive(false);
		m_rightLine.SetActive(false);

		m_clockwise = 0f;
		m_counterClockwise = 0f;
		m_body = null;

		m_currentTimeToCreateRecordGUI = 0f;
		DestroyRecordGUI();
		m_recordGUIWasDeleted = false;

		m_currentTop = m_startRecPoint.y;
		m_currentLeft = -m_startRecPoint.x;
		m_currentRight = m_startRecPoint.x;
		m_currentDistanceTraveled = 0;
		m_currentClockwise = 0;
		m_currentCounterClockwise = 0;
		m_currentMaxSpeed = 0;
		m_currentflightTime = 0f;
		isFlight = true;

		m_isTopRecord = false;
		m_isLeftRecord = false;
		m_isRightRecord = false;
		m_isDistanceTraveledRecord = false;
		m_isClockwiseRecord = false;
		m_isCounterClockwiseRecord = false;
		m_isMaxSpeedRecord = false;
		m_isFlightTimeRecord = false;

		SaveRecords();
	}

	/// <summary>
	/// Shows the record lines for the run; UpdateCurrentPos shows the current lines when the body
	/// passes an edge.
	/// </summary>
	public void StartPlay(){
		m_topLine.SetActive(true);
		m_leftLine.SetActive(true);
		m_rightLine.SetActive(true);
	}

	/// <summary>
	/// Writes all eight best values to GameSave in this parameter order. It is called from
	/// FillRecordGUI, Reset and the inspector reset.
	/// </summary>
	public void SaveRecords(){
		GameSave.SetRecords(m_topRecord, m_leftRecord, m_rightRecord, m_clockwiseRecord,
			m_counterClockwiseRecord, m_distanceTraveledRecord, m_maxSpeedRecord, m_flightTimeRecord);
	}
}
