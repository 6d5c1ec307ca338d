using TMPro;
using UnityEngine.EventSystems;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class OpenHyperlinks : MonoBehaviour, IPointerClickHandler
{
    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        TextMeshProUGUI textMeshPro = GetComponent<TextMeshProUGUI>();
        // A null camera matches a Screen Space Overlay canvas; -1 means the pointer is over no
        // link.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(textMeshPro, Input.mousePosition, null);
        if (linkIndex != -1)
        { // was a link clicked?
            TMP_LinkInfo linkInfo = textMeshPro.textInfo.linkInfo[linkIndex];
            // open the link id as a url, which is the metadata we added in the text field
            Application.OpenURL(linkInfo.GetLinkID());
        }
    }
    #endregion
}
