/*
 * Draws an on-screen steering wheel and turns input into carScript.steer. The field total is the
 * wheel angle in degrees, held within -270..270, and every update sets steer to total divided by
 * carScript.divider. In the editor, the keyboard axis and mouse drive it. On other platforms,
 * touches inside steeringTouchRect drive it. After release, total eases back to zero.
 */
using UnityEngine;

[RequireComponent (typeof(CarController))]

public class Rotation : MonoBehaviour {
	bool flag;
	bool isMouseUp;

	Rect steeringRect,steeringTouchRect;
	/// <summary>
	/// Static so GamePlayScript can hide the wheel; each Start sets it back to true.
	/// </summary>
	public static  bool showSteering;
	
	public Texture2D texture_steering;
	
	float stx,sty;
	
	CarController carScript;
	Vector2 p1,p2;
	float angle2, angle1;
	/// <summary>
	/// prevtotal holds the last total seen while dragging, used only to set isClockwise.
	/// </summary>
	float total,prevtotal;
	
	bool isClockwise;
	
	bool isPaused;
	
	RuntimePlatform Platform;
	RaycastHit hit;
	RaycastHit hit2;
	int steeringFingerId;	
	
	
	void Pause(bool val)
	{
		isPaused = val;
	}

	void Start () 
	{
		showSteering = true;


		texture_steering = (Texture2D)Resources.Load("steering", typeof(Texture2D));

		sty = Utils.getY (200);
		stx = Utils.getX (20); 
		
		flag = false;
		
		carScript = (CarController)transform.GetComponent("CarController");
		
		steeringRect = new Rect (stx, sty, Utils.getX(texture_steering.width), Utils.getX(texture_steering.height));
		// The touch area begins at the left screen edge, 30 units above the wheel, and is larger
		// than the wheel, so a loose press still grabs it.
		steeringTouchRect = new Rect (0, sty-30, Utils.getX(texture_steering.width + 60), Utils.getY(texture_steering.height + 60 + 80));
		
		
		Platform = Application.platform;
		
		
	}
	
