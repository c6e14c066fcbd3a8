/*
 * A serializable pair of a test name and a question index, both set by the constructor.
 */
using System;

namespace Scripts.Asalt.Gameplay
{ 
    [Serializable]
    public class AskedQuestion
    {
        public string TestName;
        public int QuestionIndex;

        public AskedQuestion(string testName, int questionIndex)
        {
            TestName = testName;
            QuestionIndex = questionIndex;
        }
    }
}   
