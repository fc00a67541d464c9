/*
 * Controls a first-person weapon, either a sniper or a shotgun depending on isSpiner, with firing,
 * scope zoom, a binocular view and reloading. fire checks the cooldown in firetime and the stored
 * bullet count, plays the animation and a delayed sound, and then calls fireraycast. fireraycast
 * casts one ray (sniper) or a sphere cast (shotgun) from the main camera, calls death on colliders
 * tagged Duck, Deer or Bird, and spends one stored bullet. Range, radius and magazine size come
 * from Inspector arrays indexed by the upgrade levels saved under rangepref and capacitypref. A
 * local magazine count schedules reloads, and a 60-unit ray updates the distance label every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Gun : MonoBehaviour {
	//fireing
	[Header("Fire")]
	public AnimationClip fireanim;
	public AudioClip firesound;
	public float firesounddelay;
	[HideInInspector]
	public float firetime;
	/// <summary>
	/// Indexed by the range upgrade level and copied into the private fields only in Start, so an
	/// upgrade changes the values the next time Start runs.
	/// </summary>
	public float[] raycastradius;
	float _raycastradius;
	public float[] raycastlength;
	float _raycastlength;
	public LayerMask mask;
	RaycastHit[] hits;
	RaycastHit hit;
	Camera _camera;
	public string rangepref;
	/// <summary>
	/// The upgrade hint appears only when this count equals exactly 3, so it is shown at most once
	/// per session.
	/// </summary>
	int shotmissed;
	//reloading
	[Header("Reload")]
	public AnimationClip reloadanim;
	public AudioClip reloadsound;
	public float reloadsounddelay;
	public GameObject fireBtn;
	public GameObject switchBtn;
	/// <summary>
	/// Indexed by the capacity upgrade level stored under capacitypref.
	/// </summary>
	public int[] magzinesize;
	/// <summary>
	/// Local round count that only schedules reloads; whether a shot can fire depends on the
	/// PlayerPrefs bullet counts instead.
	/// </summary>
	int bulletinmagzine;
	public string capacitypref;

	[Header("Bullets")]
	public int totalbullets = 1000;
    int _magzinesize = 1;

	//zoom
	[Header("Zoom")]
	public GameObject crosshair;
	public GameObject zoomcrosshair;
	public GameObject binoculars;
	public GameObject binoImage;
	public GameObject binoCrosshair;
	[HideInInspector]
	public bool iszoom;
	[HideInInspector]
	public bool isBino;
	//Others
	[Header("Others")]
	public bool isSpiner;
	int oldcullingmask;
	public AnimationClip readyanim;
	Animation _animation;
	AudioSource _audioSource;
	public VisualCamera visualcam;
	public GameObject dog;
	public Transform dogposition;
	GameObject tempdog;
    float disRange;
    public Text distText;
    public GameObject rangeDetectorAI;
    public GameObject message;

    public Text BulletText;
    int bullets;


    void Start(){
		//check sound
		checksound ();
		_animation = GetComponent<Animation>();
		_camera = Camera.main;
		// Saved so that leaving zoom can restore the layers hidden while zoomed.
		oldcullingmask = _camera.cullingMask;
		//updaterange
		updaterange();
        // Must be set before ready, which fills the first magazine from this size.
        _magzinesize= magzinesize[PlayerPrefs.GetInt(capacitypref)];
        //start game with ready animation where gun makes a little upward motion as if being readied
        ready();

        if (isSpiner)
        {
            // Shows the stored count over a fixed 15 for the sniper or 25 for the shotgun.
            BulletText.text = PlayerPrefs.GetInt("sniperBullets") + " / 15";
        }
        else
        {
            BulletText.text = PlayerPrefs.GetInt("ShotGunBullets") + " / 25";
        }
    }
    public void updateGui()
    {
        if (isSpiner)
        {
            BulletText.text = PlayerPrefs.GetInt("sniperBullets") + " / 15";
        }
        else
        {
            BulletText.text = PlayerPrefs.GetInt("ShotGunBullets") + " / 25";
        }
    }
	void Update () {
        if (Input.GetKeyDown(KeyCode.F)){
			fire ();
		}
		if (Input.GetKeyDown(KeyCode.Z)) {
			zoom ();
		}
        // Distance is measured from the gun to the hit collider's transform, not to the hit point,
        // and rounded to two decimals: 12.3456 becomes Round(1234.56)/100 = 12.35. If the ray hits
        // nothing, the label keeps its last value.
        if (Physics.Raycast(_camera.transform.position, _camera.transform.forward, out hit, 60, mask))
        {
            float distance = Vector3.Distance(transform.position, hit.collider.transform.position);
            disRange = Mathf.Round(distance * 100f) / 100f;
            distText.text = "" + disRange + " m.";
        }

	}
	void checksound(){
		_audioSource = GetComponent<AudioSource>();
		// Same rule as the music preference: 0 mutes, 1 sets full volume, and a missing key counts
		// as 0.
		if (PlayerPrefs.GetInt("Sound") == 0){
			_audioSource.volume =0;
		}else if (PlayerPrefs.GetInt("Sound") ==1){
			_audioSource.volume =1;
		}
	}
	public void fire(){
        //weapons is sniper if true or shotgun if false
        if (isSpiner)
        {
            bullets = PlayerPrefs.GetInt("sniperBullets");
        }
        else { bullets = PlayerPrefs.GetInt("ShotGunBullets"); }
		// The cooldown is checked before ammo, so during an animation even an empty gun shows no
		// message.
		if (Time.time > firetime) {

            if (bullets > 0)
            {
                StartCoroutine(playsound(firesounddelay, firesound));
                // While zoomed, the fire animation is skipped; instead the root is pitched to -2
                // degrees as recoil, and disablefireanim resets it 0.2 s later.
                if (!iszoom)
                {
                    _animation.Play(fireanim.name);
                }
                firetime = Time.time + fireanim.length + .1f;
                fireraycast();
                //if is zoom , this enable recoil in zoom
                if (iszoom)
                {
                    transform.root.localEulerAngles = new Vector3(-2, transform.root.localEulerAngles.y, transform.root.localEulerAngles.z);
                    Invoke("disablefireanim", .2f);
                }
                // When the magazine empties, reload is delayed by the fire animation's length so
                // it starts after that animation.
                bulletinmagzine--;
                if (bulletinmagzine <= 0)
                {
                    //reload after firing last bullet in magzinesize
                    Invoke("reload", fireanim.length);
                }
            }
            else
            {
                message.SetActive(true);
            }
		}
	}
	void fireraycast(){
		if (isSpiner) {
            
			// The sniper ray only acts on the first collider it hits. A Deer hit also shows the
			// visual camera at the hit point and spawns a rangeDetectorAI 0.5 units above the
			// deer, destroyed after 3.5 s.
			if(Physics.Raycast(_camera.transform.position,_camera.transform.forward,out hit,_raycastlength,mask)){
                if (hit.collider.tag=="Duck"){
					hit.collider.GetComponent<Duck>().death();
					enabledog();
				}else if (hit.collider.tag == "Deer"){
                    visualcam.showcam (hit.point);
					hit.collider.GetComponent<Animals>().death();
                    GameObject temp = Instantiate(rangeDetectorAI, hit.collider.transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
                    Destroy(temp, 3.5f);
                }else if(hit.collider.tag=="Bird"){
					hit.collider.GetComponent<Birds>().death();
					enabledog();
				} else
                {

                    shotmissed++;
                }
			}
            else
            {
                // The upgrade hint is checked only when the ray hits nothing; an untagged hit
                // raises the count without a check. For example, two untagged hits followed by one
                // empty shot make the count 3 and show the hint.
                shotmissed++;
                
                if (shotmissed == 3 && PlayerPrefs.GetInt(rangepref)<=2)
                {
                   GameGUI.instance.showUpgradeText();
                }
            }

            // One stored bullet is spent per shot, whether it hits or misses.
            PlayerPrefs.SetInt("sniperBullets", PlayerPrefs.GetInt("sniperBullets") - 1);
            BulletText.text = PlayerPrefs.GetInt("sniperBullets") + " / 15";

        }else{
            print("RangeUpgradeNum: " + PlayerPrefs.GetInt(rangepref));
			// The sphere cast can kill several animals with one shot, and any collider in the
			// mask, even an untagged one, means the shot is not counted as a miss.
			hits =Physics.SphereCastAll(_camera.transform.position,_raycastradius,_camera.transform.forward,_raycastlength,mask);
			for(int i=0;i<hits.Length;i++){
				if (hits[i].collider.tag=="Duck"){
					hits[i].collider.GetComponent<Duck>().death();
					enabledog();
				}else if (hits[i].collider.tag == "Deer"){
					hits[i].collider.GetComponent<Animals>().death();
                    visualcam.showcam(hits[i].point);
                    GameObject temp = Instantiate(rangeDetectorAI, hits[i].collider.transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
                    Destroy(temp, 3.5f);
                }
                else if (hits[i].collider.tag == "Bird")
                {
                    hits[i].collider.GetComponent<Birds>().death();
                    enabledog();
                }
			}
			if(hits.Length == 0)
            {
                shotmissed++;
                if (shotmissed == 3 && PlayerPrefs.GetInt(rangepref) <= 2)
                {
                    GameGUI.instance.showUpgradeText();
                }
            }
            PlayerPrefs.SetInt("ShotGunBullets", PlayerPrefs.GetInt("ShotGunBullets") - 1);
            BulletText.text = PlayerPrefs.GetInt("ShotGunBullets") + " / 25";
        }

	}
	void disablefireanim(){
		transform.root.localEulerAngles = new Vector3(0,transform.root.localEulerAngles.y, transform.root.localEulerAngles.z);
	}
	/// <summary>
	/// The saved level is used directly as an array index, so every array needs an entry for each
	/// reachable level.
	/// </summary>
	void updaterange(){
        if(isSpiner) {
            _raycastlength = raycastlength[PlayerPrefs.GetInt(rangepref)];
        }
        else {
            _raycastlength = raycastlength[PlayerPrefs.GetInt(rangepref)];
            _raycastradius = raycastradius[PlayerPrefs.GetInt(rangepref)];
        }
	}
	public void reload(){
        

		// With an empty reserve nothing happens, and the empty magazine stays empty.
		if (totalbullets > 0) {
			if(iszoom)
            {
                // Zoom and binocular views are switched off for the reload animation and toggled
                // back on after its length.
                zooming();
                Invoke("zooming",reloadanim.length);
            }
			if(isBino)
            {
                binoZoom();
                Invoke("binoZoom", reloadanim.length);
            }

            _animation.Play(reloadanim.name);
			StartCoroutine(playsound(reloadsounddelay,reloadsound));
			firetime = Time.time + reloadanim.length + .1f;
			// Example: with 3 rounds left in reserve and a magazine of 5, the magazine gets 3 and
			// the reserve drops to 0.
			if (totalbullets > _magzinesize) {
				totalbullets = totalbullets-_magzinesize;
				bulletinmagzine = _magzinesize;
			} else {
				bulletinmagzine = totalbullets;
				totalbullets = 0;
			}
            
		}
	}
	public void zoom(){
		if (Time.time > firetime) {
			zooming ();
		}
	}
	//zoom camera and hide crosshair
	void zooming(){
		iszoom = !iszoom;
		if (iszoom) {
			zoomcrosshair.SetActive(true);
			crosshair.SetActive(false);
			_camera.fieldOfView = 40;
			// Zoom narrows the field of view from 60 to 40 and draws every layer except Player, so
			// the gun model is hidden behind the scope.
			_camera.cullingMask = ~(1<<LayerMask.NameToLayer("Player"));
		} else {
			zoomcrosshair.SetActive(false);
			crosshair.SetActive(true);
			_camera.fieldOfView = 60;
			_camera.cullingMask = oldcullingmask;

		}
	}

	public void bino(){
		if (Time.time > firetime) {
			binoZoom ();
		}
	}

	void binoZoom(){
		isBino = !isBino;
		if (isBino) {
			binoculars.SetActive (true);
			binoImage.SetActive (true);
			binoCrosshair.SetActive (true);
            fireBtn.SetActive(false);
            switchBtn.SetActive(false);
			crosshair.SetActive (false);
			// The binocular view turns off the main camera and hides the fire and switch buttons
			// until it is toggled back.
			_camera.enabled = false;
		} else {
			binoculars.SetActive (false);
			binoImage.SetActive (false);
			binoCrosshair.SetActive (false);
            fireBtn.SetActive(true);
            switchBtn.SetActive(true);
			crosshair.SetActive (true);
			_camera.enabled = true;
		}
	}
	IEnumerator playsound(float time,AudioClip sound){
		// WaitForSeconds uses scaled time, so the sound is held back while timeScale is 0.
		yield return new WaitForSeconds (time);
		_audioSource.PlayOneShot (sound);
	}
	public void ready(){
		// Takes the first magazine out of the reserve at startup.
		totalbullets = totalbullets - _magzinesize;
		bulletinmagzine = _magzinesize;
		_animation.Play (readyanim.name);
		firetime = Time.time + readyanim.length + .1f;

	}
	void enabledog(){
		// Only one dog exists at a time: a new one spawns only after the previous one has been
		// destroyed, 1.5 s after it appeared.
		if (tempdog == null) {
			tempdog = Instantiate(dog, dogposition.position,Quaternion.identity);
			if (PlayerPrefs.GetInt ("Sound") == 0) {
				tempdog.GetComponent<AudioSource> ().volume = 0;
			}
			GameObject _canvas = GameObject.Find ("Canvas/GamePlay Panel");// call canvas by its name
			if (_canvas) {
				// Passing false keeps the dog's local position and scale as set in its prefab when
				// it is placed under the canvas panel.
				tempdog.transform.SetParent(_canvas.transform,false);// set canvas as parent of this temdog and the second argument false means parent setting will not affect on objects
			}
            //after duck pick, then destroy
			Destroy(tempdog,1.5f);

		}
	}
}
