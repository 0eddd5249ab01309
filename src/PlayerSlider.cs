/*
 * Every frame, copies the stored experience, experience cap and player level from PlayerPrefs into
 * a slider and its child Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSlider : MonoBehaviour {
    public Slider PlayerLevelValue;

    private void Update()
    {
        PlayerLevelValue.value = PlayerPrefs.GetInt("exp");
        PlayerLevelValue.maxValue = PlayerPrefs.GetInt("maxexp");
        PlayerLevelValue.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("playerlevel").ToString();
    }
}
