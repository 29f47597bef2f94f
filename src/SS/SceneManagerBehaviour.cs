using UnityEngine;

namespace SS
{
    // Made by SceneManager on first use; sends the Back key to the top controller.
    public class SceneManagerBehaviour : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.OnKeyBack();
            }
        }
    }
}
