/*
 * Provides a public method that loads the ColorLinesPlayground scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace colorlines
{
	public class MainMenuButtons : MonoBehaviour
	{
		void Start ()
		{
		}

		void Update ()
		{
		}


		public void GoClassicMode ()
		{
			Application.LoadLevel ("ColorLinesPlayground");
		}

	}
}
