/*
 * Contract for a presenter that links to a parent and runs staged initialization.
 */
using UnityEngine;

namespace UniRx
{
    public interface IPresenter
    {
        IPresenter Parent { get; }
        /// <summary>
        /// The lowercase name matches UnityEngine.Component.gameObject, so a component subclass
        /// meets this member with its inherited public property.
        /// </summary>
        GameObject gameObject { get; }
        void RegisterParent(IPresenter parent);
        void InitializeCore();
        void StartCapturePhase();
        void Awake();
    }
}
