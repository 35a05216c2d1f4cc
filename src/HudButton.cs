/*
 * Holds one HUD control's state for a frame. reset clears everything except over0, which keeps the
 * previous over count so update can detect enter and leave edges. The pos and delta overload of
 * add sums samples, and average turns the sums into a mean.
 */
using UnityEngine;

public struct HudButton
{
	/// <summary>
	/// over0 survives reset, holding the last frame's over count.
	/// </summary>
	public int over, over0;
	public Vector2 pos, delta;
	public bool up, down, hold, enter, leave;


	public void reset()
	{
		over=0;  down=false;  hold=false;  up=false;
		enter=false;  leave=false;
		pos = Vector2.zero;  delta = Vector2.zero;
	}


	public void add(int item, bool condition)
	{
		if((item==HudButtonStates.iUp)&&condition) up = true;  
		if((item==HudButtonStates.iDown)&&condition) down = true;  
		if((item==HudButtonStates.iHold)&&condition) hold = true; 
		if((item==HudButtonStates.iOver)&&condition) over++;
	}


	public void add(int item, bool condition, Vector2 pos, Vector2 delta)
	{
		if((item==HudButtonStates.iOver)&&condition) {   over++;   this.pos += pos;   this.delta += delta;}
	}


	public void set(int item, int value)
	{
		if(item==HudButtonStates.iOver) over = value;
	}


	public void average(int item)
	{
		// Only divides when more than one sample was added; two samples at x 10 and 20 sum to 30
		// and average to 15.
		if((item==HudButtonStates.iOver)&&(over>1))
		{
			float f=1.0f/over;   pos *= f;   delta *= f;
		}
	}

	public void update(int item)
	{
		if(item==HudButtonStates.iOver)
		{
			// enter fires on a transition from 0 to at least 1, and leave fires on the reverse.
			enter = (over>=1)&&(over0==0);   leave = (over==0)&&(over0>=1);
			over0 = over;
		}
	}

}
