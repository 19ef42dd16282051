/*
 * Runs the win panel's replay and quit buttons. Start follows the "ON" sound setting, waits one
 * second, then freezes the game with timeScale 0 and adds an ad object. A touch that begins on a
 * button clicks and shows the pressed texture, and a touch that ends on one sets timeScale back to
 * 1 and loads a scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Win1 : MonoBehaviour {
	public GUITexture rePlay; // replay option
	public GUITexture quit; // quit option
	public Texture2D[]rePlaySelectors; // replay selector
	public Texture2D[]quitSelectors; // quit option selector

	public AudioClip button_click;
	
	
	public virtual IEnumerator Start () 
	{
		if(PlayerPrefs.GetInt("ON") == 0)
		{
			audio.Play();
		}
		else if(PlayerPrefs.GetInt("ON") == 1)
		{
			audio.Stop();
		}
		// WaitForSeconds runs on scaled time, so this wait has to come before timeScale becomes 0,
		// or it would never finish.
		yield return new WaitForSeconds(1);
		Time.timeScale=0;
		GameObject goLB=new GameObject("LeadBoltAd");
		goLB.AddComponent("LeadBoltAdding");
	}
	
	public virtual void Update () {
	
		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{
				// on touch phase 
				if(touch.phase == TouchPhase.Began)
				{
					if(rePlay.HitTest(touch.position)){
						if(PlayerPrefs.GetInt("ON") == 0)
						audio.PlayOneShot(button_click);
						rePlay.texture=rePlaySelectors[1]; // change the selectors on releasing
					}
					else if(quit.HitTest(touch.position)){
						if(PlayerPrefs.GetInt("ON") == 0)
						audio.PlayOneShot(button_click);
						quit.texture=quitSelectors[1];
					}
				}
				// on touch released phase 
				else if(touch.phase == TouchPhase.Ended)
				{
					if(rePlay.HitTest(touch.position)){
						//reloading the level
						Time.timeScale=1;
						Application.LoadLevel(Application.loadedLevel);
					}
					else if(quit.HitTest(touch.position)){
						// return to Main Menu
						Time.timeScale=1;
						Application.LoadLevel("MainMenu");
					}
					
					// This runs for every ended touch, so a press released off a button still
					// restores both normal textures.
					rePlay.texture=rePlaySelectors[0];
					quit.texture=quitSelectors[0];
				}
			}
		}
	}
}
