using UnityEngine;

using FluffyUnderware.Curvy.Utils;


namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// The component also runs in the editor, which is why EditorUpdate sets editor timing.
    /// </summary>
    [ExecuteInEditMode]
    public class CurvyComponent : MonoBehaviour
    {
        public delegate void CurvyComponentEvent(CurvyComponent sender);
        [Label(Tooltip="Determines when to update")]
        public CurvyUpdateMethod UpdateIn;

        UnityEngine.Transform mTransform;

        /// <summary>
        /// Cached Transform
        /// </summary>
        public new Transform Transform
        {
            get
            {
                // Unity's bool check treats a destroyed Transform as false, so the cached value is
                // fetched again.
                if (!mTransform)
                    mTransform = transform;
                return mTransform;
            }
        }

        /// <summary>
        /// CurvyGlobalManager.DeltaTime
        /// </summary>
        public float DeltaTime
        {
            get { return CurvyUtility.DeltaTime; }
        }

        /// <summary>
        /// Called when the Object is updated in EditorMode, takes care of using correct time calculations within the Editor
        /// </summary>
        public virtual void EditorUpdate()
        {
            CurvyUtility.SetEditorTiming();
        }

        /// <summary>
        /// The base class has nothing to set up and reports false. Subclasses override this.
        /// </summary>
        public virtual bool Initialize() {
            return false;
        }
    }
}
