using UnityEngine;

/// <summary>
/// Loads what the game keeps in Resources: config text and screen prefabs. Screens run their
/// coroutines on it too.
/// </summary>
public class ToolManager : BaseManage<ToolManager>
{
    public string GetResourcesText(string path)
    {
        return Resources.Load<TextAsset>(path).text;
    }

    /// <summary>
    /// Instantiates the prefab at path under parent, at local position zero and scale one.
    /// </summary>
    public GameObject LoadObj(string path, Transform parent)
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>(path));
        obj.transform.SetParent(parent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj;
    }
}
