/*
 * The base for screens. Show and Hide switch _root on or off, update IsHidden and then raise
 * OnShown or OnClose. Callers check IsHidden before calling Show, so overrides need to call the
 * base to keep it accurate.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Scripts.Asalt.UI.Base
{
    public abstract class UIAbstractScreen : MonoBehaviour
    {
        [SerializeField] protected Transform _root;
        public event UnityAction<UIAbstractScreen> OnClose;
        public event UnityAction<UIAbstractScreen> OnShown;
        public bool IsHidden = true;
        
        public virtual void Show(object args = null)
        {
            IsHidden = false;
            _root.gameObject.SetActive(true);
            OnShown?.Invoke(this);
        }

        public virtual void Hide()
        {
            IsHidden = true;
            _root.gameObject.SetActive(false);
            OnClose?.Invoke(this);
        }
    }
}
