/*
 * Shows or hides a privacy-policy button according to the GDPR applicability answer from
 * DalmevanSauce. Awake finds the button among the children when none is assigned. Start and the
 * game-manager-started hook both run the same check, and its callback switches the button on or
 * off.
 */
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class GDPRHandler : MonoBehaviour
    {
        public GameObject buttonGDPR;

        void Awake()
        {
            if (buttonGDPR == null)
            {
                buttonGDPR = transform.GetComponentInChildren<ButtonGDPR>().gameObject;
            }
        }

        void Start()
        {
            TestGDPR();
        }

        public void OnGameManagerHasStarted()
        {
            TestGDPR();
        }

        void TestGDPR()
        {
            DalmevanSauce.RequestGdprApplicability(( is_applicable ) => {
                if (is_applicable)
                {
                    buttonGDPR.SetActive(true);
                    print("GDPR APPLICABLE");
                }
                else
                {
                    buttonGDPR.SetActive(false);
                    print("GDPR NOT APPLICABLE");
                }
            });
        }
    }
}
