// Stand-in for the NGUI label widget: holds its text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
