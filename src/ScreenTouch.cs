/*
 * Tracks the finger that pressed this UI element and passes its per-frame movement to
 * Player.fpsrotation; touchid is -1 while no finger is down.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class ScreenTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
	
	private Vector2 initialposition;
	[HideInInspector]public Vector2 currentposition;
	public Player player;
	
	private int touchid = -1;
	public float draghold = 2.5f;
	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(Input.touchCount > 0 && touchid != -1 )
		{
				Vector2 _position = System.Array.Find (Input.touches, t => t.fingerId == touchid).position;
				// Movement since last frame, as initialposition is updated below; components
				// within draghold pixels are zeroed, e.g. 2 px with 2.5.
				currentposition = _position - initialposition ;
				
				if(Mathf.Abs(currentposition.x) <= draghold)
				{
					currentposition.x = 0;
				}
				
				if(Mathf.Abs(currentposition.y) <= draghold)
				{
					currentposition.y = 0;
				}
				
				initialposition = _position;
				player.fpsrotation (currentposition.x,currentposition.y);
				
				
			
			
		}
	}
	
	
	
	public void OnPointerUp (PointerEventData data)
	{
		touchid = -1;
		currentposition= Vector2.zero;
	}
	
	
	public void OnPointerDown (PointerEventData data)
	{
		touchid = data.pointerId ;
		initialposition = data.position;
	}
}
