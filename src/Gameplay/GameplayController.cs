using Scripts.Asalt.UI;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface.Navigation;

namespace Scripts.Asalt.Gameplay
{
    public class GameplayController : MonoBehaviour
    {
        [SerializeField] private GameObject _exitButton;
        [SerializeField] private UIConfirmExitScreen _confirmExitScreen;


        private void Start()
        {
            _exitButton.AddComponent<MouseEventSystem>().MouseEvent += HandleExitButtonClick;
            _confirmExitScreen.ConfirmExitAction += HandleExitAction;
        }

        private void HandleExitAction(bool exit)
        {
            if (exit) Navigator.getInstance().LoadLevel("Interface");
            else _confirmExitScreen.Hide();

        }

        private void HandleExitButtonClick(GameObject target, MouseEventType type)
        {

            if (type == MouseEventType.CLICK && !Navigator.getInstance().isLoading && _confirmExitScreen != null)
            {
                if (_confirmExitScreen.IsHidden)
                {
                    _confirmExitScreen.Show();
                }
            }
        }
    }
}
