/*
 * Moves a first-person hunter between stands listed in DuckManager.playerpositions and aims it by
 * touch. ScreenTouch feeds drag deltas to fpsrotation, which only acts while standing. When
 * GameGUI's kill counter reaches 6, startmovement is scheduled two seconds later; Update then
 * walks the player and its 3D body to the next stand and, on arrival, restores the camera and UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour {
	
	[Header("Gun Rotation")]
	public float horizontalsensitivity;
	public float verticalsensitivity;
	private float horizontalangle;
	private float verticalangle;
	public Transform fpscamera;
	[Range(0f,360f)]
	public float maxhorizontalangle = 90;
	[Range(0f,360f)]
	public float maxverticalangle = 90;
	public ScreenTouch touch;

	[Header ("Player Movement")]
	public Transform[] points;
	private Transform targetpoint;
	public GameObject canvas;
	private int index;
	private bool allowmovement;
	public GameObject player3D;
	public GameGUI gamegui;
	private float footstep = 0.1f;
	private float foottime = 1;
	#region Movement

	void Start ()
	{
		if (DuckManager.instance) {
			transform.position = DuckManager.instance.playerpositions [0].position;
			transform.rotation = DuckManager.instance.playerpositions [0].rotation;	
		}

		// DeltaAngle maps 0–360 Euler angles into -180..180 so the ±max clamp works; 350 becomes
		// -10.
		horizontalangle = Mathf.DeltaAngle (0, transform.eulerAngles.y);
		verticalangle = Mathf.DeltaAngle (0, transform.eulerAngles.x);
	}

	void Update ()
	{
		// Reset at once so only one delayed move is queued per six kills.
		if (GameGUI.instance.killCounter >= 6) {
			Invoke ("startmovement", 2);

			GameGUI.instance.killCounter = 0;
		}

		if (allowmovement)
		{
			Quaternion _current = Quaternion.LookRotation(targetpoint.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation,_current,Time.deltaTime * 4);
			transform.position = Vector3.MoveTowards(transform.position,targetpoint.position,Time.deltaTime * 5);


			player3D.transform.rotation = Quaternion.Slerp(player3D.transform.rotation,_current,Time.deltaTime * 4);
			player3D.transform.position = Vector3.MoveTowards(player3D.transform.position,targetpoint.position,Time.deltaTime * 5);

			// Head bob: every 0.6 s the 0.1 offset flips sign and is added to height, so the
			// player dips and rises in turn.
			if (Time.time > foottime) {
				foottime = Time.time + 0.6f;
				footstep = footstep * -1;
				transform.position = new Vector3 (transform.position.x, transform.position.y+footstep, transform.position.z);
			}
			float distance = Vector3.Distance (transform.position, targetpoint.position);
			// Within 1 unit the player snaps to the stand's exact pose, which also removes any
			// leftover bob offset. Aiming starts from the stand's heading, and the first-person
			// camera and UI are then restored.
			if (distance < 1)
			{
				transform.position = targetpoint.position;
				transform.rotation = targetpoint.rotation;
				horizontalangle = Mathf.DeltaAngle (0, transform.eulerAngles.y);
				allowmovement = false;
				fpscamera.gameObject.SetActive (true);
				player3D.SetActive (false);
				canvas.SetActive (true);
			}

		}
		else
		{
			// Q starts the next walk from the keyboard while standing.
			if (Input.GetKeyDown (KeyCode.Q)) {
				startmovement ();
			}
		}
		
	}
	#endregion
	#region FPSRotation
	public void fpsrotation(float touchX , float touchY)
	{
		if(!allowmovement)
		{
			// Drag is scaled by sensitivity and frame time; only yaw turns the body, and pitch is
			// negated on the camera so a positive Y drag tilts up.
			float mouseX = touchX * horizontalsensitivity * Time.deltaTime;
			float mouseY = touchY * verticalsensitivity * Time.deltaTime;
			
			horizontalangle += mouseX;
			verticalangle += mouseY;
			
			horizontalangle = clampangle (horizontalangle,-maxhorizontalangle,maxhorizontalangle);
			verticalangle = clampangle (verticalangle,-maxverticalangle,maxverticalangle);
			
			transform.rotation = Quaternion.Euler (new Vector3(0,horizontalangle,0));
			
			fpscamera.transform.localRotation = Quaternion.Euler(new Vector3(-verticalangle,0,0));
		}



	}
	
	/// <summary>
	/// Wraps once past ±360, then clamps; 370 becomes 10 before clamping.
	/// </summary>
	float clampangle(float angle , float min, float max)
	{
		if(angle > 360)
		{
			angle -= 360;
		}
		if(angle < -360)
		{
			angle += 360;
		}
		
		return Mathf.Clamp (angle,min,max);
	}
	#endregion

	/// <summary>
	/// Leaves binocular view first. The current stand's rotation is applied, then index advances
	/// and wraps: with three stands, 2 becomes 0, and that stand is the target.
	/// </summary>
	public void startmovement()
	{
		if(GameObject.FindGameObjectWithTag("Gun").GetComponent<Gun>().isBino)
		{
			GameObject.FindGameObjectWithTag("Gun").GetComponent<Gun>().bino();
			
		}
		allowmovement = true;
		player3D.SetActive (true);
		fpscamera.gameObject.SetActive(false);
		transform.rotation = DuckManager.instance.playerpositions [index].rotation;
		canvas.SetActive(false);
		index++;
		if (index >= DuckManager.instance.playerpositions.Length) {
			index = 0;
		}
		targetpoint = DuckManager.instance.playerpositions [index];




	}

}
