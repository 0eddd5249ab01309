/*
 * Each button finds its child Number text and Selected image in Awake. When tapped, it raises a
 * static event with the number last given to SetNumber.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    /// <summary>
    /// A number button under the board; a tap sends its number to the game panel.
    /// </summary>
    public class CandidateNumberItem : MonoBehaviour
    {
        public static event Action<int> CandidateNumberItemOnClick;

        private int number;
        private Text numberText;
        private Image selectedImage;

        void Awake()
        {
            numberText = transform.Find("Number").GetComponent<Text>();
            selectedImage = transform.Find("Selected").GetComponent<Image>();
            // The lambda reads the field at tap time, so a later SetNumber changes what a tap
            // sends; before any SetNumber it sends 0.
            GetComponent<Button>().onClick.AddListener(() =>
            {
                // With no subscriber the tap is ignored.
                if (CandidateNumberItemOnClick != null)
                {
                    CandidateNumberItemOnClick(number);
                }
            });
        }

        public void SetNumber(int number)
        {
            this.number = number;
            numberText.text = number.ToString();
        }

        public void ShowSelectedImage(bool isSelected)
        {
            selectedImage.enabled = isSelected;
        }
    }
}
