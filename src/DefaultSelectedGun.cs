/*
 * On enable, shows one of two weapon models from the saved selection, using the object's name to
 * pick the save key.
 */
using UnityEngine;

public class DefaultSelectedGun : MonoBehaviour {
    public GameObject[] weaponsList;	

	// Use this for initialization
	void Start () {
     
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
    {
        if (gameObject.name == "Shotgun Shop")
        {
            // A missing key reads as 0 and shows the first model; any value other than 0 or 1, or
            // any other object name, leaves both models unchanged.
            if (PlayerPrefs.GetInt("ShotgunSelection") == 0)
            {
                weaponsList[0].SetActive(true);
                weaponsList[1].SetActive(false);
            }
            else if (PlayerPrefs.GetInt("ShotgunSelection") == 1)
            {
                weaponsList[0].SetActive(false);
                weaponsList[1].SetActive(true);
            }
        }
        else if (gameObject.name == "Sniper Shop")
        {
            if (PlayerPrefs.GetInt("SnipergunnSelection") == 0)
            {
                weaponsList[0].SetActive(true);
                weaponsList[1].SetActive(false);
            }
            else if (PlayerPrefs.GetInt("SnipergunnSelection") == 1)
            {
                weaponsList[0].SetActive(false);
                weaponsList[1].SetActive(true);
            }
        }
    }
}
