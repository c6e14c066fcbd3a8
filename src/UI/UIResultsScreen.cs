/*
 * The results screen. Show tweens seven bars and their numbers from 0 to the percentages stored in
 * PlayerPrefs under the Category names. The close button hides the screen. The reset button wipes
 * PlayerPrefs and reloads the Interface scene, so the menu's progress bars start again from 0.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface.Navigation;
using Scripts.Asalt.Interface;
using EduUtils;
using Scripts.Asalt.UI.Base;
using DG.Tweening;

namespace Scripts.Asalt.UI
{
    public class UIResultsScreen : UIAbstractScreen
    {
        [SerializeField] private GameObject _closeButton;
        [SerializeField] private GameObject _resetButton;
        [SerializeField] private StatsBar _nounBar;
        [SerializeField] private StatsBar _adjectiveBar;
        [SerializeField] private StatsBar _pronounBar;
        [SerializeField] private StatsBar _verbBar;
        [SerializeField] private StatsBar _predicateBar;
        [SerializeField] private StatsBar _subjectBar;
        [SerializeField] private StatsBar _sentenceSeqPartsBar;


        private void Start()
        {
            _closeButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += CloseResultsScreen;
            _resetButton.AddComponent<MouseEventSystem>().MouseEvent += DoReset;
        }


        private void DoReset(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
            {
                if (Navigator.getInstance().isLoading) return;
                // DeleteAll removes every stored key, not just the category percentages, including
                // any keys QuestionsMap checks to mark questions as used.
                PlayerPrefs.DeleteAll();
                Navigator.getInstance().LoadLevel("Interface");
            }
        }

        private void CloseResultsScreen(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
            {
                Hide();
            }
        }

        public override void Show(object args = null)
        {
            base.Show();
            DisplayResults();
        }

        public override void Hide()
        {
            base.Hide();
        }



        void DisplayResults()
        {
            // nameof gives the enum member name, which matches the Category.ToString() key
            // GameplayController writes; a category never tested shows 0.
            TweenScalingBar(_nounBar, PlayerPrefs.GetInt(nameof(Category.NOUN), 0));
            TweenScalingBar(_adjectiveBar, PlayerPrefs.GetInt(nameof(Category.ADJECTIVE), 0));
            TweenScalingBar(_pronounBar, PlayerPrefs.GetInt(nameof(Category.PRONOUN), 0));
            TweenScalingBar(_verbBar, PlayerPrefs.GetInt(nameof(Category.VERB), 0));
            TweenScalingBar(_predicateBar, PlayerPrefs.GetInt(nameof(Category.PREDICATE), 0));
            TweenScalingBar(_subjectBar, PlayerPrefs.GetInt(nameof(Category.SUBJECT), 0));
            TweenScalingBar(_sentenceSeqPartsBar, PlayerPrefs.GetInt(nameof(Category.SENTENCE_SEQ_PARTS), 0));
        }
    
        /// <summary>
        /// The bar and the number both tween from 0 over 2 s with the same ease, so they move in
        /// step; the number is rounded to an int for its display.
        /// </summary>
        void TweenScalingBar(StatsBar bar, float targetValue)
        {

            DOTween.To(() => bar.precentage, v => bar.precentage = v, targetValue, 2f)
                .From(0)
                .SetEase(Ease.OutExpo);

            DOTween.To(() => bar.PercentageNumber.currentNumber, x => bar.PercentageNumber.currentNumber = x, Mathf.RoundToInt(targetValue), 2f)
                .From(0)
                .SetEase(Ease.OutExpo);

        }
       
        
    }
}
