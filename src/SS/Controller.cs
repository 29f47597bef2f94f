/*
 * Base for a screen's controller: SS.SceneManager finds it by SceneName and calls its empty
 * virtual hooks.
 */
using UnityEngine;

namespace SS
{
    public class Controller : MonoBehaviour
    {
        public virtual string SceneName() { return string.Empty; }

        public virtual void OnActive(Data data) { }

        public virtual void OnShown() { }

        public virtual void OnKeyBack() { }
    }
}
