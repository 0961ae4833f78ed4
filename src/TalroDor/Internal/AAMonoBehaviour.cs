/*
 * Base MonoBehaviour that keeps its own Transform in a serialized field, filled on component reset
 * or from the "init transform" context menu.
 */
using UnityEngine;


namespace TalroDor.Internal
{
    public class AAMonoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Hides the inherited transform property and stays null until Reset or InitTransform runs.
        /// </summary>
        [SerializeField] public Transform transform;



        #region init transform

        public void Reset()
        {
            InitTransform();
        }

        [ContextMenu("init transform")]
        public void InitTransform()
        {
            transform = this.gameObject.transform;
        }
        

        
        bool transformIsNull => (transform = this.gameObject.GetComponent<Transform>()) == null;
        #endregion

        

        public virtual void SetActive(bool b) => this.gameObject.SetActive(b);
    }



    
}
