using UnityEngine;

namespace colorlines
{
	/// <summary>
	/// Row prefab; the strings must be set before Start runs, because they are copied into the
	/// labels only once.
	/// </summary>
	public class LeaderBoardItem : MonoBehaviour {

		public string usernameString;
		public string scoreString;
		public UILabel username;
		public UILabel score;

		// Use this for initialization
		void Start () {
			username.text = usernameString;
			score.text = scoreString;
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
