/*
 * Panel that shows the forced A/B test cohort and cycles through it. Each click calls a method on
 * the current Android activity through the Java bridge. It then takes the next name from the
 * running-tests list in the AAABTests settings singleton, forces that cohort and displays it.
 * ButtonABTest reveals the panel, resets indexAbTest to 0 and calls InitTextWithCurrentABTest.
 */
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class ButtonValidateABTest : MonoBehaviour
    {
        public  CanvasGroup                  canvasGroup;
        [SerializeField] private Text        text;
        [SerializeField] private GlobalString COHORT;
        public  int                          indexAbTest;
        private AAABTests abTests => Settings.SOSingleton<AAABTests>.instance;
        
        private void OnEnable()
        {
            if (COHORT)
            {
                text.text = COHORT.value;
            }
        }

        public void OnClicked()
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var androidActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                androidActivity.Call<string>("debugetest", new object[] {407});
            }
            UpdateText();
        }

        public void InitTextWithCurrentABTest()
        {
            // Starts from the saved "ABCohort" PlayerPrefs value, or "NULL" if none is saved; an
            // assigned COHORT asset overrides it.
            text.text = PlayerPrefs.GetString("ABCohort", "NULL");
            if (COHORT)
            {
                text.text = COHORT.value;
            }
        }

        public void UpdateText()
        {
            // Reads at the current index and then advances it. For example, the first click after
            // Reset shows entry 0 and the second shows entry 1.
            int indexAbTest = this.indexAbTest;
            string text = SUtil.Get<string>(abTests._RunningABTestsForDalmevanSauce, indexAbTest);
            this.indexAbTest++;
            abTests.UpdateForceCohort(text);
            this.text.text = text;
        }
    }
}
