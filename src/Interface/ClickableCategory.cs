/*
 * A category tile. A click toggles a checkmark whose state AsaltInterface reads as IsChecked.
 * Without ownsGame, every tile except the one named "substantiv" raises OnCategoryClick instead.
 * With ownsGame, hover swaps the normal and highlight objects for every tile except "substantiv".
 * Half a second after start, the progress bar tweens from 0 to the percentage stored under the
 * category name.
 */
using System.Collections;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

namespace Scripts.Asalt.Interface
{
    public class ClickableCategory : MonoBehaviour
    {
        [SerializeField] private GameObject _normalState;
        [SerializeField] private GameObject _highlightState;
        [SerializeField] private ScalingBar _progressBar;
        [SerializeField] private GameObject _checkmark;
        [SerializeField] private Category _category;
        [SerializeField, ReadOnly] private bool _isChecked;

        public bool IsChecked { get => _isChecked; private set => _isChecked = value; }
        public Category Category { get => _category; private set => _category = value; }

        public event UnityAction<string> OnCategoryClick;

        private IEnumerator Start()
        {
            // The MouseEventProccessor flag captureMouseMouveEvents is switched on here.
            gameObject.AddComponent<MouseEventSystem>().MouseEvent += HandleMouseEvent;

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;

            yield return new WaitForSeconds(0.5f);

            SetCategoryProgress();

        }

        /// <summary>
        /// true leaves the tile unchanged; false adds a grayscale component to the normal state.
        /// </summary>
        public void SetState(bool state)
        {
            if (!state)
            {
                _normalState.AddComponent<EDUGrayscale>();
            }
        }

        private void SetCategoryProgress()
        {
            // A missing key reads as 0, and stored values are held to 0–100 before tweening.
            int val = Mathf.Clamp(PlayerPrefs.GetInt(_category.ToString(), 0), 0, 100);

            DOTween.To(() => _progressBar.precentage, p => _progressBar.precentage = p, val, 2f)
                .From(0)
                .SetEase(Ease.OutExpo);
        }

        private void HandleMouseEvent(GameObject target, MouseEventType type)
        {
            switch (type)
            {
                case MouseEventType.CLICK:
                {
                    if(gameObject.name != "substantiv" && !MainInterface.ownsGame)
                    {
                        OnCategoryClick?.Invoke(gameObject.name);
                        break;
                    }
                    // The flag is taken from the checkmark's flipped active state, so the two
                    // cannot drift apart.
                    IsChecked = !_checkmark.activeSelf;
                    _checkmark.SetActive(IsChecked);
                    break;
                }
                case MouseEventType.OVER:
                {
                    if(MainInterface.ownsGame && gameObject.name != "substantiv")
                    {
                        ToggleGameObjectState(_normalState, false);
                        ToggleGameObjectState(_highlightState, true);
                    }
                    break;
                }
                case MouseEventType.EXIT: 
                {
                    if(MainInterface.ownsGame && gameObject.name != "substantiv")
                    {
                        ToggleGameObjectState(_normalState, true);
                        ToggleGameObjectState(_highlightState, false);
                    }
                    break;
                }
            }
        }

        private void ToggleGameObjectState(GameObject target, bool state)
        {
            if (target != null && target.activeSelf != state)
                target.SetActive(state);
            
        }
    }
}
