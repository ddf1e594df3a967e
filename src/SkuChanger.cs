/*
 * When On_1000 is received, the label's text is replaced for Korean or Chinese system languages.
 * For any other language the label is left unchanged.
 */
using UnityEngine;

public class SkuChanger : MonoBehaviour {
    public string tempStr;
    public UILabel label;
    
	void Awake () {
        // Awake runs before any message, so label is set before On_1000 reads it.
        label = GetComponent<UILabel>();
	}
	
    void On_1000()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            label.text = "구매 하시겠습니까?";
            return;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            label.text = "你要购买吗?";
            return;
        }
    }
}
