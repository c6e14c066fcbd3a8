/*
 * Holds a bar that scales itself along x by a percentage, an integer holder and a component with
 * no members.
 */
using UnityEngine;

namespace EduUtils.Visual
{
    public class ScalingBar : MonoBehaviour
    {
        private float _precentage;

        public float precentage
        {
            get => _precentage;
            set
            {
                _precentage = value;
                // A value of 50 gives an x scale of 0.5, and every set puts y and z back to 1.
                transform.localScale = new Vector3(value / 100f, 1, 1);
            }
        }
    }

    public class ObjectSequenceNumberDisplay : MonoBehaviour
    {
        public int currentNumber;
    }

    public class EDUGrayscale : MonoBehaviour
    {
    }
}
