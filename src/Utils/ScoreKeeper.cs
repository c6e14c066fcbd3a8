/*
 * A score holder reached through a lazy singleton. Instance creates a "Score Keeper" object when
 * none exists. Awake assigns _instance, so the last keeper to wake becomes the instance.
 * GameplayController resets the score at quiz start and increments it on each right answer.
 */
using UnityEngine;

namespace Scripts.Asalt.Utils
{
    public class ScoreKeeper : MonoBehaviour
    {
        public static ScoreKeeper Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameObject("Score Keeper").AddComponent<ScoreKeeper>();
                return _instance;
            }
        }

        private static ScoreKeeper _instance = null;

        public int Score
        {
            get; set;
        }

        public bool IsCorrect
        {
            get; set;
        }

        private void Awake()
        {
            _instance = this;
        }

        public void ResetScore()
        {
            Score = 0;
        }
    }
}
