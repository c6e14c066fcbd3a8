/*
 * Draws one question. The text has surrounding quotes removed, answers fill the buttons in order
 * and an optional image resizes the layout. A click raises OnAnswer with the button and its label.
 * The controller then marks buttons through SetButtonState, or calls ShowCorrectAnswer, which
 * blinks the matching button and then runs the callback.
 */
using Scripts.Asalt.Utils;
using System.Collections;
using EduUtils;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils.Data;
using EduUtils.Visual;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

namespace Scripts.Asalt.Gameplay
{
    public class QuestionTemplate : MonoBehaviour
    {
        public event UnityAction<Button, string> OnAnswer;

        [SerializeField] private TMP_Text questionText;
        [SerializeField] private Image questionImage;
        [SerializeField] private Button[] answersButton;

        [SerializeField] private RectTransform _verticalLayout;


        [SerializeField] private Sprite _correctAnswerLayerSprite;
        [SerializeField] private Sprite _wrongAnswerLayerSprite;
        [SerializeField] private Sprite _defaultAnswerSprite;



        public void TemplateInit(string question, string[] answers, Sprite questionSprite = null)
        {
            SetQuestionText(question);
            SetAnswerButtons(answers);
            SetQuestionImage(questionSprite);
        }

        /// <summary>
        /// With reset, isCorrect is ignored: the default sprite comes back and the button is
        /// clickable again. Otherwise the result sprite shows and the button locks.
        /// </summary>
        public void SetButtonState(Button target, bool isCorrect, bool reset = false)
        {
            Image img = target.GetComponent<Image>();

            if (reset)
            {
                img.sprite = _defaultAnswerSprite;
                target.interactable = true;
            }
            else
            {
                img.sprite = isCorrect ? _correctAnswerLayerSprite : _wrongAnswerLayerSprite;
                target.interactable = false;
            }
        }


        /// <summary>
        /// Only the first button whose label matches blinks. If no label matches, onComplete is
        /// never called.
        /// </summary>
        public void ShowCorrectAnswer(string answerString, UnityAction<ParticleSystemEvent> onComplete)
        {
            foreach (var btn in answersButton)
            {
                if (btn.GetComponentInChildren<TextMeshProUGUI>().text == answerString)
                {
                    StartCoroutine(BlinkButton(btn, 3, .5f, onComplete));
                    return;
                }
            }
        }

        private string RemoveQuotes(string input)
        {
            // The length check keeps a lone quote character from being cut. For example, "\"Ce?\""
            // becomes Ce?.
            if (input.Length >= 2 && input.StartsWith("\"") && input.EndsWith("\""))
            {
                return input.Substring(1, input.Length - 2);
            }
            return input;
        }

        /// <summary>
        /// Three blinks of 0.5 s on and 0.5 s off take 3 s. The button then ends in its default,
        /// clickable state before done is invoked with null.
        /// </summary>
        IEnumerator BlinkButton(Button button, int blinkCount, float blinkDuration, UnityAction<ParticleSystemEvent> done)
        {
            for (int i = 0; i < blinkCount; i++)
            {
                SetButtonState(button, true);
                yield return new WaitForSeconds(blinkDuration);

                SetButtonState(button, false, true);

                yield return new WaitForSeconds(blinkDuration);
            }


            SetButtonState(button, false, true);
            done?.Invoke(null);
        }

        public void ResetAnswerButtons()
        {
            foreach(var btn in answersButton)
            {
                SetButtonState(btn, false, true);
            }
        }

        private void SetQuestionText(string question)
        {
          
            questionText.SetText(RemoveQuotes(question));
           
        }

        private void SetAnswerButtons(string[] answers)
        {
            // The loop runs over the buttons, so answers needs at least as many entries as there
            // are buttons; any extra entries are not shown.
            for (int i = 0; i < answersButton.Length; i++)
            {
                var btn = answersButton[i];
                TMP_Text answerText = btn.GetComponentInChildren<TMP_Text>();
                answerText.SetText(answers[i]);
                // Clearing the listeners first stops handlers from earlier questions from piling
                // up.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() =>
                {
                    // The label is read at click time, so the text passed on is what the button
                    // currently shows.
                    OnAnswer?.Invoke(btn, answerText.text);
                });
            }
        }

        private void SetQuestionImage(Sprite questionSprite)
        {
            if (questionSprite == null)
            {
                questionImage.gameObject.SetActive(false);
                return;
            }
            questionImage.gameObject.SetActive(true);
            questionImage.sprite = questionSprite;
            // The image takes its sprite's native size, and the layout is rebuilt at once so the
            // vertical layout accounts for the new height in the same frame.
            questionImage.SetNativeSize();
            LayoutRebuilder.ForceRebuildLayoutImmediate(_verticalLayout);

        }
    }
}
