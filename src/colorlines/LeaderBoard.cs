/*
 * Shows three tables, local, today and overall, laid out 4.8 world units apart, which the player
 * swipes between or picks by tab. Start fills the local table from PlayerPrefs and queries the
 * App42 score board service for today's and the all-time top 20, whose callbacks fill their tables
 * when the replies arrive. Update turns touch or mouse input into TouchBegun, TouchMoved and
 * TouchEnded, which drag the tables through the shared tableOffset and pick a page, then eases
 * that offset back to 0.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;


namespace colorlines
{
	public class LeaderBoard : MonoBehaviour {

		private GameObject btnBack;
		private UIGrid localTable;
		private UIGrid todayTable;
		private UIGrid allTable;
		private UIScrollView localSV;
		private UIScrollView TodaySV;
		private UIScrollView AllSV;
		/// <summary>
		/// Selected page, 0 local, 1 today, 2 overall; each view sits at x = tableOffset -
		/// tableIndex*4.8, plus 4.8 for each page after the local one.
		/// </summary>
		private int tableIndex;
		/// <summary>
		/// Horizontal displacement in world units of the selected page from its resting place;
		/// nonzero while dragging or easing back.
		/// </summary>
		private float tableOffset;
		private bool isCrazyMode;

		private ServiceAPI serviceAPI;
		private ScoreBoardService sbs;
		private Vector2 lastPos = Vector2.zero;

		private int lastTouchCount;
		private bool lastMouseOn;
		private bool isTouchDraging;
		/// <summary>
		/// Mode toggle latch: cleared by a toggle and set again only when a tap lands on nothing or
		/// on an unlisted object, so holding on the toggle flips the mode once.
		/// </summary>
		private bool clickCleared = true;
		private bool goingBack;
		private float lastXPos = -1;
		private float lastYPos = -1;

		// Use this for initialization
		void Start () {
			btnBack = GameObject.Find("btnBack");
			localTable = GameObject.Find("TableLocal").GetComponent<UIGrid>();
			localSV = GameObject.Find("ScrollViewLocal").GetComponent<UIScrollView>();
			TodaySV = GameObject.Find("ScrollViewToday").GetComponent<UIScrollView>();
			AllSV = GameObject.Find("ScrollViewAll").GetComponent<UIScrollView>();

			isCrazyMode = PlayerPrefs.GetInt("mode") == 2;
			
			if (isCrazyMode) {
				GameObject.Find("lbModeSelect").transform.position = new Vector3(1.26f, -2.61f, 0f);
			}
			
			GameObject lbItem = GameObject.Find("LeaderBoardItem");
			
			serviceAPI = new ServiceAPI("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");          
			sbs = serviceAPI.BuildScoreBoardService();
			
			//Local Table
			for (int i=0;i<30;i++) {
				
				GameObject lbItemClone = NGUITools.AddChild(localTable.gameObject, lbItem);
				LeaderBoardItem lbitem = lbItemClone.GetComponent<LeaderBoardItem>();
				if(PlayerPrefs.HasKey("Score"+(i+1))){
					int sc = PlayerPrefs.GetInt("Score"+(i+1));
					string un = PlayerPrefs.GetString("PlayerName"+(i+1));
					lbitem.scoreString = sc.ToString();
					lbitem.usernameString = (i+1).ToString()+".玩家";
				}else{
					lbitem.scoreString = "0";
					lbitem.usernameString =(i+1).ToString()+".";
				}
			}
			localTable.Reposition();
			
			UpdateAllTable();
			UpdateTodayTable();
		}
		
		/// <summary>
		/// Runs when the score board query returns; it holds no reference to the LeaderBoard
		/// instance, so it finds the template row and the table by name.
		/// </summary>
		class UpdateTodayTableCallBack : App42CallBack {
			public void OnSuccess(object response) {  
				
				Game gameObj = (Game)response;
				IList<Game.Score> lstScore = gameObj.GetScoreList();     
				
				GameObject lbItem = GameObject.Find("LeaderBoardItem");
				
				UIGrid todayTable = GameObject.Find("TableToday").GetComponent<UIGrid>();
				int itemIndex = 0;
				foreach (Game.Score scoreObj in lstScore) {  
					itemIndex++;
					
					GameObject lbItemClone = NGUITools.AddChild(todayTable.gameObject, lbItem);
					LeaderBoardItem lbitem = lbItemClone.GetComponent<LeaderBoardItem>();
					lbitem.scoreString = scoreObj.GetValue().ToString();
					lbitem.usernameString = itemIndex.ToString() +"."+ UnicodeToString(scoreObj.GetUserName());
				} 
				
				// Pads the today table to 10 rows with placeholder rows numbered after the real
				// ones: with 3 scores, rows 4 to 10 are added.
				if(lstScore.Count < 10){
					itemIndex = lstScore.Count;
					for (;itemIndex<10;itemIndex++) {
						GameObject lbItemClone = NGUITools.AddChild(todayTable.gameObject, lbItem);
						LeaderBoardItem lbitem = lbItemClone.GetComponent<LeaderBoardItem>();
						lbitem.scoreString = "0";
						lbitem.usernameString = (itemIndex+1).ToString()+".None";
					}
				}
				
				todayTable.Reposition();
			}
			
			public void OnException(Exception e) {            
				Debug.Log("UpdateTodayTableCallBack Exception : " + e);
			}
			
			/// <summary>
			/// Reads the name as UTF-16 code units of four hex digits each, high byte first, and
			/// swaps each pair into the little-endian order Encoding.Unicode expects: "0041" gives
			/// bytes 41 00 and the letter A. Characters past the last full group of four are
			/// dropped.
			/// </summary>
			public string UnicodeToString(string srcText)
			{
				string dst = "";
				string src = srcText;
				int len =srcText.Length/4;
				for (int i = 0; i <= len - 1; i++)
				{
					string str = src.Substring(0, 4);
					src = src.Substring(4);
					byte[] bytes = new byte[2];
					bytes[1]=byte.Parse(int.Parse(str.Substring(0,2),NumberStyles.HexNumber).ToString());
					bytes[0]=byte.Parse(int.Parse(str.Substring(2, 2), NumberStyles.HexNumber).ToString());
					dst += Encoding.Unicode.GetString(bytes);
				}
				return dst;
			}
		}

		/// <summary>
		/// Same as the today callback but for all-time scores and with no padding, so the table has
		/// as many rows as the service returns.
		/// </summary>
		class UpdateAllTableCallBack : App42CallBack {
			public void OnSuccess(object response) {  
				
				Game gameObj = (Game)response;
				IList<Game.Score> lstScore = gameObj.GetScoreList();     
				
				GameObject lbItem = GameObject.Find("LeaderBoardItem");
				
				UIGrid allTable = GameObject.Find("TableAll").GetComponent<UIGrid>();
				int itemIndex = 0;
				foreach (Game.Score scoreObj in lstScore) {  
					itemIndex++;
					
					GameObject lbItemClone = NGUITools.AddChild(allTable.gameObject, lbItem);
					LeaderBoardItem lbitem = lbItemClone.GetComponent<LeaderBoardItem>();
					lbitem.scoreString = scoreObj.GetValue().ToString();
					lbitem.usernameString = itemIndex.ToString() +"."+ UnicodeToString(scoreObj.GetUserName());
				}
				
				allTable.Reposition();
			}
			
			public void OnException(Exception e) {            
				Debug.Log("UpdateAllTableCallBack Exception : " + e);
			}
			
			public string UnicodeToString(string srcText)
			{
				string dst = "";
				string src = srcText;
				int len =srcText.Length/4;
				for (int i = 0; i <= len - 1; i++)
				{
					string str = src.Substring(0, 4);
					src = src.Substring(4);
					byte[] bytes = new byte[2];
					bytes[1]=byte.Parse(int.Parse(str.Substring(0,2),NumberStyles.HexNumber).ToString());
					bytes[0]=byte.Parse(int.Parse(str.Substring(2, 2), NumberStyles.HexNumber).ToString());
					dst += Encoding.Unicode.GetString(bytes);
				}
				return dst;
				
			}
		}

		
		void UpdateTodayTable () {
			// Asks for the top 20 between today's local midnight and the next one, both converted
			// to UTC; the reply arrives later through the callback.
			sbs.GetTopNRankers(isCrazyMode?"CrazyLines":"ColorLines",DateTime.Today.ToUniversalTime(),DateTime.Today.ToUniversalTime().AddDays(1),20, new UpdateTodayTableCallBack());
		}
		
		void UpdateAllTable () {
			sbs.GetTopNRankings(isCrazyMode?"CrazyLines":"ColorLines", 20, new UpdateAllTableCallBack());
		}


		// Update is called once per frame
		void Update () {
			// The begin and move branches never both run in one frame, since one needs
			// lastTouchCount or lastMouseOn clear and the other needs it set; touchPosition stays
			// nonzero every frame input is held, so the hit test below repeats while held.
			Vector2 touchPosition = Vector2.zero;
			if(lastTouchCount==0 && Input.touchCount>0)
			{
				touchPosition = Input.GetTouch(0).position;
				TouchBegun(touchPosition);
				lastPos = touchPosition;
			}
			else if(Input.GetMouseButton(0)&&!lastMouseOn)
			{
				touchPosition = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
				TouchBegun(touchPosition);
				lastPos = touchPosition;
			}
			if(lastTouchCount!=0 && Input.touchCount>0)
			{
				touchPosition = Input.GetTouch(0).position;
				TouchMoved(touchPosition);
				lastPos = touchPosition;
			}
			else if(Input.GetMouseButton(0)&&lastMouseOn)
			{
				touchPosition = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
				TouchMoved(touchPosition);
				lastPos = touchPosition;
			}
			if(lastTouchCount!=0 && Input.touchCount==0)
			{
				TouchEnded(lastPos);
			}
			else if(!Input.GetMouseButton(0)&&lastMouseOn)
			{
				TouchEnded(lastPos);
			}
			lastTouchCount = Input.touchCount;
			lastMouseOn = Input.GetMouseButton(0);

			if(Input.GetKey(KeyCode.Escape)) {
				Application.LoadLevel("ColorLinesMainMenu");
			}

			// Touching something?
			if (touchPosition != Vector2.zero) {
				Vector3 wp = Camera.main.ScreenToWorldPoint(touchPosition);
				RaycastHit2D hit = Physics2D.Raycast(wp,Vector2.zero);
				
				if(hit){
					if(hit.transform.gameObject.name == "btnBack"){
						// A held finger hits the button every frame: only the first hit goes back.
						if (goingBack) {
							return;
						}
						goingBack = true;
						btnBack.GetComponent<Animator>().Play("BackButtonClicked");
						this.StartCoroutine(GoBack());
					} else if (hit.transform.gameObject.name == "TodayTab") {
						SetTableIndex(1);
					} else if (hit.transform.gameObject.name == "LocalTab") {
						SetTableIndex(0);
					} else if (hit.transform.gameObject.name == "OverallTab") {
						SetTableIndex(2);
					} else if (hit.transform.gameObject.name == "LbModeBack") {
						if (clickCleared == false) {
							//If its not progressed yet, return
							return;
						}
						clickCleared = false;
						int modePref = PlayerPrefs.GetInt("mode");
						// Flips between 1 and 2 and slides the selector to the new side over the
						// same 0.5 seconds that ChangeMode waits before reloading the scene.
						PlayerPrefs.SetInt("mode",modePref == 2 ? 1 : 2);
						iTween.MoveTo(GameObject.Find("lbModeSelect"),new Vector3(modePref == 2 ? -0.29f : 1.26f, -2.61f, 0f),0.5f);
						Debug.Log("Mode is changed to "+(PlayerPrefs.GetInt("mode") == 1 ? "Classic" : "Crazy"));
						this.StartCoroutine(ChangeMode());
					}else {
						clickCleared = true;
					}
				} else {
					clickCleared = true;
				}
			}			
			
			//Deceleration
			if (tableOffset != 0 && isTouchDraging == false) {
				// Shrinks the offset by 10% per frame and snaps to 0 once within 0.05, so an
				// offset of 4.8 takes about 44 frames to settle.
				if (tableOffset < 0.05 && tableOffset > -0.05) {
					tableOffset = 0f;
				} else {
					tableOffset = tableOffset * 0.9f;
				}
				
				localSV.transform.position = new Vector3(tableOffset - tableIndex*4.8f, localSV.gameObject.transform.position.y,0f);
				TodaySV.transform.position = new Vector3(tableOffset - tableIndex*4.8f+4.8f, TodaySV.gameObject.transform.position.y,0f);
				AllSV.transform.position = new Vector3(tableOffset - tableIndex*4.8f+4.8f+4.8f, AllSV.gameObject.transform.position.y,0f);
			}
		}

		IEnumerator ChangeMode () {
			yield return new WaitForSeconds(0.5f);
			
			Application.LoadLevel("ColorLinesLeaderBoard");
			
			yield break;
		}
		
		public void TouchBegun(Vector2 pos) {
			// A drag can only begin between 150 and 650 pixels up the screen; taps outside leave
			// isTouchDraging false, so TouchMoved and TouchEnded ignore them.
			if (pos.y > 150f && pos.y < 650f) {
				lastXPos = pos.x;
				lastYPos = pos.y;
				isTouchDraging = true;
			}
			//Deceleration check: the offset is in world units, 100 pixels each
			if (tableOffset != 0) {
				// Shifts the origin so the drag resumes from the current offset: with offset 1.5
				// and x at 400, the origin becomes 250 and a first move at 400 gives 1.5 again.
				lastXPos = pos.x - tableOffset * 100f;
			}
		}
		
		public void TouchMoved(Vector2 pos) {
			if (!isTouchDraging) {
				return;
			}
			// Counts as a horizontal drag only when the x distance is more than twice the y
			// distance: 300 across and 100 down moves the tables by 3.0 units, 150 across does not
			// move them.
			if (Math.Abs(lastXPos - pos.x) > Math.Abs(lastYPos - pos.y) * 2) {
				tableOffset = (pos.x - lastXPos)/100f;
				localSV.gameObject.transform.position = new Vector3(tableOffset - tableIndex*4.8f, localSV.gameObject.transform.position.y,0f);
				TodaySV.gameObject.transform.position = new Vector3(tableOffset - tableIndex*4.8f+4.8f, TodaySV.gameObject.transform.position.y,0f);
				AllSV.gameObject.transform.position = new Vector3(tableOffset - tableIndex*4.8f+4.8f+4.8f, AllSV.gameObject.transform.position.y,0f);
			}
		}
		
		public void TouchEnded(Vector2 pos) {
			if (!isTouchDraging) {
				return;
			}
			if (Math.Abs(lastXPos - pos.x) > Math.Abs(lastYPos - pos.y) * 2) {
				tableOffset = (pos.x - lastXPos) / 100f;
				// 2.4 is half the 4.8 page spacing: at index 1, a release 250 pixels to the right,
				// offset 2.5, selects page 0; anything shorter snaps back to the same page.
				if (tableOffset>2.4f && tableIndex > 0) {
					SetTableIndex(tableIndex-1);
				} else if (tableOffset<-2.4f && tableIndex < 2) {
					SetTableIndex(tableIndex+1);
				} else {
					SetTableIndex(tableIndex);
				}
			} else {
				tableOffset = 0;
				SetTableIndex(tableIndex);
			}
			isTouchDraging = false;
		}
		
		/// <summary>
		/// Sets tableOffset to the chosen page's current x and lets Update's easing slide it to 0:
		/// going from page 0 at rest to page 1, Today sits at 4.8, so offset 4.8 first keeps every
		/// view in place, then glides them one page left. Other indexes keep tableIndex and show
		/// every tab in normal style.
		/// </summary>
		public void SetTableIndex(int index) {
			if (index == 0) {
				tableIndex = 0;
				tableOffset = localSV.gameObject.transform.position.x;
			} 
			if (index == 1) {
				tableIndex = 1;
				tableOffset = TodaySV.gameObject.transform.position.x;
			} else if (index == 2) {
				tableIndex = 2;
				tableOffset = AllSV.gameObject.transform.position.x;
			}
			GameObject.Find("LocalTab").GetComponent<UILabel>().fontStyle = index == 0 ? FontStyle.Bold : FontStyle.Normal;
			GameObject.Find("TodayTab").GetComponent<UILabel>().fontStyle = index == 1 ? FontStyle.Bold : FontStyle.Normal;
			GameObject.Find("OverallTab").GetComponent<UILabel>().fontStyle = index == 2 ? FontStyle.Bold : FontStyle.Normal;
			GameObject.Find("LocalTab").GetComponent<UILabel>().effectStyle = index == 0 ? UILabel.Effect.Outline : UILabel.Effect.None;
			GameObject.Find("TodayTab").GetComponent<UILabel>().effectStyle = index == 1 ? UILabel.Effect.Outline : UILabel.Effect.None;
			GameObject.Find("OverallTab").GetComponent<UILabel>().effectStyle = index == 2 ? UILabel.Effect.Outline : UILabel.Effect.None;
		}
		
		IEnumerator GoBack () {
			yield return new WaitForSeconds(0.333f);
			
			Application.LoadLevel("ColorLinesMainMenu");
			
			yield break;
		}
	}
}
