/*
 * Runs one quiz. Start flattens the questions for AsaltInterface.Filters, shows one question at a
 * time through QuestionTemplate and counts right answers on ScoreKeeper. After the last question
 * it stores a percentage for each category in PlayerPrefs and shows the completion screen. Each
 * answer goes through HandleAnswer. A right answer goes on after 1 s; a wrong one goes on after
 * the correct button has blinked. Both lead to NextQuestion, which either shows the next question
 * or finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Scripts.Asalt.Interface;
using Scripts.Asalt.UI;
using Scripts.Asalt.Utils;
using UnityEngine;
using UnityEngine.UI;
using EduUtils.Events;
using EduUtils.Interface.Navigation;

namespace Scripts.Asalt.Gameplay
{
    public class GameplayController : MonoBehaviour
    {
        [SerializeField] private GameObject _exitButton;
        [SerializeField] private UIConfirmExitScreen _confirmExitScreen;
        [SerializeField] private QuestionsMap _questionsMap;
        [SerializeField] private QuestionTemplate _template;
        [SerializeField] private UITestCompletedScreen _completedScreen;

        private static readonly System.Random _random = new System.Random();
        private List<(int Filter, TestsItem Item)> _questions;
        private readonly List<int> _rightAnswerFilters = new List<int>();
        private int _current;
        private bool _answered;

        private void Start()
        {
            _exitButton.AddComponent<MouseEventSystem>().MouseEvent += HandleExitButtonClick;
            _confirmExitScreen.ConfirmExitAction += HandleExitAction;

            ScoreKeeper.Instance.ResetScore();
            // Filters are taken in order and each one indexes QuestionsMap.Questions by position.
            // Take(20) lets early filters fill every slot, so later filters can end up with no
            // questions.
            _questions = AsaltInterface.Filters
                .SelectMany(filter => _questionsMap.GetQuestionsByFilter(filter).TestsItems.Select(item => (filter, item)))
                .Take(20)
                .ToList();
            _template.OnAnswer += HandleAnswer;
            _completedScreen.OnContinueClick += () => Navigator.getInstance().LoadLevel("Interface");
            ShowQuestion();
        }

        private void ShowQuestion()
        {
            var item = _questions[_current].Item;
            // Shuffles by random sort keys. The correct answer is found again by text, so its
            // position on screen does not matter.
            var answers = item.Answers.OrderBy(answer => _random.Next()).ToArray();
            _template.TemplateInit(item.Question, answers, string.IsNullOrEmpty(item.Image) ? null : Resources.Load<Sprite>(item.Image));
            _answered = false;
        }

        private void HandleAnswer(Button button, string answer)
        {
            // Blocks a second click on the same question until ShowQuestion clears the flag.
            if (_answered) return;
            _answered = true;
            var (filter, item) = _questions[_current];
            // By data convention the first stored answer is the correct one.
            bool right = answer == item.Answers[0];
            _template.SetButtonState(button, right);
            if (right)
            {
                ScoreKeeper.Instance.Score++;
                _rightAnswerFilters.Add(filter);
                StartCoroutine(NextQuestionAfter(1f));
            }
            else
            {
                _template.ShowCorrectAnswer(item.Answers[0], e => NextQuestion());
            }
        }

        private IEnumerator NextQuestionAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            NextQuestion();
        }

        private void NextQuestion()
        {
            // Pre-increment moves the index before the bounds check, so the finishing branch runs
            // once the last question is answered.
            if (++_current < _questions.Count)
            {
                _template.ResetAnswerButtons();
                ShowQuestion();
                return;
            }

            foreach (var filter in _questions.Select(q => q.Filter).Distinct())
            {
                int right = _rightAnswerFilters.Count(f => f == filter);
                // Integer percentage under the Category name, the same key ClickableCategory and
                // UIResultsScreen read. For example, 3 right of 4 gives 75. Each filter here has
                // at least one question, so the divisor is never zero.
                PlayerPrefs.SetInt(((Category)filter).ToString(), right * 100 / _questions.Count(q => q.Filter == filter));
            }
            // The "score-count" text, for example "15-20", is split on '-' by
            // UITestCompletedScreen.Show.
            _completedScreen.Show(ScoreKeeper.Instance.Score + "-" + _questions.Count);
        }

        private void HandleExitAction(bool exit)
        {
            if (exit) Navigator.getInstance().LoadLevel("Interface");
            else _confirmExitScreen.Hide();

        }

        private void HandleExitButtonClick(GameObject target, MouseEventType type)
        {

            // Clicks are ignored while a scene is loading or the confirmation screen is already
            // open.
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
