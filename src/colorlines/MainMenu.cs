/*
 * Runs the main menu scene. Start finds the buttons by name, stores a random default player name
 * in PlayerPrefs if none exists, and saves the name field whenever editing ends. Each frame,
 * Update takes a new touch or a mouse click, raycasts it into the 2D scene, and reacts to the
 * named object it hits. It plays that object's animation, stores a game mode, or starts a
 * coroutine that waits a third of a second before loading a scene or calling Rate.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace colorlines
{
	public class MainMenu : MonoBehaviour
	{

		private int lastTouchCount;
		private InputField playerNameText;

		GameObject btnClassic, btnCrazy;
		GameObject rHelp,rSetting,rLeaderboard,rRateit;
		


		void Start ()
		{



			btnClassic = GameObject.Find ("btnClassic");
			btnCrazy = GameObject.Find ("btnCrazy");
			rHelp = GameObject.Find ("rHelp");
			rSetting = GameObject.Find ("rSettings");
			rLeaderboard = GameObject.Find ("rLeaderboard");
			rRateit = GameObject.Find ("rRateit");
			
			
			if (!PlayerPrefs.HasKey ("DefaultPlayerName")) {
				// Random.value lies in 0 to 1, so the suffix runs from 0 to 100000; a value of
				// 0.42137 gives "Player42137".
				PlayerPrefs.SetString ("DefaultPlayerName", "Player" + (int)(UnityEngine.Random.value * 100000));
				PlayerPrefs.Save ();
			}

			playerNameText = GameObject.Find ("PlayerName").GetComponent<InputField> ();
			InputField.SubmitEvent se=new InputField.SubmitEvent();
			se.AddListener (PlayerNameChanged);
			// Assigning a new SubmitEvent replaces any listeners set in the editor, so
			// PlayerNameChanged is the only handler.
			playerNameText.onEndEdit = se;


		}

		 public delegate void GoRateDelegate ();
                                /// <summary>
                                /// GoRate invokes this after the delay; if nothing assigns it,
                                /// tapping rRateit only plays the animation.
                                /// </summary>
                                public GoRateDelegate  Rate;
		
		void PlayerNameChanged (String arg0)
		{
			PlayerPrefs.SetString ("DefaultPlayerName", playerNameText.text);
			PlayerPrefs.Save ();
		}


		// Update is called once per frame
		void Update ()
		{
			Vector2 pos = Vector2.zero;
			// A touch counts only on the frame the count rises from zero, using the count saved
			// below, so a held finger does not fire every frame.
			if (lastTouchCount == 0 && Input.touchCount > 0) {
				pos = Input.GetTouch (0).position;
			} else if (Input.GetMouseButtonDown (0)) {
				pos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			}
			

		{
			lastTouchCount = Input.touchCount;

			if (Input.GetKey (KeyCode.Escape)) {
				Application.Quit ();
			}	
			}

			
			// Zero stands for no input, so a tap at the screen's exact bottom-left corner is
			// ignored.
			if (pos != Vector2.zero) {
				var wp = Camera.main.ScreenToWorldPoint (pos);
				// A zero-direction ray returns the collider under the point.
				var hit = Physics2D.Raycast (wp, Vector2.zero);

				if (hit && hit.transform.gameObject.name == "btnClassic") {
					Debug.Log (hit.transform.gameObject.name);
					// The classic and crazy buttons only store mode 1 or 2 and set the animator
					// flag; no scene is loaded here.
					PlayerPrefs.SetInt ("mode", 1);
					Animator a = btnClassic.GetComponent<Animator> ();
					a.SetBool ("clicked", true);
				} else if (hit && hit.transform.gameObject.name == "btnCrazy") {
					Animator a = btnCrazy.GetComponent<Animator> ();
					PlayerPrefs.SetInt ("mode", 2);
					a.SetBool ("clicked", true);
				} else if (hit && hit.transform.gameObject.name == "rHelp") {
					Animator a = rHelp.GetComponent<Animator> ();
					a.SetBool ("clicked", true);
					StartCoroutine (GoHelpPage ());
				} else if (hit && hit.transform.gameObject.name == "rRateit") {
					Animator a = rRateit.GetComponent<Animator> ();
					a.Play ("clicked");
					StartCoroutine (GoRate ());
				} else if (hit && hit.transform.gameObject.name == "rLeaderboard") {
					Animator a = rLeaderboard.GetComponent<Animator> ();
					a.Play ("Clicked");
					StartCoroutine (GoLeaderBoardPage ());
				} else if (hit && hit.transform.gameObject.name == "rSettings") {
					Debug.Log (hit.transform.gameObject.name);
					Animator a = rSetting.GetComponent<Animator> ();
					a.Play ("Clicked");
					StartCoroutine (GoSettingPage ());

				}
			}
		}

		IEnumerator GoSettingPage ()
		{
			// The delay lets the click animation play before the scene is replaced.
			yield return new WaitForSeconds (.333f);
			SceneManager.LoadScene ("ColorLinesSettings");
		}

		IEnumerator GoHelpPage ()
		{
			yield return new WaitForSeconds (.333f);
			SceneManager.LoadScene ("ColorLinesHelp");
		}

		IEnumerator GoLeaderBoardPage()
		{
			yield return new WaitForSeconds (.333f);
			SceneManager.LoadScene ("ColorLinesLeaderBoard");
		}

		public void GoPlayGround(){
		}

		IEnumerator GoRate()
		{
			yield return new WaitForSeconds (.333f);
			if (Rate != null) {
				Rate ();
			}
		}

	}
}
