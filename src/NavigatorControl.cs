/*
 * Gathers mouse, touch and key input into HudButton states that the flight and weapon code read.
 * The mouse and touch imports each clear all buttons first and end with updateButtonStates, which
 * averages the sight samples and recomputes hover edges. importKeyActions adds on top without
 * resetting, and reads keymap values that only those imports set. While online, the cursor is
 * locked and hidden, and fire and thrust respond wherever the pointer is.
 */
using UnityEngine;

public class NavigatorControl: MonoBehaviour
{
	public HudButton navi, help, view, style, quit;
	public HudButton fire, thrust;
	public HudButton sight, keys;
	public HudButton keymap, escape;
	public HudControls hud;

	/// <summary>
	/// These indices are passed to HudButton, which compares them with HudButtonStates values.
	/// </summary>
	private const int iUp = 0, iDown = 1, iHold = 3, iOver = 2;

	public AudioController aucon;
	public AudioSource sndClick;

	private bool online;


	public NavigatorControl()
	{
		resetButtonStates();
		this.online = false;
	}


	public void importMouseStates(MouseControl mouse)
	{
		resetButtonStates();

		//------   mouse only   ------

		if(mouse.b1down)
		{
			navi.add(iDown, mouse.iOver == HudItems.iNaviButton);
			help.add(iDown, mouse.iOver == HudItems.iHelpButton);
			view.add(iDown, mouse.iOver == HudItems.iViewButton);
			style.add(iDown, mouse.iOver == HudItems.iStyleButton);
			quit.add(iDown, mouse.iOver == HudItems.iQuitButton);

			sight.add(iDown, mouse.iOver == HudItems.iSightPanel);
			// When online, any primary press counts as fire regardless of what is under the
			// pointer.
			fire.add(iDown, (mouse.iOver == HudItems.iFireButton) | online);
			thrust.add(iDown, mouse.iOver == HudItems.iThrustButton);
			keys.add(iDown, mouse.iOver == HudItems.iKeysButton);

			// Any key inside the HUD key range marks keymap down, and over keeps the exact item so
			// importKeyActions can tell which key it was.
			keymap.add(iDown, (mouse.iOver >= HudRanges.iFirstKey) &
					  	   (mouse.iOver <= HudRanges.iLastKey));
			keymap.set(iOver, mouse.iOver);
		}

		if(mouse.b1hold)
		{   
			fire.add(iHold,   (mouse.iOver == HudItems.iFireButton) | online);
		}
		
		if(mouse.b2hold)
		{
			thrust.add(iHold, (mouse.iOver == HudItems.iThrustButton) | online);
		}


		if(mouse.stay || mouse.moved)
		{
			// Sight gets the pointer sample on every stay or move, not only over the sight panel.
			sight.add(iOver,  true, mouse.pos, mouse.delta);

			help.add(iOver,   mouse.iOver == HudItems.iHelpButton);
		}

		updateButtonStates();
	}



	public void importTouchActions(TouchControl tc)
	{
		resetButtonStates();

		//------   touch only   ------

		for(int i=0; i<tc.actionCount; i++)
		{
			// Leave actions are ignored; enter acts as a press and stay as hover or hold.
			TouchControl.TouchAction ta = tc.actions[i];

			if(ta.type == TouchActions.iEnter)
			{
				navi.add(iDown, ta.over == HudItems.iNaviButton);
				help.add(iDown, ta.over == HudItems.iHelpButton);
				view.add(iDown, ta.over == HudItems.iViewButton);
				style.add(iDown, ta.over == HudItems.iStyleButton);
				quit.add(iDown, ta.over == HudItems.iQuitButton);

				sight.add(iDown, ta.over == HudItems.iSightPanel);
				fire.add(iDown, ta.over == HudItems.iFireButton);
				thrust.add(iDown, ta.over == HudItems.iThrustButton);
				keys.add(iDown, ta.over == HudItems.iKeysButton);	

				keymap.add(iDown, (ta.over >= HudRanges.iFirstKey) &
						   	      (ta.over <= HudRanges.iLastKey));
				keymap.set(iOver, ta.over);
			}


			if(ta.type == TouchActions.iStay)
			{
				// Several touches on the sight panel are summed here and averaged in
				// updateButtonStates.
				sight.add(iOver, 		ta.over == HudItems.iSightPanel, ta.pos, ta.delta);
				help.add(iOver,  		ta.over == HudItems.iHelpButton);
				thrust.add(iHold, 		ta.over == HudItems.iThrustButton);
			}	
		}

		updateButtonStates();
	}




	public void importKeyActions()
	{
		//------   keys only   ------

		escape.add(iDown, Input.GetKeyDown(KeyCode.Escape));

		// A physical key or an on-screen keymap key both trigger the same button.
		navi.add(iDown,   Input.GetKeyDown(KeyCode.N) | 
					     (keymap.down & keymap.over == HudItems.iKeymapN));

		view.add(iDown,   Input.GetKeyDown(KeyCode.V) | 
						 (keymap.down & keymap.over == HudItems.iKeymapV));

		style.add(iDown,  Input.GetKeyDown(KeyCode.S) | 
						 (keymap.down & keymap.over == HudItems.iKeymapS));

		fire.add(iDown,   Input.GetKeyDown(KeyCode.F) | 
						 (keymap.down & keymap.over == HudItems.iKeymapF));

		thrust.add(iDown, Input.GetKeyDown(KeyCode.T) |
						 (keymap.down & keymap.over == HudItems.iKeymapT));

		// GetKey is true on every frame the key is held, unlike the GetKeyDown presses above.
		fire.add(iHold,   Input.GetKey(KeyCode.F));
		thrust.add(iHold, Input.GetKey(KeyCode.T));


		float deltasSpeed = 1.0f;
		Vector2 deltas = Vector2.zero;

		// Each axis gets a delta of -1, 0 or +1, and opposite keys cancel; Left with Up gives (-1,
		// 1).
		if(Input.GetKey(KeyCode.LeftArrow)  | Input.GetKey(KeyCode.Keypad4)) deltas.x -= deltasSpeed;
		if(Input.GetKey(KeyCode.RightArrow) | Input.GetKey(KeyCode.Keypad6)) deltas.x += deltasSpeed;
		if(Input.GetKey(KeyCode.UpArrow)    | Input.GetKey(KeyCode.Keypad8)) deltas.y += deltasSpeed;
		if(Input.GetKey(KeyCode.DownArrow)  | Input.GetKey(KeyCode.Keypad2) | Input.GetKey(KeyCode.Keypad5)) deltas.y -= deltasSpeed;

		// Keyboard deltas become one more sight sample; updateButtonStates is not called here, so
		// it is not averaged with earlier samples.
		sight.add(iOver,  true, sight.pos, deltas);
 	}



	public void setOnline(bool o)
	{
		// Going online locks and hides the cursor, and going offline releases and shows it.
		online = o;
		Screen.lockCursor = o;
		Screen.showCursor = !o;
	}

	
	public bool isOnline()
	{
		return online;
	}




	public void resetButtonStates()
	{
		navi.reset();  help.reset();  view.reset();  style.reset();  quit.reset();
		fire.reset();  thrust.reset();
		sight.reset();  keys.reset();
		keymap.reset();  escape.reset();
	}

	
	private void updateButtonStates()
	{
		// Averaging has to come before the edge update so sight's over count reflects this frame's
		// samples.
		sight.average(iOver);
		help.update(iOver);
		sight.update(iOver);
	}

}
