/*
 * Sets camera orthographic sizes and, in the play scene, the positions of score and button
 * elements, to fit the screen's height-to-width ratio. Start calls Init once, and Init picks
 * MainMenu or PlayGround by the active scene's name. Each of those computes the ratio and applies
 * a hard-coded set of values for the band the ratio falls in. A ratio at or below 1.55, or exactly
 * on a band edge such as 1.7, matches no band and leaves the values set in the scene unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdaptationScreen : MonoBehaviour
{
    /// <summary>
    /// Both cameras are changed only inside the band checks, and uiCam is used only in the play
    /// scene.
    /// </summary>
    public Camera mainCam;
    public Camera uiCam;
    public Transform bestRecordBG;
    public Transform dangqiandefenText;
    public Transform ScoreText;
    public Transform zuigaofenText;
    public Transform BestScoreTex;
    public Transform btnPause;
    public Transform btnUndo;
    /// <summary>
    /// Runs once, so later resolution or orientation changes are not re-applied.
    /// </summary>
    void Start()
    {
        Init();
    }

    void Init()
    {
        // Scene names are compared exactly and case-sensitively, so any other scene gets no
        // adjustment.
        switch (SceneManager.GetActiveScene().name)
        {
            case "colorLinesMainMenu":
                MainMenu();
                break;
            case "ColorLinesPlayground":
                PlayGround();
                break;
            default:
                break;
        }
    }

    void MainMenu()
    {
        // Multiplying by 1.0f makes the division floating-point; for example, 1080x1920 gives
        // about 1.78, which falls in the 1.7–1.9 band, so orthographicSize becomes 4.3.
        var hw = Screen.height * 1.0f / Screen.width;
        if (hw > 1.55f && hw < 1.7f)
        {
            mainCam.orthographicSize = 3.8f;
        }
        // This if is separate from the one above, but the bands don't overlap, so at most one of
        // them applies.
        if (hw > 1.7f && hw < 1.9f)
        {
            mainCam.orthographicSize = 4.3f;
        }
        else if (hw > 1.9f && hw < 2.1f)
        {
            //  竖屏
            mainCam.orthographicSize = 4.7f;
        }
        else if (hw > 2.1f)
        {
            mainCam.orthographicSize = 4.9f;
        }
    }

    void PlayGround()
    {
        var hw = Screen.height * 1.0f / Screen.width;
        if (hw > 1.55f && hw < 1.7f)
        {
            mainCam.orthographicSize = 3.8f;
            uiCam.orthographicSize = 3.8f;
            bestRecordBG.transform.localPosition = new Vector3(0f, 4.36f, 0f);
            dangqiandefenText.localPosition = new Vector3(-206f, 1350f, 0);
            ScoreText.localPosition = new Vector3(186f, 1350f, 0);
            zuigaofenText.localPosition = new Vector3(-180, 1500f, 0);
            BestScoreTex.localPosition = new Vector3(189f, 1500f, 0);
            // Only this band and the widest one move btnPause and btnUndo; the middle bands leave
            // them where they were.
            btnPause.localPosition = new Vector3(-1.8f, 5.6f, 0f);
            btnUndo.localPosition = new Vector3(-3.37f, 9.3f, 0f);
        }
        if (hw > 1.7f && hw < 1.9f)
        {
            mainCam.orthographicSize = 4.25f;
            uiCam.orthographicSize = 4.253443f;
            bestRecordBG.transform.localPosition = new Vector3(0f, 4.787f, 0f);
            dangqiandefenText.localPosition = new Vector3(-206f, 1500f, 0);
            ScoreText.localPosition = new Vector3(186f, 1500f, 0);
            zuigaofenText.localPosition = new Vector3(-180, 1700f, 0);
            BestScoreTex.localPosition = new Vector3(189f, 1700f, 0);
        }
        else if (hw > 1.9f && hw < 2.1f)
        {
            //  竖屏
            mainCam.orthographicSize = 4.7f;
            uiCam.orthographicSize = 4.7f;
            bestRecordBG.transform.localPosition = new Vector3(0f, 5.24f, 0f);
            dangqiandefenText.localPosition = new Vector3(-206f, 1700f, 0);
            ScoreText.localPosition = new Vector3(186f, 1700f, 0);
            zuigaofenText.localPosition = new Vector3(-180, 1900f, 0);
            BestScoreTex.localPosition = new Vector3(189f, 1900f, 0);
        }
        else if (hw > 2.1f)
        {
            mainCam.orthographicSize = 4.9f;
            uiCam.orthographicSize = 4.9f;
            bestRecordBG.localPosition = new Vector3(0f, 5.45f, 0f);
            dangqiandefenText.localPosition = new Vector3(-206f, 1787f, 0);
            ScoreText.localPosition = new Vector3(186f, 1787f, 0);
            zuigaofenText.localPosition = new Vector3(-180, 1990f, 0);
            BestScoreTex.localPosition = new Vector3(189f, 1990f, 0);
            btnPause.localPosition = new Vector3(-1.65f, 6.28f, 0f);
            btnUndo.localPosition = new Vector3(-3.12f, 10.52f, 0f);
        }
    }

}
