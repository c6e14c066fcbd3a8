/*
 * The main menu on top of MainInterface. It wires the results button, the test button and the
 * category tiles. Without ownsGame, tile clicks open the purchase box and all tiles except the
 * first are greyed. GenerateTest collects the checked tiles' categories into the static Filters
 * and loads the test scene. If no tile is checked, a toast slides in and leaves again after 3 s.
 */
using System.Text;
using DG.Tweening;
using EduUtils;
using EduUtils.Data;
using Scripts.Asalt.UI;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Interface.Navigation;
using EduUtils.Visual;

namespace Scripts.Asalt.Interface
{
    public class AsaltInterface : MainInterface
    {
        [Space]
        [Header("Asalt")]
        [SerializeField] private UIResultsScreen _resultsScreen;
        [SerializeField] private ClickableCategory[] _clickableCategoryes;
        [SerializeField] private GameObject _checkmarkPrefab;
        [SerializeField] private GameObject _resultsButton;
        [SerializeField] private GameObject _testGenerateButton;
        [SerializeField] private RectTransform _toastr;
        /// <summary>
        /// Static so it survives the scene load; GameplayController reads it in its Start.
        /// </summary>
        public static int[] Filters;


        private Tween _toastrIn;
        private Tween _toastrOut;
        
        private void Start()
        {
            base.Start();
            _resultsButton.AddComponent<MouseEventSystem>().MouseEvent += ShowResultsScreen;
            _testGenerateButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += GenerateTest;

            if (!ownsGame)
            {
                for (int i = 0; i < _clickableCategoryes.Length; i++)
                {
                    var categ = _clickableCategoryes[i];
                    categ.OnCategoryClick += HandleCategoryClick;
                    // Only the first tile in the array keeps its colour; SetState(false) greys the
                    // others.
                    categ.SetState(i == 0);
                }
            }
        }

        void HandleCategoryClick(string targetName)
        {
            // Every locked tile opens the same purchase box, whatever its name.
            showBuyBox(null, MouseEventType.CLICK);    
        }

        private void GenerateTest(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK && !Navigator.getInstance().isLoading)
            {
                var filters = new System.Collections.Generic.List<int>();

                foreach (var category in _clickableCategoryes)
                {
                    if (category.IsChecked)
                    {
                        filters.Add((int)category.Category);
                    }
                }

                if (filters.Count > 0)
                {
                    Filters = filters.ToArray();
                    // Pending toast tweens are stopped so they do not run on as the scene changes.
                    _toastrIn?.Kill();
                    _toastrOut?.Kill();


                    StringBuilder sb = new StringBuilder();
                    foreach (var filter in filters)
                    {
                        sb.Append((Category)filter);
                        sb.Append(", ");
                    }
                    if (sb.Length > 0)
                    {
                        // Drops the trailing separator, so "NOUN, VERB, " becomes "NOUN, VERB".
                        sb.Length -= 2;
                    }
                    Debug.Log("Selected: " + sb.ToString());

                    Navigator.getInstance().LoadLevel("TestScene");
                }
                else
                {
                    // Rewinding before Kill returns the toast to its start position, so a repeated
                    // click replays the slide-in from the same spot.
                    _toastrIn?.Rewind();
                    _toastrIn?.Kill();
                    _toastrOut?.Kill();



                    _toastr.gameObject.SetActive(true);
                    _toastrIn = _toastr
                        .DOAnchorPosY(-100, .25f)
                        .SetEase(Ease.OutExpo);

                    // Both tweens start together; this one waits 3 s, moves the toast up to 80 and
                    // then hides it.
                    _toastrOut = _toastr
                        .DOAnchorPosY(80, .25f)
                        .SetEase(Ease.InOutExpo)
                        .SetDelay(3)
                        .OnComplete(() =>
                        {
                            _toastr.gameObject.SetActive(false);
                        });
                }
            }
        }


        private void ShowResultsScreen(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK && !Navigator.getInstance().isLoading)
            {
                if (_resultsScreen.IsHidden)
                {
                    _resultsScreen.Show();
                }
            }
        }

    }
}
