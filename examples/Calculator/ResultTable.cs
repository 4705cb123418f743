// The calling program's result store: named results and the spectrum, handed to the evaluator as its IResultContext.
using System;
using System.Collections.Generic;
using CommandInterfaces;

namespace Calculator
{
    /// <summary>
    /// Results by category: named values in the Parameter category, the spectrum as the single
    /// item of the DataVector category. Names are matched whole and ignoring case.
    /// </summary>
    public class ResultTable : IResultContext
    {
        /// <summary>
        /// One stored result.
        /// </summary>
        private class ResultItem : IResultsComposite
        {
            public string Name;
            public object Value;
            public Guid ResultItemID { get; } = Guid.NewGuid();
        }

        private Dictionary<string, List<ResultItem>> m_Categories = new Dictionary<string, List<ResultItem>>();

        /// <summary>
        /// Stores value under name in the Parameter category, replacing a result of that name.
        /// </summary>
        public void SetResult(string name, object value)
        {
            List<ResultItem> items = Items(ResultIDFactory.ParameterResultID);
            items.RemoveAll(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            items.Add(new ResultItem { Name = name, Value = value });
        }

        /// <summary>
        /// Stores the spectrum as the single item of the DataVector category.
        /// </summary>
        public void SetSpectrum(DataVectorInterfaces.IDataVector spectrum)
        {
            List<ResultItem> items = Items(ResultIDFactory.DataVectorResultID);
            items.Clear();
            items.Add(new ResultItem { Name = "Spectrum", Value = spectrum });
        }

        /// <summary>
        /// The names of the results stored in the category.
        /// </summary>
        public List<string> GetListOfResultNames(string category)
        {
            return Items(category).ConvertAll(item => item.Name);
        }

        /// <summary>
        /// The results stored in the category.
        /// </summary>
        public List<object> GetListOfResultItems(string category)
        {
            return Items(category).ConvertAll(item => (object)item);
        }

        /// <summary>
        /// The value of the result with the given id in the category; null when there is none.
        /// </summary>
        public object GetResultObject(int index, string category, Guid id)
        {
            ResultItem found = Items(category).Find(item => item.ResultItemID == id);
            return found == null ? null : found.Value;
        }

        /// <summary>
        /// True when text begins with a stored name that is not followed by a letter, digit or
        /// underscore.
        /// </summary>
        public bool FindResultObjectByName(string text, string category, ref object result, ref int length)
        {
            foreach (ResultItem item in Items(category))
            {
                int end = item.Name.Length;
                if (text.StartsWith(item.Name, StringComparison.OrdinalIgnoreCase) &&
                    (end == text.Length || !(char.IsLetterOrDigit(text[end]) || text[end] == '_')))
                {
                    result = item.Value;
                    length = end;
                    return true;
                }
            }
            return false;
        }

        private List<ResultItem> Items(string category)
        {
            List<ResultItem> items;
            if (!m_Categories.TryGetValue(category, out items))
            {
                items = new List<ResultItem>();
                m_Categories[category] = items;
            }
            return items;
        }
    }
}
