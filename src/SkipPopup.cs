/*
 * Carries the level slot index for a pending timer skip.
 */
using UnityEngine;

public class SkipPopup : MonoBehaviour 
{
	public int Index;
}
