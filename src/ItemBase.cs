using UnityEngine;

/// <summary>
/// Base of every screen and of the rows inside them: keeps the transform the screen was built
/// from, and shows or hides its GameObject.
/// </summary>
public class ItemBase
{
    public Transform transform;
    public GameObject Father;

    public void InitTrans(Transform ts)
    {
        transform = ts;
        Father = ts.gameObject;
    }

    public virtual void Show()
    {
        Father.SetActive(true);
    }

    public virtual void Hide()
    {
        Father.SetActive(false);
    }
}
