using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Interface
{
    public class MainInterface : MonoBehaviour
    {
        // The purchase state: no store is reached, so the game is not owned.
        public static bool ownsGame;

        [SerializeField] protected GameObject _buyBox;

        protected void Start()
        {
            _buyBox.SetActive(false);
        }

        public void showBuyBox(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
                _buyBox.SetActive(true);
        }
    }
}