	void Update () 
	{
			if(!isPaused)
		{



			switch(Platform)
			{
			    case RuntimePlatform.WindowsEditor: 
				case RuntimePlatform.OSXEditor:
				
				if (Input.GetAxis("Horizontal") > 0  )
				{
					isMouseUp = false;
					
					// Each frame of held input adds axis times 8 degrees, so a full axis of 1 adds
					// 8. This path does not clamp; OnDrag and OnGUI do.
					total+= Input.GetAxis("Horizontal")*8;
					carScript.steer = total/carScript.divider;
				}
				
				if (Input.GetAxis("Horizontal") < 0  )
				{
					isMouseUp = false;
					
					total+= Input.GetAxis("Horizontal")*8;
					carScript.steer = total/carScript.divider;
				}
				else if(Input.GetAxis("Horizontal") == 0){
					
				}
				
				
				
				if(Input.GetMouseButtonDown(0))
				{
					OnDown(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
				}
				
				if(Input.GetMouseButton(0))
				{
					OnDrag(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
				}
				else if(Input.GetMouseButtonUp(0))
				{
					OnUp();
				}
				break;
				default:
				
				// With no fingers down, the wheel is released so it can spring back.
				if(Input.touchCount==0)
					OnUp();
				
				for(int i=0;i<Input.touchCount;i++)
				{
					Touch t = Input.GetTouch(i);
					
					if(t.phase == TouchPhase.Began && isInBounds(t.position))
					{
						OnDown(t.position);
						// This keeps the finger that began on the wheel, so lifting another
						// finger does not release it.
						steeringFingerId = t.fingerId;
					}
					
					// Moves outside the touch area are ignored, so sliding off stops turning
					// without releasing the wheel.
					if(t.phase == TouchPhase.Moved && isInBounds(t.position))
					{
						OnDrag(t.position);
					}
					else if(t.phase == TouchPhase.Ended)
					{
						if(t.fingerId==steeringFingerId)
						{
							OnUp();
						}
					}
					else if(t.phase == TouchPhase.Canceled)
					{
						if(t.fingerId==steeringFingerId)
						{
							OnUp();
						}
					}
					
					
				}
				break;
				}
			
			// Returns toward zero by Utils.getX(14) per frame; overshooting snaps to 0 and ends
			// the return.
			if(isMouseUp)
			{
				if(total>0)
				{
					total-=Utils.getX(14);
					if(total<0)
					{
						total=0;
						isMouseUp = false;
					}
					
					
					carScript.steer = total/carScript.divider;
				}
				else if(total<0)
				{
					total+=Utils.getX(14);
					if(total>0)
					{
						total=0;
						isMouseUp = false;
					}
					
					
					carScript.steer = total/carScript.divider;
				}
				
			}
			
			
			
		}
	}
	
	
	bool isInBounds(Vector2 position)
	{
		// Touch and mouse positions have y upward, while GUI rects have y downward, hence the
		// flip.
		Vector2 p = new Vector2 (position.x, Screen.height-position.y);
		return steeringTouchRect.Contains(p);
	}
	
	void OnDown(Vector2 touch)
	{	
		
		isMouseUp = false;
		
		p1 = touch;
		
		
		
		// The wheel centre is converted from GUI coordinates to y-up screen coordinates to match
		// the input point.
		angle1 = GetAngleOfLineBetweenTwoPoints (new Vector2 (steeringRect.x + steeringRect.width / 2, Screen.height-steeringRect.y- steeringRect.height/2), p1);
		
		
	}
	
	void OnDrag(Vector2 touch)
	{
		angle2 = GetAngleOfLineBetweenTwoPoints (new Vector2 (steeringRect.x + steeringRect.width / 2, Screen.height-steeringRect.y- steeringRect.height/2), touch);
		
		
		if( total > 270)
		{
			total = 270;
		}
		if( total < -270)
		{
			total = -270;
		}
		
		int a1=(int)angle1;
		int a2=(int)angle2;
		
		
		
		// A turn counts only when both angles lie on the same side of the horizontal, so crossing
		// ±180 or 0 adds no spurious jump. Example: a1 = -30 and a2 = -50 add +20; a1 = 30 and a2
		// = 10 also add +20.
		if(a1!=a2)
		{
			if(a1<0 && a2 < 0)
			{
				total += Mathf.Abs(a2)- Mathf.Abs(a1);
				carScript.steer = total/carScript.divider;
			}
			if(a1>0 && a2 > 0)
			{
				total += Mathf.Abs(a1)- Mathf.Abs(a2);
				carScript.steer = total/carScript.divider;
			}
			if(total>=prevtotal)
			{
				isClockwise=true;
				
			}
			else if(total<=prevtotal)
			{
				isClockwise=false;
			}
			prevtotal=total;
			
		}
		
		// Advancing the reference angle each drag makes every turn a per-frame delta.
		angle1 = angle2;
		p1 = touch;
	}
	
	void OnUp()
	{
		angle1 = angle2;
		isMouseUp = true;
	}
	
	
	float GetAngleOfLineBetweenTwoPoints(Vector2 p1, Vector2 p2)
	{
		
		
		float xDiff = p2.x - p1.x ;
		float yDiff = p2.y - p1.y ;
		// Returns -180..180 degrees, with 0 pointing right and positive angles counter-clockwise.
		return Mathf.Atan2(yDiff , xDiff) * Mathf.Rad2Deg ;
	}
	
	void OnGUI()
	{
		
		if(transform != null)
		{
			// Clamped here too because keyboard steering can push total past the limits.
			if( total > 270)
			{
				total = 270;
			}
			if( total < -270)
			{
				total = -270;
			}
			
			GUI.color = new Color32 (255, 255, 255, 150);
			GUI.depth=2;
			
			GUI.color = new Color32 (255, 255, 255, 255);
			// The wheel is drawn rotated by total degrees about its centre; clearing showSteering hides
			// it during pause and end screens.
			GUIUtility.RotateAroundPivot(total,new Vector2 (stx + steeringRect.width / 2,sty+ steeringRect.height/2));
			
			if(showSteering)
				GUI.DrawTexture(steeringRect, texture_steering);
		}
		
	}

}
