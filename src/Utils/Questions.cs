/*
 * A ScriptableObject of question sets, each with a name, a Filter string and a list of items.
 * GetQuestionsByFilter treats the filter as a list position, while GetTestNameByFilter matches the
 * parsed Filter field, so the two agree only if the sets are stored in filter order.
 * GetAllQuestions collects items whose encrypted key is absent from PlayerPrefs and then tops the
 * list up to 20 with the rest.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using EduUtils.Data;


namespace Scripts.Asalt.Utils
{
    [CreateAssetMenu(fileName = "Questions", menuName = "ScriptableObjects/FetchQuestions", order = 1)]
    public class QuestionsMap : ScriptableObject
    {
        public List<TestQuestion> Questions = new List<TestQuestion>();

        /// <summary>
        /// One 100-unit width option per question set.
        /// </summary>
        public GUILayoutOption[] Data => GetLayoutOptions();

        private GUILayoutOption[] GetLayoutOptions()
        {
            return Questions.Select(q => GUILayout.Width(100)).ToArray();
        }

        public TestQuestion GetQuestionsByFilter(int filter)
        {
            // Index by position; a filter outside the list throws ArgumentOutOfRangeException.
            return Questions[filter];
        }

        public TestsItem[] GetAllQuestions()
        {
            List<TestsItem> testItems = new List<TestsItem>();
            // find all unused questions
            foreach (var question in Questions)
            {
                foreach (var item in question.TestsItems)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(item.Question);
                    foreach (var answer in item.Answers)
                    {
                        sb.Append(answer);
                    }

                    // The key is the Crypto encryption of the question text followed by every
                    // answer; a present key marks the item as used.
                    if (!PlayerPrefs.HasKey(new Crypto().Encrypt(sb.ToString())))
                    {
                        testItems.Add(item);
                    }
                    else
                    {
                        Debug.Log("Question: " + item.Question + " is used! "+ question.TestsItems.IndexOf(item));

                    }
                }

            }

            //fill questions to 20/items for test
            if (testItems.Count < 20)
            {
                // Runs only when fewer than 20 items were found, so 20 or more unused items are
                // all returned. For example, 15 unused items get the first 5 used ones in list
                // order.
                foreach (var question in Questions)
                {
                    foreach (var item in question.TestsItems)
                    {
                        if (!testItems.Contains(item))
                        {
                            testItems.Add(item);

                            if (testItems.Count >= 20)
                            {
                                return testItems.ToArray();
                            }
                        }
                    }
                }
            } 
            return testItems.ToArray();
        }

        public int GetTestItemIndex(TestsItem testItem)
        {
            foreach (var question in Questions)
            {
               foreach (var item in question.TestsItems)
                {
                    if (item == testItem)
                    {
                        // The index is within its own set, not across all sets; -1 means the item
                        // is in no set.
                        return question.TestsItems.IndexOf(testItem);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Throws if a Filter string is not an integer, or if no set matches, because Find then
        /// returns null.
        /// </summary>
        public string GetTestNameByFilter(int filterId) => 
            Questions.Find(e => int.Parse(e.Filter) == filterId).TestName;

    }

    [Serializable]
    public class TestQuestion
    {
        public string TestName;
        public string Filter;
        public List<TestsItem> TestsItems;
    }

    [System.Serializable]
    public class TestsRoot
    {
        public List<TestQuestion> Questions;
    }
    [System.Serializable]
    public class TestsItem
    {
        public string Question;
        public string Image;
        /// <summary>
        /// The first entry is the correct answer; GameplayController compares against it after
        /// shuffling for display.
        /// </summary>
        public List<string> Answers;
        public int ItemFilter = 1;
        public string Template;
    }

}
