using UnityEngine;

/// <summary>
/// One guide step: its content shows until the step is done.
/// </summary>
public class Guide : MonoBehaviour
{
    public enum Type { First, Second, Third }

    public Type type;
    public GameObject content;

    public void Show()
    {
        content.SetActive(true);
    }

    public void Done()
    {
        content.SetActive(false);
    }
}
