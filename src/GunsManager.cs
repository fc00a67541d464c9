using UnityEngine;

/// <summary>
/// Sits on the first-person camera and keeps exactly one gun active: the shotgun chosen in the
/// inventory while shotgun ammo lasts, else the chosen sniper.
/// </summary>
public class GunsManager : MonoBehaviour
{
    [Header("Guns, in the order of their gunindex")]
    public GameObject[] shotguns;
    public GameObject[] snipers;

    void Start()
    {
        DefaultGun();
    }

    public void DefaultGun()
    {
        for (int i = 0; i < shotguns.Length; i++)
        {
            shotguns[i].SetActive(false);
        }
        for (int i = 0; i < snipers.Length; i++)
        {
            snipers[i].SetActive(false);
        }

        if (PlayerPrefs.GetInt("ShotGunBullets") > 0)
        {
            shotguns[PlayerPrefs.GetInt("ShotgunSelection")].SetActive(true);
        }
        else
        {
            snipers[PlayerPrefs.GetInt("SnipergunnSelection")].SetActive(true);
        }
    }
}
