/*
 * Unity component that owns an EveSceneController, hands itself to the controller's Init on Awake,
 * calls Term when destroyed and exposes the controller through syvelinController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace syvelin.Unity
{
    public class EveScene : UnityEngine.MonoBehaviour
    {
        EveSceneController _controller = new EveSceneController();

        public IEveSceneController syvelinController
        {
            get { return _controller; }
        }

        void Awake()
        {
            useGUILayout = false;
            _controller.Init(this);
        }

        void OnDestroy()
        {
            _controller.Term();
        }

        void Start()
        {

        }

        void Update()
        {

        }


    }
}
