/*
 * The end-of-test screen. Show parses a "score-total" string into a message and scales the
 * continue button in from 0. Only after that tween does the button become clickable and wired to
 * Continue. A mouse press in the lower part of the screen also continues. _lockEvents stops that
 * press from firing Continue twice.
 */
using EduUtils.Common;
using Scripts.Asalt.UI.Base;
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scripts.Asalt.UI
{
    public class UITestCompletedScreen : UIAbstractScreen
    {
        [SerializeField] private TMP_Text _msgText;
        public GameObject _fireworks;
        public event UnityAction OnContinueClick;
        [SerializeField] public Sprite roButtonSprite;
        [SerializeField] public Sprite mateButtonSprite;
        [SerializeField] public Image buttonImage;
        [SerializeField] public Button continueButton;

        private bool _lockEvents;

        public override void Hide()
        {
            base.Hide();
        }
        public override void Show(object args)
        {
            base.Show();
            ResetPanel();
            StartCoroutine(ShowCoroutine());
            _fireworks.SetActive(true);

            if (args is string arguments)
            {
                string[] argumentParts = arguments.Split('-');
                // For example, "15-20" gives score 15 and total 20. Any other input keeps the
                // previous text and logs a warning.
                if (argumentParts.Length >= 2 && int.TryParse(argumentParts[0], out int score) && int.TryParse(argumentParts[1], out int totalQuestions))
                {
                    string message = "<u>Ai finalizat testul.</u>\n";
                    message += $"<b>Ai răspuns corect la {score} din {totalQuestions} de întrebări.</b>";
                    _msgText.text = message;
                }
                else
                {
                    Debug.LogWarning("Invalid arguments format.");
                }
            }
            else
            {
                Debug.LogWarning("Arguments are null or not in the expected format.");
            }
        }


        System.Collections.IEnumerator ShowCoroutine()
        {
            ///Init btn state
            continueButton.interactable = false;
            // Listeners are cleared so repeated shows do not add Continue more than once.
            continueButton.onClick.RemoveAllListeners();
            ///Do tween then
            yield return continueButton.transform.DOScale(1, .25f).From(0)
                .SetEase(Ease.OutBack)
                .WaitForCompletion();
            ///Show Btn And Set Listiner
            continueButton.interactable = true;
            continueButton.onClick.AddListener(Continue);
            // Lower-area clicks are allowed again only once the button is ready.
            _lockEvents = false;
        }

        void ResetPanel()
        {
            continueButton.transform.localScale = Vector3.zero;
        }

        private void Continue()
        {
            OnContinueClick?.Invoke();
            Hide();
        }

        private void Update()
        {
            ///Skip update if panel is hidden or events meant to be disabled
            if (IsHidden || _lockEvents) return;

            // A press counts as lower area when its world y through the EDUCam camera is at most
            // 4.
            var mouseInLowerArea = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition).y <= 4; //y vealue in arbitrary units
            var mouseIsDown = Input.GetMouseButtonDown(0);

            if (mouseInLowerArea && mouseIsDown)
            {
                // Locks before Continue so the same press cannot trigger a second continue on a
                // later frame.
                _lockEvents = true;
                Continue();
            }
        }
    }
}
