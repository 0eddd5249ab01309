using UnityEngine;

/// <summary>
/// The base of the scene controllers; subclasses extend Awake and Start and call the base.
/// </summary>
public class BaseController : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }
}
