/*
 * Refreshes the bullet shop display from saved values each time this object is enabled.
 */
using UnityEngine;

public class BulletGUIModel : MonoBehaviour {
    void OnEnable()
    {
        GameObject.Find("BulletsModelManager").GetComponent<BulletManager>().UpdateBulletGUIOutside();
    }
}
