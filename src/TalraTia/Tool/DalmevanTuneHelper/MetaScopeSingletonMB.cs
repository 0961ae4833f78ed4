/*
 * An abstract singleton base that makes a MonoBehaviour a source for meta scope analytics:
 * subclasses give their visibility and module name, and call OnShow or OnHide to raise
 * showStateChanged.
 */
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using TalraTia.Tool.DalmevanTuneHelper;

namespace TalraTia.Tool.DalmevanTuneHelper {
    public abstract class MetaScopeSingletonMB<S> : AnalyticsSingletonMB<S>, IMetaScopeAnalytics 
        where S : MonoBehaviour {

        /// <summary>
        /// Must already show the new state when OnShow or OnHide is called, since observers read it
        /// from the event.
        /// </summary>
        public abstract bool VisibilityState { get; }
        public abstract string ModuleName { get; }

        public virtual string OpenningSource { get; set; }

        /// <summary>
        /// The compiler fills callerFilePath with the calling source path; its file name becomes
        /// the opening source.
        /// </summary>
        public virtual void OnShow([CallerFilePath] string callerFilePath = "") {
            OpenningSource = Path.GetFileNameWithoutExtension(callerFilePath);
            showStateChanged?.Invoke(this);
        }

        public virtual void OnHide() {
            showStateChanged?.Invoke(this);
        }

        public event MetaViewShowEvent showStateChanged;
    }
}
