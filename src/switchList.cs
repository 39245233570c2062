/// <summary>
/// Serializable data holding two RectTransforms and a Selectable to select first.
/// </summary>
[System.Serializable]
public class switchList {
    public UnityEngine.RectTransform pOut;
    public UnityEngine.RectTransform pIn;
    public UnityEngine.UI.Selectable firstSelect;
}
