// Stand-in for the Unity engine's Canvas, CanvasGroup and Animator (plain state; Animator records triggers).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float _alpha = 1f;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }

        [field: SerializeField]
        public bool blocksRaycasts { get; set; } = true;

        [field: SerializeField]
        public bool interactable { get; set; } = true;
    }

    public class Animator : Behaviour
    {
        public readonly List<string> Triggers = new List<string>();

        /// <summary>
        /// Triggers are only recorded; no state machine reacts, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }
    }
}
