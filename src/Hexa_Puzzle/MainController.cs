using UnityEngine.SceneManagement;

namespace Hexa_Puzzle
{
    /// <summary>
    /// The controller of the play scene ("Main").
    /// </summary>
    public class MainController : BaseController
    {
        public static MainController instance;

        protected override void Awake()
        {
            base.Awake();
            instance = this;
        }

        /// <summary>
        /// Plays the chosen level again from its start.
        /// </summary>
        public void Replay()
        {
            SceneManager.LoadScene("Main");
        }
    }
}
