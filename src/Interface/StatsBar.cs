/*
 * A scaling bar that also carries a number display for its percentage.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Scripts.Asalt.Interface
{
    public class StatsBar : ScalingBar
    {
        public ObjectSequenceNumberDisplay PercentageNumber;
    }
}
