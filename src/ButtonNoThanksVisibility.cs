/*
 * On each enable, turns the linked text black when A/B testing is initialised and
 * BTN_CLAIM_VISIBLE is set; otherwise it leaves the color unchanged.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ButtonNoThanksVisibility : MonoBehaviour
{
    public TMPro.TextMeshProUGUI TextMeshPro;
    private void OnEnable()
    {
        if (ABTestHandler.isInit)
        {
            if (ABTestHandler.instance.BTN_CLAIM_VISIBLE)
            {
                TextMeshPro.color = Color.black;
            }
        }
    }
}
