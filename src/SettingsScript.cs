/*
 * One script sits on several settings buttons, and each instance picks its behaviour from its
 * GameObject name. Start paints each button from UserPrefs, and OnClick flips music or sound,
 * picks a control mode or closes the settings menu. The three control buttons share static
 * references, so a click on any one of them can repaint all three through setControls. That only
 * works once the Start of each of the three has run. In accelerometerFactor, 0 is wheel, 1 is tilt
 * and 2 is buttons.
 */
using UnityEngine;

public class SettingsScript : MonoBehaviour {
	/// <summary>
	/// Each of the three control buttons assigns its own field in Start. setControls dereferences
	/// all three fields, so it needs every one of them set.
	/// </summary>
	private static  UIImageButton button;
	private static  UIImageButton tilt;
	private static  UIImageButton wheel;

	void Start()
	{
		if(this.gameObject.name.Equals("MusicBTN"))
		{
			UIImageButton imageButton = this.gameObject.GetComponent<UIImageButton>();
			if(!UserPrefs.isMusic)
			{
				// Both sprites are set because normalSprite is what the button shows again later,
				// while target.spriteName changes the sprite shown now.
				imageButton.normalSprite = "Music_off";
				imageButton.target.spriteName = "Music_off";
			}
			else
			{
				imageButton.normalSprite = "Music_on";
				imageButton.target.spriteName = "Music_on";
			}
		}
		else if(this.gameObject.name.Equals("SoundBTN"))
		{
			UIImageButton imageButton = this.gameObject.GetComponent<UIImageButton>();
			if(!UserPrefs.isSound)
			{
				imageButton.normalSprite = "Sound_off";
				imageButton.target.spriteName = "Sound_off";
			}
			else
			{
				imageButton.normalSprite = "Sound_on";
				imageButton.target.spriteName = "Sound_on";
			}
		}
		else if(this.gameObject.name.Equals ("SettingButtonsBTN"))
		{
			button = this.gameObject.GetComponent<UIImageButton>();
			// Start paints only the selected mode green, so the other control buttons keep
			// whatever sprite the scene gave them.
			if(UserPrefs.accelerometerFactor == 2)
			{
				button.normalSprite = "Controls_point_green";
				button.target.spriteName = "Controls_point_green";
			}
		}
		else if(this.gameObject.name.Equals ("SettingSteerBTN"))
		{
			wheel = this.gameObject.GetComponent<UIImageButton>();

			if(UserPrefs.accelerometerFactor == 0)
			{
				wheel.normalSprite = "Controls_point_green";
				wheel.target.spriteName = "Controls_point_green";
			}
		}
		else if(this.gameObject.name.Equals ("SettingTiltBTN"))
		{
			tilt = this.gameObject.GetComponent<UIImageButton>();
			if(UserPrefs.accelerometerFactor == 1)
			{
				tilt.normalSprite = "Controls_point_green";
				tilt.target.spriteName = "Controls_point_green";
			}
		}
	}

	void OnClick()
	{
		if(this.gameObject.name.Equals("MusicBTN"))
		{
			UIImageButton imageButton = this.gameObject.GetComponent<UIImageButton>();
			// The button shows the new state after the flip, and Save persists it at once.
			if(UserPrefs.isMusic)
			{
				imageButton.normalSprite = "Music_off";
				imageButton.target.spriteName = "Music_off";
				UserPrefs.isMusic = false;
			}
			else
			{
				imageButton.normalSprite = "Music_on";
				imageButton.target.spriteName = "Music_on";
				UserPrefs.isMusic = true;
			}
			UserPrefs.Save();
		}
		else if(this.gameObject.name.Equals("SoundBTN"))
		{
			UIImageButton imageButton = this.gameObject.GetComponent<UIImageButton>();
			if(UserPrefs.isSound)
			{
				imageButton.normalSprite = "Sound_off";
				imageButton.target.spriteName = "Sound_off";
				UserPrefs.isSound = false;
			}
			else
			{
				imageButton.normalSprite = "Sound_on";
				imageButton.target.spriteName = "Sound_on";
				UserPrefs.isSound = true;
			}
			UserPrefs.Save();
		}
		else if(this.gameObject.name.Equals ("SettingButtonsBTN"))
		{
			GA.API.Design.NewEvent ("Settings:Buttons");

			// Clicking Tilt, for example, stores 1, and setControls then paints all three red and
			// tilt green.
			UserPrefs.accelerometerFactor = 2;
			setControls();
		}
		else if(this.gameObject.name.Equals ("SettingSteerBTN"))
		{
			GA.API.Design.NewEvent ("Settings:Wheel");

			UserPrefs.accelerometerFactor = 0;
			setControls();
		}
		else if(this.gameObject.name.Equals ("SettingTiltBTN"))
		{
			GA.API.Design.NewEvent ("Settings:Tilt");

			UserPrefs.accelerometerFactor = 1;
			setControls();
		}
		else if(this.gameObject.name.Equals ("CloseBTN"))
		{
			// Closing sets the game to Pause rather than straight back to play. It destroys the
			// menu and returns the truck to physics by clearing isKinematic.
			PlayPref.isMenu = false;
			PlayPref.gameState = PlayPref.GameStatus.Pause;
			Destroy(GameObject.FindGameObjectWithTag("SettingMenu"));
			Resources.UnloadUnusedAssets(); 
			
			GameObject truck = GameObject.FindWithTag("Truck");
			if(truck)
			{
				truck.rigidbody.isKinematic = false;
			}
		}
	}
	/// <summary>
	/// setControls resets all three indicators to red and then greens the one matching
	/// accelerometerFactor. A value outside 0 to 2 leaves all three red.
	/// </summary>
	void setControls()
	{
		tilt.normalSprite = "Controls_point_red";
		tilt.target.spriteName = "Controls_point_red";
		wheel.normalSprite = "Controls_point_red";
		wheel.target.spriteName = "Controls_point_red";
		button.normalSprite = "Controls_point_red";
		button.target.spriteName = "Controls_point_red";
		
		if(UserPrefs.accelerometerFactor == 0)
		{
			wheel.normalSprite = "Controls_point_green";
			wheel.target.spriteName = "Controls_point_green";
		}
		
		else if(UserPrefs.accelerometerFactor == 1)
		{
			tilt.normalSprite = "Controls_point_green";
			tilt.target.spriteName = "Controls_point_green";
		}
		
		else if(UserPrefs.accelerometerFactor == 2)
		{
			button.normalSprite = "Controls_point_green";
			button.target.spriteName = "Controls_point_green";
		}
	
		UserPrefs.Save();
						
		// With nothing tagged Steering, only the sprites and the save happen.
		GameObject steering = GameObject.FindWithTag("Steering");
		
		if(steering == null)
			return;
		
		// This hides all three on-screen controls and then shows the wheel for 0 or both turn
		// arrows for 2, so tilt (1) shows none. It assumes the LeftTurnSteering and
		// RightTurnSteering tags exist whenever Steering does.
		steering.renderer.enabled = false;
		GameObject.FindGameObjectWithTag("LeftTurnSteering").renderer.enabled = false;
		GameObject.FindGameObjectWithTag("RightTurnSteering").renderer.enabled = false;
		
		if(UserPrefs.accelerometerFactor == 0)
		{
			steering.renderer.enabled = true;
		}
		
		else if(UserPrefs.accelerometerFactor == 2)
		{
			GameObject.FindGameObjectWithTag("LeftTurnSteering").renderer.enabled = true;
			GameObject.FindGameObjectWithTag("RightTurnSteering").renderer.enabled = true;
		}
	}
}
