/*
 * Converts the current touches into at most two reused TouchAction records each frame.
 * updateActions resets the count and adds an enter, stay or leave action for each touch by phase.
 * addAction scales the delta and asks the HUD which item is under the point. It then groups the
 * action as navigation for the sight panel or as selection for any other item.
 */
using UnityEngine;

public class TouchControl: MonoBehaviour
{
	public int actionCount;
	public TouchAction[] actions;
	public HudControls screen;

	private int actionCountMax;

	/// <summary>
	/// Touch motion is damped more horizontally than vertically.
	/// </summary>
	private const float deltaScaleX = 1.0f * 0.4f;
	private const float deltaScaleY = 1.0f * 0.6f;

	public class TouchAction
	{
		public int group = TouchActions.iNothing;
		public int type = TouchActions.iNothing, over=HudItems.iNothing;
		public Vector2 pos = Vector2.zero, delta = Vector2.zero;
	}

	public TouchControl()
	{
		actionCountMax = 2;

		// Records are allocated once and overwritten, so slots past actionCount keep stale values.
		actions = new TouchAction[actionCountMax];
		for(int i=0; i<actionCountMax; i++) actions[i] = new TouchAction();
	}


	public void updateActions()
	{
		actionCount = 0;

		foreach(Touch t in Input.touches)
		{
			//(1)
			if(t.phase == TouchPhase.Began)
			{
				addAction(TouchActions.iEnter, t.position, Vector2.zero);
			}

			//(2)
			if(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
			{
				addAction(TouchActions.iStay, t.position, t.deltaPosition);
			}

			//(3)
			if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{	
				addAction(TouchActions.iLeave, t.position, t.deltaPosition);
			}
		}
	}


	private void addAction(int type, Vector2 pos, Vector2 delta)
	{
		// Touches beyond the second are dropped.
		if(actionCount < actionCountMax)
		{
			TouchAction a = actions[actionCount];

			//(1)
			a.type = type;   a.pos = pos;   
			// A deltaPosition of (10, 10) becomes (4, 6).
			a.delta.x = delta.x * deltaScaleX;   a.delta.y = delta.y * deltaScaleY;

			//(2)
			screen.hitCastColliders(pos, out a.over);	  			
			a.group=TouchActions.iNothing;
			if(a.over != HudItems.iNothing)
			{
				if(a.over != HudItems.iSightPanel) a.group = TouchActions.iSelection;
				if(a.over == HudItems.iSightPanel) a.group = TouchActions.iNavigation;
			}

			actionCount++;
		}
	}

}
