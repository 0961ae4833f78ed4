/*
 * Wraps AnalyticsView's Show and Hide for meta scope analytics. It records where the view was
 * opened from and raises showStateChanged after the base call, so VisibilityState (m_Visible)
 * already shows the new state.
 */
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using TalraTia.Tool.DalmevanTuneHelper;

namespace TalraTia.Tool.DalmevanTuneHelper {
    public abstract class MetaScopeView<S> : AnalyticsView<S>, IMetaScopeAnalytics
        where S : MonoBehaviour {

        public abstract string ModuleName { get; }
        public virtual string OpenningSource { get; set; }
        public virtual bool VisibilityState => m_Visible;

        /// <summary>
        /// The source is set before the event fires, so observers send it with the open.
        /// </summary>
        public override void Show([CallerFilePath] string callerFilePath = "") {
            OpenningSource = Path.GetFileNameWithoutExtension(callerFilePath);
            base.Show(callerFilePath);
            showStateChanged?.Invoke(this);
        }

        public override void Hide() {
            base.Hide();
            showStateChanged?.Invoke(this);
        }

        public event MetaViewShowEvent showStateChanged;
    }
}
