/*
 * A yes/no exit confirmation. Each button raises ConfirmExitAction with true or false, and the
 * listener decides whether to leave or hide the screen. Show and Hide only forward to the base,
 * and Show drops its argument.
 */
using Scripts.Asalt.UI.Base;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scripts.Asalt.UI
{
    public class UIConfirmExitScreen : UIAbstractScreen
    {
        public event UnityAction<bool> ConfirmExitAction;

        [SerializeField] private Button _yesButton;
        [SerializeField] private Button _noButton;


        private void Start()
        {
            _yesButton.onClick.AddListener(() => { ConfirmExitAction?.Invoke(true); });
            _noButton.onClick.AddListener(() => { ConfirmExitAction?.Invoke(false); });
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Show(object args = null)
        {
            base.Show();
        }
    }
}
