/*
 * Help screen input: tapping the back button plays its click animation and loads the main menu a
 * third of a second later, and Escape loads it at once.
 */
using UnityEngine;
using System.Collections;

namespace colorlines
{
	public class Help : MonoBehaviour {

		private GameObject btnBack;
		private int lastTouchCount;

		// Use this for initialization
		void Start () {
			btnBack = GameObject.Find ("btnBack");
		}
		
		// Update is called once per frame
		void Update () {
			Vector2 touchPosition = Vector2.zero;
			// Only the first frame of a touch counts, so a held finger does not trigger the button
			// again each frame.
			if(lastTouchCount==0 && Input.touchCount>0)
			{
				touchPosition = Input.GetTouch(0).position;
			}
			else if(Input.GetMouseButtonDown(0))
			{
				touchPosition = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			}
			lastTouchCount = Input.touchCount;

			if(Input.GetKey(KeyCode.Escape)) {
				Application.LoadLevel("ColorLinesMainMenu");
			}

			// Touching something?
			if (touchPosition!=Vector2.zero) {
				Vector3 wp = Camera.main.ScreenToWorldPoint(touchPosition);
				RaycastHit2D hit = Physics2D.Raycast(wp,Vector2.zero);
				
				if(hit){
					if(hit.transform.gameObject.name == "btnBack"){
						btnBack.GetComponent<Animator>().Play("BackButtonClicked");
						this.StartCoroutine(GoBack());
					}
				}
			}			
		}
		
		IEnumerator GoBack () {
			// Lets the click animation play before the scene changes.
			yield return new WaitForSeconds(0.333f);
			
			Application.LoadLevel("ColorLinesMainMenu");
			
			yield break;
		}
	}
}
